/// <summary>
/// Request naming the target equip slot and the material slot numbers consumed.
/// </summary>
public class RequestData_EquipReinforce : RequestData_Base
{
	public int equip_slot_no;

	public int[] material_slot_no_list;
}
