/// <summary>
/// Transfer request: device id, pass phrase, transfer code, device model and os.
/// </summary>
public class RequestData_LoginTransfer : RequestData_Base
{
	public string device_id;

	public string pass_phrase;

	public string transfer_code;

	public string device_model;

	public string os;
}
