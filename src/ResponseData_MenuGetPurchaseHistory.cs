/// <summary>
/// Returns the list of purchase history records in a single array field.
/// </summary>
public class ResponseData_MenuGetPurchaseHistory : ResponseData_Base
{
	public PurchaseHistory[] purchase_history_list;
}
