/// <summary>
/// Unit row; default_weapon_id and default_protector_id are the gear a new unit is given.
/// </summary>
[System.Serializable]
public class UnitMaster : ParamMaster
{
	public int level_set_id;

	public int limitbreak_id;

	public int resonance_type;

	public int sell_price;

	public int default_weapon_id;

	public int default_protector_id;
}
