/// <summary>
/// Equipment row; evolve_to is the equipment it evolves into, and the dress fields are set for
/// costumes of dress_change_unit_id.
/// </summary>
[System.Serializable]
public class EquipMaster : ParamMaster
{
	public int attribute;

	public int equip_category;

	public int level_set_id;

	public int max_level;

	public int normal_skill_id;

	public int leader_skill_id;

	public int skill_use_unit_id;

	public int resonance_type;

	public int sell_price;

	public int evolve_to;

	public int evolve_material_group_id;

	public int evolve_cost_money;

	public int dress_change_unit_id;

	public string dress_name;

	public string dress_description;

	public string dress_change_resource;
}
