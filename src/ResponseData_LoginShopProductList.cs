/// <summary>
/// Returns the available product list as an array of strings.
/// </summary>
public class ResponseData_LoginShopProductList : ResponseData_Base
{
	public string[] product_list;
}
