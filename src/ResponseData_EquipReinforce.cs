/// <summary>
/// Returns the reinforced equip inventory entry and the current money total.
/// </summary>
public class ResponseData_EquipReinforce : ResponseData_Base
{
	public EquipInventoryData equip_inventory;

	public int current_money;
}
