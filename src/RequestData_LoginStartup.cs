/// <summary>
/// Startup request with device id, pass phrase, user name, device model and os.
/// </summary>
public class RequestData_LoginStartup : RequestData_Base
{
	public string device_id;

	public string pass_phrase;

	public string user_name;

	public string device_model;

	public string os;
}
