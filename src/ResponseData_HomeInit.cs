/// <summary>
/// Gathers the home screen's data in one object: user data, three money counts, present, news and
/// new follower counts, bank point figures, banners, serif lines, telop strings with their flag,
/// resource names, regular and special login bonuses, short ranking current and last results,
/// ranking events, any interrupted battle, helper rewards, review flag and the gacha footer
/// ButtonEffect.
/// </summary>
public class ResponseData_HomeInit : ResponseData_Base
{
	public UserData user_data;

	public int game_money;

	public int free_money;

	public int virtual_money;

	public int present_num;

	public int news_num;

	public int bank_point;

	public int bank_point_max;

	public int bank_prize_num;

	public int new_follower_num;

	public PersonDataGroup person_data;

	public SerifData[] serif_list;

	public BannerData[] banner_list;

	public bool telop_requested;

	public string[] telop_list;

	public string global_resource;

	public string home_resource;

	public string game_target_text;

	public LoginBonusData login_bonus_data;

	public ShortRankingUser short_ranking_current;

	public ShortRankingUser short_ranking_last_result;

	public RankingReward[] short_ranking_reward_list;

	public RankingEventData[] ranking_event_data_list;

	public InterruptedBattleData interrupted_battle;

	public SpLoginBonusData[] sp_login_bonus_list;

	public HelperRewardData helper_reward_data;

	public bool enable_review;

	public ButtonEffect footer_button_effect_gacha;
}
