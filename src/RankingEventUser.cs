/// <summary>
/// Links an event and quest to the user's own RankingUser entry.
/// </summary>
public class RankingEventUser
{
	public int event_id;

	public int quest_id;

	public RankingUser my_ranking;
}
