/// <summary>
/// Splits present ids into success, failure, received and timeout arrays, alongside updated
/// quantities and user data.
/// </summary>
public class ResponseData_HomeReceivePresentBox : ResponseData_Base
{
	public int[] success;

	public int[] failure;

	public int[] received;

	public int[] timeout;

	public QuantityData equip_quantity;

	public QuantityData unit_quantity;

	public int present_num;

	public int[] first_get_item_ids;

	public UserData user_data;
}
