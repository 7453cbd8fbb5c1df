/// <summary>
/// Parameter kinds as integer codes. 0 means none, so valid parameters start at 1.
/// </summary>
public class ParamType
{
    public const int NOTHING = 0;        // 何でもない
    public const int HP = 1;             // ＨＰ
    public const int ATTACK = 2;         // 攻撃
    public const int DEFENSE = 3;        // 防御
    public const int SPEED = 4;         // 素早さ
    public const int INT = 5;           // 賢さ
    public const int LUCK = 6;      // 運
}

/// <summary>
/// Marks how a parameter value is obtained. 0 means no calculation is set.
/// </summary>
public class ParamCalcType
{
    public const int NOTHING = 0;        // 何でもない
    public const int BASE_VALUE = 1;     // ベース(基礎値)入手
    public const int CALCULATION_A = 2;  // 計算式A
}

/// <summary>
/// ユニットのセリフスケジュール
/// </summary>
public class UnitSerifScheduleType
{
    /// <summary>
    /// Schedule kinds for unit lines. Values start at 1, so 0 matches no schedule.
    /// </summary>
    public const int LIMITED = 1;           // 期間限定
    public const int NORMAL = 2;            // 通常
    public const int WEEKDAY = 3;           // 曜日指定
    public const int BIRTHDAY = 4;           // 誕生日
    public const int LIMITED_YEAR_IGNORE = 5;           // 期間限定(年度無視)
    public const int OTHER = 6;           // 年度無視・毎月・毎日
}
/// <summary>
/// アイテム機能のタイプ
/// </summary>
public class ItemEffectType
{
	/// <summary>
	/// Item function codes. Values start at 1 with no NOTHING entry.
	/// </summary>
	public const int STAMINA_SHARD = 1;				// スタミナの欠片
	public const int RECOVERY_STAMINA = 2;				// スタミナ回復
	public const int EXTENSION_EQUIP = 3;				// 装備枠拡張
	public const int BATTLE_CONTINUE = 4;				// 戦闘コンティニュー
	public const int EXTENSION_UNIT = 5;				// ユニット枠拡張
}

/// <summary>
/// アイテムの効果値のタイプ
/// </summary>
public class ItemEffectValueType
{
	/// <summary>
	/// Tells how an item's effect value is read. With "ratio", a value of 0.5 means half rather
	/// than an absolute amount of 0.5.
	/// </summary>
	public const string VALUETYPE_ABS = "abs";	// 絶対値
	public const string VALUETYPE_RATIO = "ratio";	// 割合(例：0.5、0.95）
}

/// <summary>
/// 装備での定数値
/// </summary>
public class EquipConstValue
{
	/// <summary>
	/// Starting rarity threshold for the auto-sell setting.
	/// </summary>
	public const int AUTO_SELL_RARITY = 2; // 自動売却設定される初期レアリティ
	/// <summary>
	/// Upper limit on purchased extra equipment slots. UnitConstValue holds the matching limit for
	/// units.
	/// </summary>
	public const int EXTENDED_SLOT_MAX_NUM = 500; // 拡張枠の購入最大数
}

/// <summary>
/// ユニットでの定数値
/// </summary>
public class UnitConstValue
{
    /// <summary>
    /// Voice set ID used for birthday lines, kept separate from the VoiceType arrange IDs.
    /// </summary>
    public const int BIRTH_DAY_SERIF_SET_ID = 10001;   // 誕生日ボイスID
    public const int EXTENDED_SLOT_MAX_NUM = 500; // 拡張枠の購入最大数
}

// ログインボーナス
public class LoginBonusType
{
    /// <summary>
    /// 0 means no login bonus is shown.
    /// </summary>
    public const int NOTHING = 0;   // 何でもない
    public const int SINGLE = 1;   // スポットライト型
    public const int STAMPSHEET = 2;   // スタンプカード型
}
/// <summary>
/// お手伝い上限数
/// </summary>
public class HelperCountType
{
    /// <summary>
    /// 0 lifts the helper limit to everyone. 1 restricts it to friends.
    /// </summary>
    public const int ALL = 0;   // 全て
    public const int FOLLOWER = 1;   // お友達まで
}

/// <summary>
/// お知らせカテゴリ
/// </summary>
public class NewsCategory
{
    /// <summary>
    /// Category 99 is a catch-all placed after a gap, so new categories can take 8 to 98 without
    /// renumbering it.
    /// </summary>
    public const int NOTHING = 0;   // 未定義
    public const int IMPORTANT = 1;   // 重要
    public const int EVENT = 2;   // イベント
    public const int CAMPAIGN = 3;   // キャンペーン
    public const int INFORM = 4;   // お知らせ
    public const int TROUBLE = 5;   // 障害
    public const int MAINTENANSE = 6;   // メンテナンス
    public const int COLLABO = 7;   // コラボ
    public const int OTHER = 99;   // その他
}

/// <summary>
/// プラットフォーム
/// </summary>
public class PlatformType
{
    /// <summary>
    /// Platform keys are lowercase strings, so compare them exactly as written. ALL stands for
    /// every platform, not a separate one.
    /// </summary>
    public const string ANDROID = "android";   // アンドロイド
    public const string IOS = "ios";   // iOS
    public const string RAKUTEN = "rakuten";   // Rakuten
    public const string OTHER = "other";   // その他（Amazon, Yahooなど）
    public const string ALL = "all";   // すべて
}
/// <summary>
/// 装備のランク種別
/// </summary>
public class RankType
{
    /// <summary>
    /// Ranks grow with the value from C=1 to S=4, so higher numbers are better ranks. 0 means no
    /// rank.
    /// </summary>
    public const int NOTHING = 0;   // なし
    public const int C = 1; // C
    public const int B = 2; // B
    public const int A = 3; // A
    public const int S = 4; // S
}
/// <summary>
/// ミッション種別
/// </summary>
public class MissionType
{
    public const int NOTHING = 0;   // 未定義
    public const int LEFT_TIME = 1;   // イベント終了まで
    public const int MAX_ENERGY = 2;   // 最大エナジー
    public const int DAMAGE_COUNT = 3;   // ダメージ判定が出た回数
}
/// <summary>
/// 通知タイプ
/// </summary>
public class NoticeType
{
    /// <summary>
    /// Notice kinds. CLEAR_GAME_TARGET also serves as the flag that registers the recommended game.
    /// </summary>
    public const int OPEN_HARD_QUEST = 1;   // ハードクエスト開放通知
    public const int CLEAR_GAME_TARGET = 2;   // おすすめゲーム目標ミッションをクリアしたことを通知 ※このフラグで、おすすめゲームの登録。
}

/// <summary>
/// バトルカテゴリ
/// </summary>
public class BattleCategory
{
    /// <summary>
    /// Battle category codes start at 1.
    /// </summary>
    public const int NORMAL_QUEST = 1;   //ノーマルクエスト
    public const int FORCE_QUEST = 2;   //勢力クエスト
    public const int EVENT_QUEST = 3;   //常設ゲリラ爆神クエスト
    public const int RANKING_EVENT_QUEST = 4;   //ランキングクエスト
}

/// <summary>
/// フィールドで出現するアイテムの種類
/// </summary>
public class FieldItemType
{
    /// <summary>
    /// Item kinds are contiguous from 0, and MAX is the count. A new kind must go before MAX, and
    /// MAX must be raised by one.
    /// </summary>
    public const int Coin = 0;// コイン
    public const int AddTime = 1;// 制限時間を増やす
    public const int Stop = 2;// 敵を停止させる
    public const int Speed = 3;// スキルゲージ増加
    public const int Heal = 4;// HP回復
    public const int Magnet = 5;// 磁石
    public const int NonDamage = 6;// ダメージ無効化
    public const int Attack = 7;// 攻撃増加(自)
    public const int Defense = 8;// 防御増加(自)
    public const int MAX = 9;
}

/// <summary>
/// バトルの結果
/// </summary>
public class BattleResult
{
    /// <summary>
    /// 0 is the result before a battle is decided, not a third outcome.
    /// </summary>
    public const int NON = 0;// 無効値(未到達？)
    public const int WIN = 1;// 勝ち
    public const int LOSE = 2;// 負け
}
/// <summary>
/// ダミーユーザデータ
/// </summary>
public class DummyUser
{
    /// <summary>
    /// Fixed user ID for the dummy helper. It is kept high so it stays apart from normal user IDs.
    /// </summary>
    public const int HELPER_USER_ID = 2000000001;   // ダミーフレンド
}
/// <summary>
/// イベント種別
/// </summary>

public class EventQuestType
{
    /// <summary>
    /// Event quest kinds. 0 means undefined.
    /// </summary>
    public const int NOTHING = 0;   // 定義外
    public const int GUERRILLA = 1;   // 常設ゲリラ
    public const int WEEKDAY = 2;   // 曜日限定クエスト
    public const int RANKING = 3;   // ランキングクエスト
}

/// <summary>
/// アイテムの効果
/// </summary>
public class EventItemEffectType
{
    /// <summary>
    /// Effect codes for event items. The *_RATE kinds pair with the plain add kinds.
    /// </summary>
    public const int NOTHING = 0; // 何でもない
    public const int LEVEL_UP = 1; // ユニット強化
    public const int EVENT_POINT_ADD = 2; // イベントポイント加算
    public const int EVENT_POINT_ADD_RATE = 3; // イベントポイント加算率
    public const int SHORT_POINT_ADD = 4; // ショートポイント加算
    public const int SHORT_POINT_ADD_RATE = 5; // ショートポイント加算率
}
/// <summary>
/// イベント種別
/// </summary>

public class RankingEventScheduleType
{
	/// <summary>
	/// Schedule phase keys as strings, in the order landing, running, result.
	/// </summary>
	public const string SCHEDULE_TYPE_LANDING = "landing_on";		// ランディング
	public const string SCHEDULE_TYPE_EVENT = "event";		// 開催中
	public const string SCHEDULE_TYPE_RESULT = "result";		// 結果発表
}

/// <summary>
/// 報酬種別
/// </summary>
public class RankingEventRewardType
{
	public const int REWARD_TYPE_RANKING = 1;// 順位報酬
	public const int REWARD_TYPE_POINT = 2;// 宝箱(ポイント)
}
/// <summary>
/// 動画広告のタイプ
/// </summary>
public class RewardedVideoType
{
	public const int STAMINA_RECOVER = 1;	// スタミナ回復
}
/// <summary>
/// ショップのカテゴリ
/// </summary>
public class ShopCategory
{
    public const int NOTHING = 0;   // 指定なし
    public const int STAMINA_RECOVER = 1;   // スタミナ回復
    public const int EQUIP_SLOT_EXTEND = 2;   // 装備枠拡張
    public const int BATTLE_CONTINUE = 3;   // 戦闘コンティニュー
    public const int GACHA = 4;   // ガチャ購入
    public const int CHARGE = 5;   // チャージ
    public const int OPEN_BANK = 6;   // バンクオープン
    public const int UNIT_SLOT_EXTEND = 7;   // ユニット枠拡張
}

/// <summary>
/// 家族共有コード
/// </summary>
public class PaymentFamilyShareCode
{
    public const int NONE = 0;   // 指定なし
    public const int SUCCESS = 1;   // 成功
    public const int WAIT = 2;   // 認証待ち
}
//////////////////////////////
// Tutorial
//////////////////////////////
public class MainTutorialProgress
{
    /// <summary>
    /// Main tutorial steps in play order. DownloadScene compares the progress against BATTLE with
    /// &lt;=, so the order of the values matters. FINISH is 99 so new steps can be inserted before
    /// it.
    /// </summary>
    public const int CREATE_USER_DATA = 0;  // ユーザデータ作成完了
    public const int PUSH_CONFIRM = 1;  // プッシュの確認ダイアログ表示
    public const int INPUT_NAME = 2;  // 名前入力
    public const int SELECT_FORCE = 3;  // 勢力選択
    public const int BATTLE = 4;  // 戦闘パート
    public const int GACHA = 5;  // ガチャパート
    public const int HOME_EXPLAIN = 6;  // ホームコマンド説明
    public const int TUTORIAL_REWARD = 7;  // チュートリアル報酬
    public const int FINISH = 99; // チュートリアル終了
}

public class SubTutorialType
{
    /// <summary>
    /// Sub-tutorial kinds start at 1.
    /// </summary>
    public const int HELPER = 1;   // ヘルパー選択
    public const int QUEST = 2;   // クエスト選択
    public const int EQUIP_POWER_UP_TOP = 3;   // 装備強化トップ画面
    public const int SHORT_RANKING = 4;   // ショートランキング
    public const int BANK = 5;   // バンク画面
    public const int PARTY = 6;   // パーティ編成画面
    public const int GACHA = 7;   // ガチャ
    public const int PROFILE = 8;   // プロフィール
    public const int FRIEND = 9;   // フレンド
    public const int UNIT_POWER_UP_TOP = 10;   // ユニット強化トップ画面
    public const int GVG = 11;   // GVG
    public const int GO_PARTY = 12;   // 戦闘開始の前に編成画面を再確認
}
// ホーム画面で表示する勢力
public class AffiliationForces
{
    /// <summary>
    /// 0 means no faction is chosen.
    /// </summary>
    public const int NOTHING = 0;   // 無
    public const int COUNTRY_OF_FIRE = 1;   // Country of fire
    public const int COUNTRY_OF_WATER = 2;   // Country of water
    public const int COUNTRY_OF_GRASS = 3;   // Country of grass
}

// 入力文字数制限
public class MaxCharacterLength
{
    /// <summary>
    /// Input length limits in characters.
    /// </summary>
    public const int USER_NAME = 9;
    public const int PARTY_NAME = 10;
    public const int PROFILE_COMMENT = 40;
    public const int FRIEND_CODE = 12;
}

/// <summary>
/// ボイスアレンジID一覧(Defineに記録)
/// </summary>

public class VoiceType
{
    /// <summary>
    /// DOWNLOAD_1 to DOWNLOAD_3 are the voices DownloadScene moves to the front of the download
    /// list.
    /// </summary>
    public const int DOWNLOAD_1 = 1; // ダウンロード_1
    public const int DOWNLOAD_2 = 2; // ダウンロード_2
    public const int DOWNLOAD_3 = 3; // ダウンロード_3
    public const int TITLE_CALL = 4; // タイトルコール
    public const int LOGIN_BONUS = 5; // ログインボーナス
    public const int CHARA_INFO_1_1 = 6; // キャラ情報1_1
    public const int CHARA_INFO_1_2 = 7; // キャラ情報1_2
    public const int CHARA_INFO_1_3 = 8; // キャラ情報1_3
    public const int CHARA_INFO_2_1 = 9; // キャラ情報2_1
    public const int CHARA_INFO_2_2 = 10; // キャラ情報2_2
    public const int CHARA_INFO_2_3 = 11; // キャラ情報2_3
    public const int CHARA_INFO_3_1 = 12; // キャラ情報3_1
    public const int CHARA_INFO_3_2 = 13; // キャラ情報3_2
    public const int CHARA_INFO_3_3 = 14; // キャラ情報3_3
    public const int CHARA_INFO_4_1 = 15; // キャラ情報4_1
    public const int CHARA_INFO_4_2 = 16; // キャラ情報4_2
    public const int CHARA_INFO_4_3 = 17; // キャラ情報4_3
    public const int CHARA_INFO_5_1 = 18; // キャラ情報5_1
    public const int CHARA_INFO_5_2 = 19; // キャラ情報5_2
    public const int CHARA_INFO_5_3 = 20; // キャラ情報5_3

    // 21-63まで空ける
    public const int QUEST_SORTIE = 64; // クエスト出撃

    /// <summary>
    /// Battle voices continue from 65 without gaps up to 89.
    /// </summary>
    public const int STAGE_CLEAR_1 = 65; // ステージクリア_1
    public const int STAGE_CLEAR_2 = 66; // ステージクリア_2
    public const int STAGE_CLEAR_3 = 67; // ステージクリア_3
    public const int BATTLE_START_1 = 68; // バトル開始_1
    public const int BATTLE_START_2 = 69; // バトル開始_2
    public const int BATTLE_START_3 = 70; // バトル開始_3
    public const int NORMAL_ATTACK_1 = 71; // 通常攻撃_1
    public const int NORMAL_ATTACK_2 = 72; // 通常攻撃_2
    public const int NORMAL_ATTACK_3 = 73; // 通常攻撃_3
    public const int NORMAL_ATTACK_4 = 74; // 通常攻撃_4
    public const int NORMAL_ATTACK_5 = 75; // 通常攻撃_5
    public const int TIME_ALERT = 76; // 時間残りわずか
    public const int HP_ALERT = 77; // HP残りわずか
    public const int DAMAGE_1 = 78; // ダメージ_1
    public const int DAMAGE_2 = 79; // ダメージ_2
    public const int DAMAGE_3 = 80; // ダメージ_3
    public const int APPEAR_AS_ENEMY = 81; // 敵として登場
    public const int GO_TO_NEXT_ENEMY_1 = 82; // 次の敵に向かう_1
    public const int GO_TO_NEXT_ENEMY_2 = 83; // 次の敵に向かう_2
    public const int GO_TO_NEXT_ENEMY_3 = 84; // 次の敵に向かう_3
    public const int GAME_OVER = 85; // ゲームオーバー
    public const int RECALL = 86; // 帰還
    public const int BATTLE_WIN_1 = 87; // バトル勝利_1
    public const int BATTLE_WIN_2 = 88; // バトル勝利_2
    public const int BATTLE_WIN_3 = 89; // バトル勝利_3

    /// <summary>
    /// Skill voices start at 110, which leaves 90 to 109 unused.
    /// </summary>
    public const int SKILL_1 = 110;
    public const int SKILL_2 = 111;
    public const int SKILL_3 = 112;
    public const int SKILL_4 = 113;
    public const int SKILL_5 = 114;
}
