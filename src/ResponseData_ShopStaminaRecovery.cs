/// <summary>
/// Returns payment item data, payment counts and the updated user data.
/// </summary>
public class ResponseData_ShopStaminaRecovery : ResponseData_Base
{
	public ItemData payment_item;

	public PaymentCount payment_count_data;

	public UserData user_data;
}
