/// <summary>
/// One purchase record: item id, deposit amount and integer created time.
/// </summary>
public class PurchaseHistory
{
	public int item_id;

	public int deposit;

	public int created_time;
}
