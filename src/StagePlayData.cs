/// <summary>
/// Play record of a stage.
/// </summary>
[System.Serializable]
public class StagePlayData
{
	public int stage_id;

	public int play_count;

	public int clear_count;

	public int hi_score;
}
