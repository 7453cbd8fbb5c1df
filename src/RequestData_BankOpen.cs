/// <summary>
/// Opens the bank with one payment.
/// </summary>
[System.Serializable]
public class RequestData_BankOpen : RequestData_Base
{
	public int bank_id;

	public int payment_id;
}
