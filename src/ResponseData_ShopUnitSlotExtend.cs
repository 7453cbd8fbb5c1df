/// <summary>
/// Returns payment item data, payment counts and the new unit quantity.
/// </summary>
public class ResponseData_ShopUnitSlotExtend : ResponseData_Base
{
	public ItemData payment_item;

	public PaymentCount payment_count_data;

	public QuantityData unit_quantity;
}
