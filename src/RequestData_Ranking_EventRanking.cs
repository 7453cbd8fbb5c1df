/// <summary>
/// Adds nothing to RequestData_Ranking_Base; reuses its event id and page bounds.
/// </summary>
public class RequestData_Ranking_EventRanking : RequestData_Ranking_Base
{
}
