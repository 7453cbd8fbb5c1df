/// <summary>
/// Present mail entry holding only a mail id and subject.
/// </summary>
public class PresentMail
{
	public int mail_id;

	public string subject;
}
