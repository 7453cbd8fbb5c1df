/// <summary>
/// Rewards granted to ranks from rank_from to rank_to within one reward class.
/// </summary>
public class RankReward
{
	public int reward_class_id;

	public int rank_from;

	public int rank_to;

	public RewardData[] reward_list;
}
