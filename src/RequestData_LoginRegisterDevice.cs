/// <summary>
/// Request carrying one device token string for device registration.
/// </summary>
public class RequestData_LoginRegisterDevice : RequestData_Base
{
	public string device_token;
}
