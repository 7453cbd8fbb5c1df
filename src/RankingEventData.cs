/// <summary>
/// Ranking event in its schedule.
/// </summary>
[System.Serializable]
public class RankingEventData
{
	public int event_id;

	public string name;

	public int quest_id;

	public string resource;

	public string schedule_type;

	public int end_timestamp;
}
