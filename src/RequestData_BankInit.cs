/// <summary>
/// Asks for the bank state.
/// </summary>
[System.Serializable]
public class RequestData_BankInit : RequestData_Base
{
}
