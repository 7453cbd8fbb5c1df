/// <summary>
/// Item master row; SetItemMaster copies these fields into the unit, equip and growth item rows of the same item_id.
/// </summary>
[System.Serializable]
public class ItemMaster
{
	public int item_id;

	public string name;

	public int category;

	public int rarity;

	public string description;

	public string resource;

	public int num_max;
}
