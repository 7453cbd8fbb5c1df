/// <summary>
/// Returns one RankReward for each rank band in the list.
/// </summary>
public class ResponseData_Short_RankingRewardList : ResponseData_Base
{
	public RankReward[] rank_reward_list;
}
