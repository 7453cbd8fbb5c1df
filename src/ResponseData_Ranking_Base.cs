/// <summary>
/// Shared response base holding one ranking user list group for derived responses.
/// </summary>
public class ResponseData_Ranking_Base : ResponseData_Base
{
	public RankingUserListGroup ranking_user_list_group;
}
