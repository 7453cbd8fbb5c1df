/// <summary>
/// One level of a level set; exp_to is the next level's exp_from.
/// </summary>
[System.Serializable]
public class LevelSetMaster
{
	public int level_set_id;

	public int level;

	public int exp_from;

	public int exp_to;
}
