/// <summary>
/// Describes the current short ranking: event ids, class count, reward class, start and end
/// timestamps, ranked users and per-event ranges.
/// </summary>
public class ResponseData_Short_RankingInit : ResponseData_Base
{
	public int[] event_list;

	public int event_id;

	public int class_num;

	public int reward_class_id;

	public int start_timestamp;

	public int end_timestamp;

	public RankingUserListGroup ranking_user_list_group;

	public RankingRange[] range_list;
}
