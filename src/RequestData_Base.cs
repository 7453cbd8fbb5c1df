/// <summary>
/// Fields sent with every request; AppHttpRequest.SendCore fills them before each attempt.
/// </summary>
[System.Serializable]
public class RequestData_Base
{
	public string request_id;

	public int user_id;

	public string auth_token;

	public string app_version;

	public int master_version;

	public int resource_version;

	public string platform;
}
