/// <summary>
/// Returns the payment item data and the updated payment count data.
/// </summary>
public class ResponseData_ShopBattleContinue : ResponseData_Base
{
	public ItemData payment_item;

	public PaymentCount payment_count_data;
}
