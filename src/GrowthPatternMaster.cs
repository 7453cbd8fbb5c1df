/// <summary>
/// Growth of one parameter; calculation_type 2 grows by growth_rate (1/100000) and coefficient_a.
/// </summary>
[System.Serializable]
public class GrowthPatternMaster
{
	public int growth_pattern_id;

	public int param_type;

	public int calculation_type;

	public int growth_rate;

	public int coefficient_a;
}
