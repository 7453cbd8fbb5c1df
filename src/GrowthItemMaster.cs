/// <summary>
/// Growth (material) item row; its item fields come from the item row of the same id.
/// </summary>
[System.Serializable]
public class GrowthItemMaster : ItemMaster
{
}
