/// <summary>
/// Request adding a received flag to the base present box fields.
/// </summary>
public class RequestData_HomeGetPresentBox : RequestData_Base
{
	public bool received;
}
