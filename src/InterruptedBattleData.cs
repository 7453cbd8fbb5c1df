/// <summary>
/// Identifies an interrupted battle by its quest type and stage id.
/// </summary>
public class InterruptedBattleData
{
	public int quest_type;

	public int stage_id;
}
