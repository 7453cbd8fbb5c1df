/// <summary>
/// Request carrying only the event id for the entry call.
/// </summary>
public class RequestData_Ranking_EventEntry : RequestData_Base
{
	public int event_id;
}
