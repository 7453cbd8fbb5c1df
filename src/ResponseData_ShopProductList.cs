/// <summary>
/// Returns a billing amount and an array of shop product items.
/// </summary>
public class ResponseData_ShopProductList : ResponseData_Base
{
	public int billing_amount;

	public ShopProductItemData[] product_list;
}
