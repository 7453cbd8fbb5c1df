/// <summary>
/// Skill at one level.
/// </summary>
[System.Serializable]
public class SkillLevelMaster
{
	public int skill_id;

	public int level;

	public int require_point;

	public string description;

	public int level_up_rate;

	public string effect_resource;

	public int trait_id;
}
