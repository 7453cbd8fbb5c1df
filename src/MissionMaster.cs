/// <summary>
/// Mission of a stage and the condition it uses.
/// </summary>
[System.Serializable]
public class MissionMaster
{
	public int stage_id;

	public int mission_type;

	public int condition_id;
}
