/// <summary>
/// One enemy of the battle's enemy group, in order_no order; appear_scene and dead_scene greater than 0 play the named story.
/// </summary>
[System.Serializable]
public class BattleEnemyData
{
	public int enemy_group_id;

	public int order_no;

	public int enemy_id;

	public int appear_type;

	public int appear_scene;

	public string appear_scene_name;

	public int dead_scene;

	public string dead_scene_name;

	public string name;

	public string resource;

	public int enemy_type;

	public string bgm_resource;

	public int hit_point;

	public int attack;

	public int defense;

	public int magic_attack;

	public int recovery;

	public int attribute;

	public string ai_resource;

	public int ai_id;

	public int[] bullet_ids;

	public int skill_id;

	public int drop_item_id;

	public int enemy_item_id;

	public int ranking_event_point;

	public int short_ranking_point;
}
