/// <summary>
/// Goods of a shop category, paid with a payment of payment_group_id.
/// </summary>
[System.Serializable]
public class ShopGoodsMaster
{
	public int shop_goods_id;

	public int shop_category;

	public int order_no;

	public int item_id;

	public int num;

	public int payment_group_id;

	public int valid_to;
}
