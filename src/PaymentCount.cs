/// <summary>
/// Purchases made with one payment for one shop goods; count_daily counts from the master's last_reset_time.
/// </summary>
[System.Serializable]
public class PaymentCount
{
	public int shop_goods_id;

	public int shop_category;

	public int payment_id;

	public int count_total;

	public int count_daily;

	public int last_payment_time;
}
