/// <summary>
/// Settlement request with order, product, receipt and signature strings plus a family share code.
/// </summary>
public class RequestData_ShopBillingSettlement : RequestData_Base
{
	public string order_id;

	public string product_id;

	public string receipt;

	public string signature;

	public int family_share_code;
}
