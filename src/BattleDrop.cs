/// <summary>
/// Item dropped by the enemy of enemy_order_no; drop_rarity is filled from the item master.
/// </summary>
[System.Serializable]
public class BattleDrop
{
	public int enemy_order_no;

	public int item_id;

	public int num;

	public int drop_rarity;
}
