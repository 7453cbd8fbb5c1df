/// <summary>
/// One event point reward: item id and count, ordered by sequence, with a point_from threshold.
/// </summary>
public class EventPointReward
{
	public int reward_id;

	public int sequence;

	public int item_id;

	public int num;

	public int point_from;
}
