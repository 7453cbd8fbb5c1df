/// <summary>
/// Quest row; event_type 3 is a ranking event.
/// </summary>
[System.Serializable]
public class QuestMaster
{
	public int quest_id;

	public string name;

	public int valid_to;

	public int order_no;

	public int stage_num;

	public int event_id;

	public int event_type;

	public string resource;
}
