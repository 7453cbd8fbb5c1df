/// <summary>
/// Request giving a unit slot number and a set or unset flag.
/// </summary>
public class RequestData_EquipRegularDressUpdate : RequestData_Base
{
	public int unit_slot_no;

	public bool is_set;
}
