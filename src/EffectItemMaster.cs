/// <summary>
/// Effect item master record linking an item id to an effect type, value and text.
/// </summary>
public class EffectItemMaster
{
	public int item_id;

	public int effect_type;

	public int effect_value;

	public string text;
}
