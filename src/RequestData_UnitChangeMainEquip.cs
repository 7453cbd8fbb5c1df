/// <summary>
/// Request naming a unit slot number and a category integer.
/// </summary>
public class RequestData_UnitChangeMainEquip : RequestData_Base
{
	public int unit_slot_no;

	public int category;
}
