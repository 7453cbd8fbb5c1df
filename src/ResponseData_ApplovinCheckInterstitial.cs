/// <summary>
/// Whether the rewarded video may be shown.
/// </summary>
[System.Serializable]
public class ResponseData_ApplovinCheckInterstitial : ResponseData_Base
{
	public bool is_show;
}
