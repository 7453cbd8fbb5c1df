/// <summary>
/// Request adding only a tutorial flag to the base request fields.
/// </summary>
public class RequestData_GachaInit : RequestData_Base
{
	public bool is_tutorial;
}
