/// <summary>
/// Request identifying a ranking event by quest id and event id.
/// </summary>
public class RequestData_Ranking_EventInit : RequestData_Base
{
	public int quest_id;

	public int event_id;
}
