/// <summary>
/// Request naming only the unit slot number for the limit break.
/// </summary>
public class RequestData_UnitLimitbreak : RequestData_Base
{
	public int unit_slot_no;
}
