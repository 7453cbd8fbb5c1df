/// <summary>
/// Request carrying the reward class id whose reward list is wanted.
/// </summary>
public class RequestData_Short_RankingRewardList : RequestData_Base
{
	public int reward_class_id;
}
