/// <summary>
/// Energy placement pattern; datas holds the grid cells.
/// </summary>
[System.Serializable]
public class BattleEnergyPatternMaster
{
	public int energy_pattern_id;

	public int pattern_kind;

	public int attribute;

	public int[] datas;
}
