/// <summary>
/// Asks whether a rewarded video may be offered for reward_type.
/// </summary>
[System.Serializable]
public class RequestData_ApplovinCheckInterstitial : RequestData_Base
{
	public int reward_type;
}
