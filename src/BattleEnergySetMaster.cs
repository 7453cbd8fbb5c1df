/// <summary>
/// Energy of one attribute in a set; rate is in 1/10000.
/// </summary>
[System.Serializable]
public class BattleEnergySetMaster
{
	public int energy_set_id;

	public int attribute;

	public int rate;

	public int debris_id;

	public string resource;
}
