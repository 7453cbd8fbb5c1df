/// <summary>
/// Reward item of a ranking place, for the ranking held from start_timestamp to end_timestamp.
/// </summary>
[System.Serializable]
public class RankingReward : ItemData
{
	public int rank;

	public int start_timestamp;

	public int end_timestamp;
}
