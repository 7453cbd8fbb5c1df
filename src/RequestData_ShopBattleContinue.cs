/// <summary>
/// Purchase request with shop goods id, payment id and buy count.
/// </summary>
public class RequestData_ShopBattleContinue : RequestData_Base
{
	public int shop_goods_id;

	public int payment_id;

	public int buy_num;
}
