/// <summary>
/// Returns the evolved equip inventory entry, current money and item inventory list.
/// </summary>
public class ResponseData_EquipEvolve : ResponseData_Base
{
	public EquipInventoryData equip_inventory;

	public int current_money;

	public ItemInventoryData[] item_inventory_list;
}
