/// <summary>
/// Closeness level of a unit; point_to is the next level's point_from.
/// </summary>
[System.Serializable]
public class UnitClosenessLevelMaster
{
	public int item_id;

	public int closeness_level;

	public int point_from;

	public int point_to;
}
