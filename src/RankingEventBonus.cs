/// <summary>
/// Ranking event bonus rate for an event and quest, with valid_to.
/// </summary>
public class RankingEventBonus
{
	public int event_id;

	public int quest_id;

	public int rate;

	public int valid_to;
}
