/// <summary>
/// Adds nothing to ResponseData_Ranking_Base; returns its ranking user list group.
/// </summary>
public class ResponseData_Ranking_EventRanking : ResponseData_Ranking_Base
{
}
