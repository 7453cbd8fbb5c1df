/// <summary>
/// Purchase request with goods, payment and count, plus quest type, quest id and stage id.
/// </summary>
public class RequestData_ShopStaminaRecovery : RequestData_Base
{
	public int shop_goods_id;

	public int payment_id;

	public int buy_num;

	public int quest_type;

	public int quest_id;

	public int stage_id;
}
