/// <summary>
/// Request carrying the new user name as one string.
/// </summary>
public class RequestData_ProfileUpdateUserName : RequestData_Base
{
	public string user_name;
}
