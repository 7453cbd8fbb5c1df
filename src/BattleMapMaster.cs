/// <summary>
/// Battle map; energy_pattern_rates go with the energy patterns by index, in 1/10000.
/// </summary>
[System.Serializable]
public class BattleMapMaster
{
	public int map_id;

	public string resource;

	public int field_item_group_id;

	public int energy_set_id;

	public int[] energy_pattern_rates;
}
