/// <summary>
/// Returns payment item data, payment counts and the new equip quantity.
/// </summary>
public class ResponseData_ShopInventoryExtend : ResponseData_Base
{
	public ItemData payment_item;

	public PaymentCount payment_count_data;

	public QuantityData equip_quantity;
}
