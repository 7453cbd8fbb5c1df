/// <summary>
/// A user's place in a ranking.
/// </summary>
[System.Serializable]
public class RankingUser
{
	public int member;

	public int rank;

	public int score;
}
