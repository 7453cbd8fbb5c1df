/// <summary>
/// One effect of an item, in seq order.
/// </summary>
[System.Serializable]
public class ItemEffectMaster
{
	public int item_id;

	public int seq;

	public int effect_type;

	public string value_type;

	public int value;
}
