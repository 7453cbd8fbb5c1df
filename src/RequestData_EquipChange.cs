/// <summary>
/// Request naming a unit slot and the equip slot numbers to place on it.
/// </summary>
public class RequestData_EquipChange : RequestData_Base
{
	public int unit_slot_no;

	public int[] equip_slot_list;
}
