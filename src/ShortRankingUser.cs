/// <summary>
/// Place in the current short ranking and its time window.
/// </summary>
[System.Serializable]
public class ShortRankingUser : RankingUser
{
	public int start_timestamp;

	public int end_timestamp;
}
