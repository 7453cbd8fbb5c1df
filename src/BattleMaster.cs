/// <summary>
/// Battle rules of a stage; the speeds are in 1/10000.
/// </summary>
[System.Serializable]
public class BattleMaster
{
	public int stage_id;

	public int map_id;

	public int enemy_group_id;

	public int quest_type;

	public int battle_time;

	public int count_type;

	public int damage_rule;

	public int scroll_speed;

	public int scroll_speed_max;

	public int field_speed;
}
