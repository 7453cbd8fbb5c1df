/// <summary>
/// Skill row; voice_ids is a comma-separated list.
/// </summary>
[System.Serializable]
public class SkillMaster
{
	public int skill_id;

	public string name;

	public int skill_type;

	public string voice_ids;
}
