/// <summary>
/// Request selecting a shop category by a single integer value.
/// </summary>
public class RequestData_ShopInit : RequestData_Base
{
	public int shop_category;
}
