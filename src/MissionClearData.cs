/// <summary>
/// Mission rank cleared on a stage, with the value reached.
/// </summary>
[System.Serializable]
public class MissionClearData
{
	public int stage_id;

	public int mission_type;

	public int rank;

	public float value;
}
