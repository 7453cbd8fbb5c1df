/// <summary>
/// Returns present contents, mail entries, and present and history maximum counts.
/// </summary>
public class ResponseData_HomeGetPresentBox : ResponseData_Base
{
	public PresentContents[] contents;

	public PresentMail[] mail;

	public int present_max;

	public int present_history_max;
}
