/// <summary>
/// Bank point bonus (percent) until end_timestamp.
/// </summary>
[System.Serializable]
public class UserBankOpenBonus
{
	public int open_bonus_rate;

	public int end_timestamp;
}
