/// <summary>
/// Request carrying a single progress integer to store as-is.
/// </summary>
public class RequestData_TutorialSetProgress : RequestData_Base
{
	public int progress;
}
