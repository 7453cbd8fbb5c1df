/// <summary>
/// Count of one field item taken in a battle.
/// </summary>
[System.Serializable]
public class FieldItemData
{
	public int field_item_id;

	public int count;
}
