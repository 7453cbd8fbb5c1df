/// <summary>
/// Reports a watched rewarded video; request_count counts the retries.
/// </summary>
[System.Serializable]
public class RequestData_ApplovinVerify : RequestData_Base
{
	public int reward_type;

	public string currency;

	public string amount;

	public int request_count;
}
