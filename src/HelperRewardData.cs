/// <summary>
/// Holds helper reward entries together with a helper count integer.
/// </summary>
public class HelperRewardData
{
	public RewardData[] reward_list;

	public int helper_count;
}
