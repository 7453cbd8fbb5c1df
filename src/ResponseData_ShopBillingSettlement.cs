/// <summary>
/// Returns the virtual money and free money counts after settlement completes.
/// </summary>
public class ResponseData_ShopBillingSettlement : ResponseData_Base
{
	public int virtual_money_num;

	public int free_money_num;
}
