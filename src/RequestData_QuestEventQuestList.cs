/// <summary>
/// Request adding only an is_quest_data_only flag to base fields.
/// </summary>
public class RequestData_QuestEventQuestList : RequestData_Base
{
	public bool is_quest_data_only;
}
