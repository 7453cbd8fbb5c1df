/// <summary>
/// Field item of a group; rate is in 1/10000 items per grid row batch.
/// </summary>
[System.Serializable]
public class BattleFieldItem
{
	public int field_item_group_id;

	public int field_item_id;

	public int rate;

	public string resource;

	public int field_no;

	public int param1;

	public int param2;
}
