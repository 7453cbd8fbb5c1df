/// <summary>
/// Gacha prize with item id, count and level, plus a separate bonus item, count and level.
/// </summary>
public class GachaPrize
{
	public int prize_id;

	public int item_id;

	public int num;

	public int level;

	public int bonus_item_id;

	public int bonus_num;

	public int bonus_level;
}
