/// <summary>
/// Item id and count sent with a request.
/// </summary>
[System.Serializable]
public class ItemNumData
{
	public int item_id;

	public int num;
}
