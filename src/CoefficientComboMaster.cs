/// <summary>
/// Combo band: from combo_from on, the rate is combo_value / 10000.
/// </summary>
[System.Serializable]
public class CoefficientComboMaster
{
	public int combo_from;

	public int combo_value;
}
