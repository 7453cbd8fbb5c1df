/// <summary>
/// Returns the auth token plus user name, user code, friend code and transfar_code.
/// </summary>
public class ResponseData_LoginAuth : ResponseData_Base
{
	public string auth_token;

	public string user_name;

	public string user_code;

	public string friend_code;

	public string transfar_code;
}
