/// <summary>
/// Returns a user id and auth token with name, user, friend and transfar codes.
/// </summary>
public class ResponseData_LoginStartup : ResponseData_Base
{
	public int user_id;

	public string auth_token;

	public string user_name;

	public string user_code;

	public string friend_code;

	public string transfar_code;
}
