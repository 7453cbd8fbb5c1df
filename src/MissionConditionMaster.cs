/// <summary>
/// Condition of one mission rank, with its reward.
/// </summary>
[System.Serializable]
public class MissionConditionMaster
{
	public int condition_id;

	public int rank;

	public float value;

	public int reward_id;
}
