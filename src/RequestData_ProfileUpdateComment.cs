/// <summary>
/// Request carrying the new profile comment as one string.
/// </summary>
public class RequestData_ProfileUpdateComment : RequestData_Base
{
	public string profile_comment;
}
