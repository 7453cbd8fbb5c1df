/// <summary>
/// Request naming an event id and event type, plus an is_quest_data_only flag.
/// </summary>
public class RequestData_QuestSpecificEventQuestList : RequestData_Base
{
	public int event_id;

	public int event_type;

	public bool is_quest_data_only;
}
