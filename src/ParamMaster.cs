/// <summary>
/// Item row with the parameters that grow by level (units and equipment); ParamData reads it
/// through the growth pattern of its category.
/// </summary>
[System.Serializable]
public class ParamMaster : ItemMaster
{
	public int growth_pattern_id;

	public int base_hp;

	public int base_attack;

	public int base_defense;

	public int base_speed;

	public int base_inteligence;

	public int base_luck;

	public int max_hp;

	public int max_attack;

	public int max_defense;

	public int max_speed;

	public int max_inteligence;

	public int max_luck;
}
