/// <summary>
/// Energy band: from energy_from on, the rate is energy_value / 10000.
/// </summary>
[System.Serializable]
public class CoefficientEnergyMaster
{
	public int energy_from;

	public int energy_value;
}
