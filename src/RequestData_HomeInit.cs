/// <summary>
/// Request adding a telop integer and a tutorial flag to the base fields.
/// </summary>
public class RequestData_HomeInit : RequestData_Base
{
	public int telop;

	public bool is_tutorial;
}
