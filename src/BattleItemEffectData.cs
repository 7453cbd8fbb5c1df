/// <summary>
/// Effect item used for a battle; types 2 to 5 raise event and short ranking points.
/// </summary>
[System.Serializable]
public class BattleItemEffectData
{
	public int effect_type;

	public int effect_value;
}
