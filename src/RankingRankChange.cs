/// <summary>
/// Rank before and after a battle.
/// </summary>
[System.Serializable]
public class RankingRankChange
{
	public int event_id;

	public int before_rank;

	public int after_rank;

	public int time_left;

	public int add_point;

	public int after_score;
}
