/// <summary>
/// 定数情報の名前
/// </summary>
public class ConstantNameType
{
    /** ############### マスターデータで使用するKEY  ############### */

    /** スタミナ回復間隔(秒) */
    public const string STAMINA_RECOVER_INTERVAL = "stamina_recover_interval";
    /** 編成の最大数 */
    public const string PARTY_NUM_MAX = "party_num_max";
    /** 未成年の購入制限(Google) */
    public const string PURCHASE_LIMIT_UNDER_15 = "purchase_limit_under_15";
    /** 15歳～19歳の購入制限(Google) */
    public const string PURCHASE_LIMIT_UNDER_19 = "purchase_limit_under_19";
    /** 20歳以上の購入制限(Google) */
    public const string PURCHASE_LIMIT_OVER_20 = "purchase_limit_over_20";
    /** 音声の原版再生用リソースをダウンロードするか */
    public const string DOWNLOAD_FIRST_VOICE_RESOURCE = "download_first_voice_resource";
    /** キャラクタのフェードを行うアイテムID */
    public const string SCENE_FADE_CHARACTER_ITEM_ID = "scene_fade_character_item_id";
    /** 戦闘ダメージ計算用 乱数最大幅 */
    public const string BATTLE_CALC_RANDOM_MAX = "battle_calc_random_max";
    /** 戦闘ダメージ計算用 乱数最小幅 */
    public const string BATTLE_CALC_RANDOM_MIN = "battle_calc_random_min";
    /** 戦闘属性補正値 不利 */
    public const string BATTLE_ATTR_JUDGE_DISADVANTAGE = "battle_attr_judge_disadvantage";
    /** 戦闘属性補正値 標準 */
    public const string BATTLE_ATTR_JUDGE_NORMAL = "battle_attr_judge_normal";
    /** 戦闘属性補正値 有利 */
    public const string BATTLE_ATTR_JUDGE_ADVANTAGE = "battle_attr_judge_advantage";
    /** 戦闘 戦列補正率*/
    public const string BATTLE_LINE_DAMAGE_COEFFICIENT = "battle_line_damage_coefficient";
    /** 戦闘 速度パラメータ範囲最小値 */
    public const string BATTLE_CHARA_SPEED_PARAM_MIN = "battle_chara_speed_param_min";
    /** 戦闘 武将速度数最大値 */
    public const string BATTLE_CHARA_SPEED_PARAM_MAX = "battle_chara_speed_param_max";
    /** 戦闘 武将速度最小値 */
    public const string BATTLE_CHARA_SPEED_MIN = "battle_chara_speed_min";
    /** 戦闘 武将速度最大値 */
    public const string BATTLE_CHARA_SPEED_MAX = "battle_chara_speed_max";
    /** 陣形 天地の計算式用 精製HP値)*/
    public const string BATTLE_SKILL_POINT_RATE = "battle_skill_point_rate";
    /** 陣形 陣形発動突破判定値 */
    public const string BATTLE_SKILL_POINT_ETC_RATE = "battle_skill_point_etc_rate";
    /** 武器強化素材 飛苦無 */
    public const string EQUIP_REINFORCE_WEAPON = "equip_reinforce_weapon";
    /** 防具強化素材 のり革 */
    public const string EQUIP_REINFORCE_PROTECTOR = "equip_reinforce_protector";
    /** 秘術強化素材 香典袋 */
    public const string EQUIP_REINFORCE_ACCESSORY = "equip_reinforce_accessory";
    /** プレゼント受取可能数 */
    public const string PRESENT_RECEIVE_MAX = "present_receive_max";
    /** 資金ID */
    public const string GAME_MONEY_ITEM_ID = "game_money_item_id";
    /** ランキングの表示上限 */
    public const string RANKING_PRINT_MAX_RANK = "ranking_print_max_rank";
    /** 新規作成時に編成する城平　ステージID */
    public const string SUBTUTORIAL_PARTY_STAGE_ID = "subtutorial_party_stage_id";
    /** 屋台の全体ポイント数の下限 */
    public const string PIGGY_BANK_SIZE_MIN = "piggy_bank_size_min";
    /** 屋台の全体ポイント数の上限 */
    public const string PIGGY_BANK_SIZE_MAX = "piggy_bank_size_max";
    /** リワード動画のバナーリソースID */
    public const string REWARDED_VIDEO_BANNER_RESOURCE_01 = "rewarded_video_banner_resource_01";
    
}
