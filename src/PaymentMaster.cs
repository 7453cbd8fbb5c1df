/// <summary>
/// Payment of a group: num of item_id, with total and daily limits (0 means none).
/// </summary>
[System.Serializable]
public class PaymentMaster
{
	public int payment_id;

	public int payment_group_id;

	public int order_no;

	public int item_id;

	public int num;

	public int limit_count_total;

	public int limit_count_daily;

	public int last_reset_time;
}
