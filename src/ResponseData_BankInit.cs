/// <summary>
/// Bank state with its prizes and the payments that open it.
/// </summary>
[System.Serializable]
public class ResponseData_BankInit : ResponseData_Base
{
	public int bank_id;

	public int bank_point;

	public int max_point;

	public BankPrizeMaster[] bank_prize_list;

	public PaymentDataGroup payment_data_group;
}
