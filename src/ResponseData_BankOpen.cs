/// <summary>
/// Prizes won, the payment taken and its new count.
/// </summary>
[System.Serializable]
public class ResponseData_BankOpen : ResponseData_Base
{
	public int bank_point;

	public ItemData payment_item;

	public PaymentCount payment_count_data;

	public int[] bank_prize_id_list;
}
