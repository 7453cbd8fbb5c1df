/// <summary>
/// Rank boundary integers for one event, held in range_list.
/// </summary>
public class RankingRange
{
	public int event_id;

	public int[] range_list;
}
