/// <summary>
/// Level cap of a unit at a limit break count.
/// </summary>
[System.Serializable]
public class UnitLimitBreakMaster
{
	public int limitbreak_id;

	public int limitbreak_count;

	public int max_level;
}
