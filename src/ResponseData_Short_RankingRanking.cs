/// <summary>
/// Adds nothing to ResponseData_Ranking_Base; returns its ranking user list group.
/// </summary>
public class ResponseData_Short_RankingRanking : ResponseData_Ranking_Base
{
}
