/// <summary>
/// Equip category a unit may use from limitbreak_count on.
/// </summary>
[System.Serializable]
public class UnitEquipCategoryMaster
{
	public int item_id;

	public int limitbreak_count;

	public int equip_category;
}
