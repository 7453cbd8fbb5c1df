/// <summary>
/// Trait row; judges_no and conds_no are comma-separated lists that TraitData parses.
/// </summary>
[System.Serializable]
public class BattleTraitMaster
{
	public int trait_id;

	public string judges_no;

	public int target_no;

	public string conds_no;

	public int job_no;

	public int param;

	public int param2;

	public int param3;

	public int time;

	public int num;

	public int icon_no;
}
