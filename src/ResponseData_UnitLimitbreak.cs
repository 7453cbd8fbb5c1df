/// <summary>
/// Returns the updated unit inventory, its equip category masters, current money and item
/// inventories.
/// </summary>
public class ResponseData_UnitLimitbreak : ResponseData_Base
{
	public UnitInventoryData unit_inventory;

	public UnitEquipCategoryMaster[] unit_equip_category;

	public int current_money;

	public ItemInventoryData[] item_inventory_list;
}
