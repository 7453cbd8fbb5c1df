/// <summary>
/// Adds nothing to RequestData_Ranking_Base; reuses its event id and page bounds.
/// </summary>
public class RequestData_Short_RankingRanking : RequestData_Ranking_Base
{
}
