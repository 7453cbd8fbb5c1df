/// <summary>
/// Request selecting a gacha by schedule id, gacha id and payment id.
/// </summary>
public class RequestData_GachaPlayGacha : RequestData_Base
{
	public int gacha_schedule_id;

	public int gacha_id;

	public int payment_id;
}
