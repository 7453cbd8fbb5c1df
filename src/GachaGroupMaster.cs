/// <summary>
/// Gacha group master row with type, display name, order, button resource, poster and rarity table
/// ids, schedule id and valid_to.
/// </summary>
public class GachaGroupMaster
{
	public int gacha_group_id;

	public int gacha_type;

	public string gacha_group_name;

	public int order_no;

	public string button_resource;

	public int poster_id;

	public int display_rarity_table_id;

	public int gacha_schedule_id;

	public int valid_to;
}
