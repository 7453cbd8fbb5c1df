/// <summary>
/// Gacha master row tied to a group by gacha_group_id, with order, priority, total and daily limit
/// counts, payment group, button pattern, display texts, and start and end times stored as strings.
/// </summary>
public class GachaMaster
{
	public int gacha_id;

	public string gacha_name;

	public int gacha_group_id;

	public int order_no;

	public int priority;

	public int limit_count_total;

	public int limit_count_daily;

	public int payment_group_id;

	public int button_pattern;

	public string draw_count_text;

	public string caption_text;

	public string start_time;

	public string end_time;
}
