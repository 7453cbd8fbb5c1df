/// <summary>
/// Bundles one event's data with the user's ranking and person data, entry and ranking reward
/// flags, next reward items and point shortfall, range list, news id, point rewards and effect item
/// masters.
/// </summary>
public class ResponseData_Ranking_EventInit : ResponseData_Base
{
	public RankingEventData event_data;

	public ItemNumData[] next_reward_list;

	public int next_reward_shortage_point;

	public RankingUser my_ranking;

	public PersonDataGroup my_person_data;

	public bool is_entry;

	public int[] range_list;

	public bool is_ranking_reward;

	public int news_id;

	public EventPointReward[] point_reward_list;

	public EffectItemMaster[] effect_item_master_list;
}
