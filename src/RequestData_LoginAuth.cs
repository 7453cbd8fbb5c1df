/// <summary>
/// Authentication request with pass phrase, device model and os strings.
/// </summary>
public class RequestData_LoginAuth : RequestData_Base
{
	public string pass_phrase;

	public string device_model;

	public string os;
}
