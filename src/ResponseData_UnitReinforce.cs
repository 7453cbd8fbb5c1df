/// <summary>
/// Returns the updated unit inventory, current money and item inventory list.
/// </summary>
public class ResponseData_UnitReinforce : ResponseData_Base
{
	public UnitInventoryData unit_inventory;

	public int current_money;

	public ItemInventoryData[] item_inventory_list;
}
