/// <summary>
/// Login bonus window with valid_from and valid_to, stamp count, per-day stamps and reward entries.
/// </summary>
public class LoginBonusData
{
	public int valid_from;

	public int valid_to;

	public int stamp_num;

	public LoginBonusStampData[] stamp;

	public RewardData[] reward_list;
}
