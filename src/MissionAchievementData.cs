/// <summary>
/// Mission rank reached.
/// </summary>
[System.Serializable]
public class MissionAchievementData
{
	public int mission_type;

	public int rank;
}
