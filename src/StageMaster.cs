/// <summary>
/// Stage row of a quest.
/// </summary>
[System.Serializable]
public class StageMaster
{
	/// <summary>
	/// stage_id is the key that StageAttributeMaster and StagePlayData also carry; quest_id names
	/// the quest the stage belongs to.
	/// </summary>
	public int quest_id;

	public int stage_id;

	public string name;

	public int order_no;

	public int consume_stamina;

	public int get_bank_point;

	public string description;

	public string not_open_description;

	public int first_reward_id;

	public int reward_id;

	public int resonance_type;

	public int round_num;

	public bool is_release;
}
