/// <summary>
/// Count of one held item.
/// </summary>
[System.Serializable]
public class ItemInventoryData
{
	public int item_id;

	public int num;
}
