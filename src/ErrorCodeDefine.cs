/// <summary>
/// Holds the integer result codes used to report the outcome of a request: 1 for success, 100 for
/// an unknown error, and six-digit codes grouped by feature. In the six-digit codes, the leading
/// three digits pick the area and the last three count within it. The areas run from 100
/// (maintenance and version), through 101 (authentication), 102 (user), 103 (party), 104
/// (equipment) and 105 (character), up to 115 (helper rewards), then 901 (logging) and 902 (record
/// values). Some areas are split further, such as battle codes in blocks of ten from 108020 and
/// purchase codes in hundreds from 109101. Because these are const fields, C# copies their values
/// into each referencing assembly at compile time, so renumbering a code means rebuilding those
/// callers.
/// </summary>
public class ErrorCodeDefine
{
  /// <summary>正常終了</summary>
  public const int CODE_SUCCESS = 1;
  
  /// <summary>不明なエラー</summary>
  public const int CODE_UNKNOWN_ERROR = 100;
  
  /// <summary>メンテナンス中</summary>
  public const int CODE_MAINTENANCE = 100001;
  /// <summary>アカウント停止中</summary>
  public const int CODE_ACCOUNT_STOP = 100002;
  /// <summary>バージョンアップが必要</summary>
  public const int CODE_VERSION_UP = 100003;
  /// <summary>アプリケーションデータ更新が必要</summary>
  public const int CODE_NEW_RESOURCE = 100004;
  /// <summary>ガチャメンテナンス中</summary>
  public const int CODE_MAINTENANCE_GACHA = 100005;

  /// <summary>認証が無効となったユーザー</summary>
  public const int CODE_FAILED_AUTH_USER = 101001;
  /// <summary>無効なユーザー</summary>
  public const int CODE_FAILED_INVALID_USER = 101002;
  
  //----------------------------------------------
  // ユーザー関連のエラー
  //----------------------------------------------
  
  /// <summary>ユーザー名が空</summary>
  public const int CODE_FAILED_USER_NAME_EMPTY = 102001;
  /// <summary>ユーザー名にNGワードが含まれている</summary>
  public const int CODE_FAILED_USER_NAME_CONTAIN_NGWORD = 102002;
  /// <summary>ユーザー名が大きすぎる</summary>
  public const int CODE_FAILED_USER_NAME_MAXLEN = 102003;
  /// <summary>ユーザー名にスペースが含まれている</summary>
  public const int CODE_FAILED_USER_NAME_CONTAIN_SPACE = 102004;

  /// <summary>ユーザープロフィールの一言が更新出来ない</summary>
  public const int CODE_FAILED_USER_PROFILE_COMMENT_UPDATE = 102005;
  /// <summary>ユーザープロフィールの一言にNGワードが含まれている</summary>
  public const int CODE_FAILED_USER_PROFILE_COMMENT_CONTAIN_NGWORD = 102006;
  /// <summary>ユーザープロフィールの一言が文字の上限を超えている</summary>
  public const int CODE_FAILED_USER_PROFILE_COMMENT_OVER_MAX_LENGTH = 102007;
  /// <summary>プロフィール対象のユーザーIDが存在しない</summary>
  public const int CODE_FAILED_PROFILE_TARGET_USERID_NOT_EXIST = 102008;

  /// <summary>オプション設定、リクエストデータが空</summary>
  public const int CODE_FAILED_USER_OPTION_EMPTY_REQUEST_DATA = 102009;
  /// <summary>オプション設定、更新に失敗</summary>
  public const int CODE_FAILED_USER_OPTION_UPDATE = 102010;

  /// <summary>引き継ぎコードが存在しない</summary>
  public const int CODE_FAILED_TRANSFER_CODE_NOTFOUND = 102011;
  /// <summary>既に使用された引き継ぎコード</summary>
  public const int CODE_FAILED_TRANSFER_CODE_ALREADY_USED = 102012;
  /// <summary>ユーザー所属の陣営が不正な値</summary>
  public const int CODE_FAILED_USER_AFFILIATION_FORCES_INVALID = 102013;
  /// <summary>ユーザー生年月日が不正な値</summary>
  public const int CODE_FAILED_USER_BIRTH_DATE_INVALID = 102014;
  
  /// <summary>ユーザー受取プレゼント件数がオーバー</summary>
  public const int CODE_FAILED_USER_RECEIVE_PRESENT_ITEM_OVER = 102015;

  //----------------------------------------------
  // パーティー関連のエラー
  //----------------------------------------------
  
  /// <summary>パーティー名にNGワードが含まれている</summary>
  public const int CODE_FAILED_PARTY_NAME_CONTAIN_NGWORD = 103001;
  /// <summary>パーティー名が大きすぎる</summary>
  public const int CODE_FAILED_PARTY_NAME_OVER_MAX_LENGTH = 103002;

  /// <summary>パーティーの登録・更新に失敗</summary>
  public const int CODE_FAILED_PARTY_INSERT_OR_UPDATE = 103003;

  /// <summary>更新するパーティーメンバーにリーダーが存在しない</summary>
  public const int CODE_FAILED_PARTY_MEMBER_UPDATE_LEADER_EMPTY = 103004;
  /// <summary>更新するパーティーメンバーにスロットNoの重複がある</summary>
  public const int CODE_FAILED_PARTY_MEMBER_UPDATE_SLOT_DUPLICATE = 103005;

  /// <summary>パーティーメンバー更新対象のパーティーが存在しない</summary>
  public const int CODE_FAILED_PARTY_MEMBER_UPDATE_PARTY_NOT_EXIST = 103006;
  /// <summary>パーティーメンバー更新対象のパーティーIDが0又は空文字</summary>
  public const int CODE_FAILED_PARTY_MEMBER_UPDATE_PARTY_ID_INVALID = 103007;
  /// <summary>パーティーメンバー更新対象の順序Noが1未満の数になっている</summary>
  public const int CODE_FAILED_PARTY_MEMBER_UPDATE_SEQ_NO_INVALID = 103008;
  /// <summary>パーティーメンバー更新対象のスロットNoが1未満の数になっている</summary>
  public const int CODE_FAILED_PARTY_MEMBER_UPDATE_SLOT_NO_INVALID = 103009;
  /// <summary>パーティーメンバーの登録・更新に失敗</summary>
  public const int CODE_FAILED_PARTY_MEMBER_INSERT_OR_UPDATE = 103010;

  /// <summary>パーティー名の更新に失敗</summary>
  public const int CODE_FAILED_PARTY_NAME_UPDATE = 103011;
  /// <summary>パーティーお気に入りの更新に失敗</summary>
  public const int CODE_FAILED_PARTY_FAVORITE_UPDATE = 103012;
  /// <summary>パーティー総戦力の更新に失敗</summary>
  public const int CODE_FAILED_PARTY_TOTALPOWER_UPDATE = 103013;

  //----------------------------------------------
  // 装備関連のエラー
  //----------------------------------------------
  
  /// <summary>装備重複チェック中エラー</summary>
  public const int CODE_FAILED_EQUIP_ADD_INVENTORY = 104001;
  /// <summary>初期所持装備が含まれている</summary>
  public const int CODE_FAILED_EQUIP_ADD_INVENTORY_CONTAIN_DEFAULT_EQUIP = 104002;
  /// <summary>不正なレベルの装備が含まれている</summary>
  public const int CODE_FAILED_EQUIP_ADD_INVENTORY_CONTAIN_ILLEGAL_LEVEL = 104003;
  /// <summary>利用不可な装備タイプが含まれている</summary>
  public const int CODE_FAILED_EQUIP_ADD_INVENTORY_UNUSABLE_EQUIP_CATEGORY = 104004;

  /// <summary>対象装備のレベル上限を超えている</summary>
  public const int CODE_FAILED_EQUIP_ADD_EXP_LEVEL_OVER = 104005;
  /// <summary>不正な値が渡されている</summary>
  public const int CODE_FAILED_EQUIP_ADD_EXP_MINUS_VALUE = 104006;
  /// <summary>スキルレベルが存在しない</summary>
  public const int CODE_FAILED_EQUIP_ADD_EXP_SKILL_LEVEL_ZERO = 104007;
  /// <summary>対象装備のレベルマスターが存在しない</summary>
  public const int CODE_FAILED_EQUIP_ADD_EXP_LEVEL_NOTFOUND = 104008;
  /// <summary>
  /// Continues the equipment add-experience run right after 104008, and shares its name ending with
  /// 105006 in the character block, so the equipment and character areas keep parallel
  /// add-experience failure codes.
  /// </summary>
  public const int CODE_FAILED_EQUIP_ADD_EXP_INVENTORY_UPDATE = 104009;

  /// <summary>強化に必要な資金が足りない</summary>
  public const int CODE_FAILED_EQUIP_REINFORCE_MONEY_SHORTAGE = 104010;
  /// <summary>強化に使用する素材に装備中の対象が含まれている</summary>
  public const int CODE_FAILED_EQUIP_REINFORCE_CONTAINS_IS_EQUIPPED_MATERIAL = 104011;
  /// <summary>強化に使用する素材の送信リストが空</summary>
  public const int CODE_FAILED_EQUIP_REINFORCE_EMPTY_DELETE_LIST = 104012;
  /// <summary>強化対象の装備が消費されていない</summary>
  public const int CODE_FAILED_EQUIP_CHANGE_EQUIP_INVENTORY_UPDATE_ZERO = 104013;
  /// <summary>
  /// Follows 104013, which has the same name with a _ZERO suffix, so callers can report the
  /// zero-row update case and the general update failure with two separate codes.
  /// </summary>
  public const int CODE_FAILED_EQUIP_CHANGE_EQUIP_INVENTORY_UPDATE = 104014;
  /// <summary>リプレイスする装備のスロット数が上限を超えている</summary>
  public const int CODE_FAILED_EQUIP_CHANGE_EQUIP_EQUIP_NUM_OVER = 104015;
  /// <summary>リプレイスしようとしている装備の靴の種類が同じ</summary>
  public const int CODE_FAILED_EQUIP_CHANGE_EQUIP_SAME_ITEM_CATEGORY = 104016;
  /// <summary>装備できない装備タイプ</summary>
  public const int CODE_FAILED_EQUIP_CHANGE_EQUIP_UNUSABLE_EQUIP_CATEGORY = 104017;
  /// <summary>装備できない装備カテゴリ</summary>
  public const int CODE_FAILED_EQUIP_CHANGE_EQUIP_UNUSABLE_CATEGORY = 104018;
  /// <summary>進化先の装備が存在しない</summary>
  public const int CODE_FAILED_EQUIP_EVOLVE_TARGET_NOT_EXIST = 104019;
  /// <summary>進化素材として入っているスキルレベルの合計が足りない</summary>
  public const int CODE_FAILED_EQUIP_EVOLVE_LEVEL_NOT_ENOUGH = 104020;

  /// <summary>限界突破で再度素材を消費することで、必要な資金が足りない</summary>
  public const int CODE_FAILED_EQUIP_EVOLUTION_MONEY_SHORTAGE = 104021;

  /// <summary>限界突破に成功したリストが空</summary>
  public const int CODE_FAILED_EQUIP_EVOLUTION_EMPTY_SUCCESS_LIST = 104022;
  /// <summary>限界突破で再度素材を消費した際に送信されたリストが空</summary>
  public const int CODE_FAILED_EQUIP_EVOLUTION_EMPTY_DELETE_LIST = 104023;

  /// <summary>売却に成功したリストが空</summary>
  public const int CODE_FAILED_EQUIP_SELL_EMPTY_SUCCESS_LIST = 104024;
  /// <summary>売却に使用する素材の送信リストが空</summary>
  public const int CODE_FAILED_EQUIP_SELL_EMPTY_DELETE_LIST = 104025;
  
  /// <summary>装備拡張欄を拡張した際に、その数が拡張可能な合計数を超えてしまった</summary>
  public const int CODE_FAILED_EQUIP_EXTENDED_SLOT_MAX_NUM_OVER = 104026;

  //----------------------------------------------
  // キャラクター関連のエラー
  //----------------------------------------------
  
  /// <summary>キャラクター重複チェック時のエラー</summary>
  public const int CODE_FAILED_UNIT_ADD_INVENTORY = 105001;
  /// <summary>不正なレベルのキャラクターが含まれている</summary>
  public const int CODE_FAILED_UNIT_ADD_INVENTORY_CONTAIN_ILLEGAL_LEVEL = 105002;

  /// <summary>指定された進化先のレベルが上限を超えている</summary>
  public const int CODE_FAILED_UNIT_ADD_EXP_LEVEL_OVER = 105003;
  /// <summary>不正な値が渡されている</summary>
  public const int CODE_FAILED_UNIT_ADD_EXP_MINUS_VALUE = 105004;
  /// <summary>対象キャラクターのレベルマスターが存在しない</summary>
  public const int CODE_FAILED_UNIT_ADD_EXP_LEVEL_NOTFOUND = 105005;
  /// <summary>
  /// Character-area counterpart of 104009, with the same name ending, placed after the
  /// add-experience codes 105003 to 105005 in the 105 block.
  /// </summary>
  public const int CODE_FAILED_UNIT_ADD_EXP_INVENTORY_UPDATE = 105006;

  /// <summary>指定された値が不正な値</summary>
  public const int CODE_FAILED_UNIT_ADD_CLOSENESS_MINUS_VALUE = 105007;
  /// <summary>レベルマスターの値が不正な値</summary>
  public const int CODE_FAILED_UNIT_ADD_CLOSENESS_LEVEL_NOTFOUND = 105008;

  /// <summary>強化に必要な資金が足りない</summary>
  public const int CODE_FAILED_UNIT_REINFORCE_MONEY_SHORTAGE = 105009;
  /// <summary>強化素材の送信リストが空</summary>
  public const int CODE_FAILED_UNIT_REINFORCE_EMPTY_DELETE_LIST = 105010;
  /// <summary>素材キャラクターが消費されていない</summary>
  public const int CODE_FAILED_UNIT_LIMITBREAK_COUNT_INVENTORY_UPDATE = 105011;
  /// <summary>
  /// Sits between 105011 and 105013 inside the limit-break run, which leaves no free number here,
  /// so a new limit-break code would have to take an unused number such as 105030, after the
  /// block's last value 105029.
  /// </summary>
  public const int CODE_FAILED_UNIT_LIMITBREAK_COUNT_MAX_OVER = 105012;

  /// <summary>限界突破に必要なレベル設定の値が足りない</summary>
  public const int CODE_FAILED_UNIT_LIMITBREAK_LEVEL_NOT_ENOUGH = 105013;

  /// <summary>限界突破に必要な資金が足りない</summary>
  public const int CODE_FAILED_UNIT_LIMITBREAK_MONEY_SHORTAGE = 105014;
  /// <summary>限界突破で再度素材を消費する時に送信リストが空</summary>
  public const int CODE_FAILED_UNIT_LIMITBREAK_EMPTY_DELETE_LIST = 105015;

  /// <summary>メイン装備の更新に失敗</summary>
  public const int CODE_FAILED_UNIT_MAINEQUIP_UPDATE = 105016;
  /// <summary>所持している装備が、メイン装備のカテゴリと一致しない</summary>
  public const int CODE_FAILED_UNIT_MAINEQUIP_UPDATE_CATEGORY_INCORRECT = 105017;

  /// <summary>着替えデータ更新に失敗</summary>
  public const int CODE_FAILED_UNIT_REGULAR_DRESS_UPDATE = 105018;
  /// <summary>着替え後のキャラクターのメイン装備に設定してあるカテゴリのマスターが存在しない</summary>
  public const int CODE_FAILED_UNIT_REGULAR_DRESS_UPDATE_MAIN_EQUIPCATEGORY_NOT_EXIST = 105019;
  /// <summary>着替え対象のメイン装備が存在しない</summary>
  public const int CODE_FAILED_UNIT_REGULAR_DRESS_UPDATE_MAIN_EQUIP_MASTER_NOT_FOUND = 105020;
  /// <summary>リクエスト情報と着替えている装備の対象が一致しない</summary>
  public const int CODE_FAILED_UNIT_REGULAR_DRESS_UPDATE_CHANGE_DRESS_UNIT_ID_NOT_MATCH = 105021;

  /// <summary>売却に成功したリストが空</summary>
  public const int CODE_FAILED_UNIT_SELL_EMPTY_SUCCESS_LIST = 105022;
  /// <summary>売却に使用する素材の送信リストが空</summary>
  public const int CODE_FAILED_UNIT_SELL_EMPTY_DELETE_LIST = 105023;
  /// <summary>キャラクター育成情報レコードの登録に失敗</summary>
  public const int CODE_FAILED_UNIT_CREATE_UNIT_MANAGE = 105024;
  
  /// <summary>キャラクター拡張欄を拡張した際に、その数が拡張可能な合計数を超えてしまった</summary>
  public const int CODE_FAILED_UNIT_EXTENDED_SLOT_MAX_NUM_OVER = 105025;

  /// <summary>スロット拡張に必要な情報の取得に失敗</summary>
  public const int CODE_FAILED_UNIT_EXTEND_SLOT_GET_UNIT_MANAGE = 105026;
  /// <summary>スロット拡張レコードの登録に失敗</summary>
  public const int CODE_FAILED_UNIT_EXTEND_SLOT = 105027;
  /// <summary>スロット拡張に必要な情報の取得に失敗</summary>
  public const int CODE_FAILED_UNIT_GET_SLOT_MAX_GET_UNIT_MANAGE = 105028;
  /// <summary>売却対象のユニットのマスター情報がない</summary>
  public const int CODE_FAILED_UNIT_SELL_UNIT_MASTER_NOTFOUND = 105029;

  //----------------------------------------------
  // フォロー関連のエラー
  //----------------------------------------------
  
  /// <summary>フォロー上限に達している</summary>
  public const int CODE_FAILED_FOLLOW_MAX = 106001;
  /// <summary>既にフォロー済み</summary>
  public const int CODE_FAILED_FOLLOW_ALREADY = 106002;
  /// <summary>フォロワー上限に達している</summary>
  public const int CODE_FAILED_FOLLOWER_MAX = 106003;
  /// <summary>既にフォロワー済み</summary>
  public const int CODE_FAILED_FOLLOWER_ALREADY = 106004;
  /// <summary>検索対象に自分が入っている</summary>
  public const int CODE_FAILED_FRIEND_SEARCH_OWN_ID = 106005;
  /// <summary>ユーザーが見つからない</summary>
  public const int CODE_FAILED_FRIEND_SEARCH_NOTFOUND = 106006;
  /// <summary>リクエストしてきたユーザーIDが空又は0</summary>
  public const int CODE_FAILED_FRIEND_TARGET_USERID_NOT_EXIST = 106007;
  
  //----------------------------------------------
  // ガチャ関連のエラー
  //----------------------------------------------

  /// <summary>ガチャスケジュールが有効でない</summary>
  public const int CODE_FAILED_GACHA_SCHEDULE_INVALID = 107001;
  /// <summary>ガチャが有効な時間ではない</summary>
  public const int CODE_FAILED_GACHA_TIME_INVALID = 107002;
  /// <summary>ガチャ景品が決定できなかった</summary>
  public const int CODE_FAILED_GACHA_PRIZE_DRAW = 107003;
  /// <summary>景品リストが空</summary>
  public const int CODE_FAILED_GACHA_PRIZE_EMPTY = 107004;
  /// <summary>ガチャで当たった景品を追加できない</summary>
  public const int CODE_FAILED_GACHA_ITEM_ADD_INVENTORY = 107005;
  /// <summary>ガチャスケジュールマスターが見つからない</summary>
  public const int CODE_FAILED_GACHA_SCHEDULE_MASTER_NOTFOUND = 107006;
  /// <summary>ガチャグループマスターが見つからない</summary>
  public const int CODE_FAILED_GACHA_GROUP_MASTER_NOTFOUND = 107007;
  /// <summary>ガチャマスターが見つからない</summary>
  public const int CODE_FAILED_GACHA_MASTER_NOTFOUND = 107008;
  /// <summary>ガチャ景品抽選マスターが見つからない</summary>
  public const int CODE_FAILED_GACHA_PRIZE_DRAW_COUNT_TABLE_MASTER_NOTFOUND = 107009;
  /// <summary>ガチャレアリティ設定マスターが見つからない</summary>
  public const int CODE_FAILED_GACHA_PRIZE_RARITY_TABLE_MASTER_NOTFOUND = 107010;
  /// <summary>ガチャ景品クジマスターが見つからない</summary>
  public const int CODE_FAILED_GACHA_PRIZE_LOT_MASTER_NOTFOUND = 107011;
  /// <summary>ガチャボーナスマスターが見つからない</summary>
  public const int CODE_FAILED_GACHA_BONUS_MASTER_NOTFOUND = 107012;
  /// <summary>ガチャ内部日付が不整合</summary>
  public const int CODE_FAILED_GACHA_INCONSISTENT_DATE = 107013;
  /// <summary>ガチャ情報取得に失敗</summary>
  public const int CODE_FAILED_GACHA_TEMPORARY_NOTFOUND = 107014;
  /// <summary>ガチャ情報更新に失敗</summary>
  public const int CODE_FAILED_GACHA_TEMPORARY_UPDATE = 107015;
  /// <summary>ガチャ情報削除に失敗</summary>
  public const int CODE_FAILED_GACHA_TEMPORARY_DELETE = 107016;
  /// <summary>ガチャ景品情報取得に失敗</summary>
  public const int CODE_FAILED_GACHA_PRIZE_TEMPORARY_NOTFOUND = 107017;
  /// <summary>ガチャ景品情報更新に失敗</summary>
  public const int CODE_FAILED_GACHA_PRIZE_TEMPORARY_UPDATE = 107018;
  /// <summary>ガチャ景品情報削除に失敗</summary>
  public const int CODE_FAILED_GACHA_PRIZE_TEMPORARY_DELETE = 107019;
  
  /// <summary>トータル引く回数オーバー</summary>
  public const int CODE_FAILED_GACHA_COUNT_OVER_TOTAL = 107020;
  /// <summary>日時の引く回数オーバー</summary>
  public const int CODE_FAILED_GACHA_COUNT_OVER_DAILY = 107021;

  //----------------------------------------------
  // バトル関連のエラー
  //----------------------------------------------

  /// <summary>スタミナが足りない</summary>
  public const int CODE_FAILED_STAMINA_SHORTAGE = 108001;
  
  /// <summary>クエストに出撃できる条件を満たしていない</summary>
  public const int CODE_FAILED_CONDITION_NOT_SATISFIED = 108002;
  
  /// <summary>キャラ上限オーバー</summary>
  public const int CODE_FAILED_QUEST_INVENTORY_OVER = 108003;
  /// <summary>リーダーが存在しない</summary>
  public const int CODE_FAILED_QUEST_PARTY_LEADER_NOT_EXIST = 108004;
  /// <summary>ドロップ報酬ID取得失敗</summary>
  public const int CODE_FAILED_BATTLE_DROP_REWARD_ID_NOT_FOUND = 108005;
  
  /// <summary>バトルマスターを抽出できない</summary>
  public const int CODE_FAILED_BATTLE_GET_BATTLE_MASTER = 108006;
  /// <summary>バトルエネミーグループマスターを抽出できない</summary>
  public const int CODE_FAILED_BATTLE_GET_BATTLE_ENEMY_GROUP = 108007;
  /// <summary>クエストIDからイベントクエストマスターを抽出できない</summary>
  public const int CODE_FAILED_BATTLE_GET_EVENT_QUEST_MASTER_BY_QUEST_ID = 108008;

  /// <summary>クエストキャラスロット数を超えている</summary>
  public const int CODE_FAILED_QUEST_UNIT_SLOT_OVER = 108009;
  
  /// <summary>各戦闘で発生するエラー：戦闘情報取得処理に失敗</summary>
  public const int CODE_FAILED_BATTLE_READY_GET_BATTLE_DATA = 108020;
  /// <summary>各戦闘で発生するエラー：ステージ情報取得処理に失敗</summary>
  public const int CODE_FAILED_BATTLE_READY_GET_STAGE_DATA = 108021;
  /// <summary>各戦闘で発生するエラー：スタミナ不足エラー</summary>
  public const int CODE_FAILED_BATTLE_READY_STAMINA_SHORTAGE = 108022;
  /// <summary>各戦闘で発生するエラー：スタミナ消費処理に失敗</summary>
  public const int CODE_FAILED_BATTLE_READY_USE_STAMINA = 108023;
  /// <summary>各戦闘Result時のエラー：戦闘情報取得処理に失敗</summary>
  public const int CODE_FAILED_BATTLE_RESULT_GET_BATTLE_DATA = 108024;
  /// <summary>各戦闘Result時のエラー：スタミナ未消費エラー</summary>
  public const int CODE_FAILED_BATTLE_RESULT_NOT_YET_USE_STAMINA = 108025;

  /// <summary>各戦闘共通Result時のエラー：ミッション情報取得処理に失敗</summary>
  public const int CODE_FAILED_COMMON_RESULT_GET_MISSION_DATA = 108030;
  /// <summary>各戦闘共通Result時のエラー：ミッション条件情報取得処理に失敗</summary>
  public const int CODE_FAILED_COMMON_RESULT_GET_MISSION_CONDITION_DATA = 108031;
  /// <summary>各戦闘共通Result時のエラー：ミッション報酬情報取得処理に失敗</summary>
  public const int CODE_FAILED_COMMON_RESULT_GET_MISSION_REWARD_DATA = 108032;
  /// <summary>各戦闘共通Result時のエラー：ミッションクリア情報取得処理に失敗</summary>
  public const int CODE_FAILED_COMMON_RESULT_GET_MISSION_CLEAR_DATA = 108033;
  /// <summary>各戦闘共通Result時のエラー：ユーザー情報取得処理に失敗</summary>
  public const int CODE_FAILED_COMMON_RESULT_GET_USER_DATA = 108034;
  /// <summary>各戦闘共通Result時のエラー：フォロー数取得処理に失敗</summary>
  public const int CODE_FAILED_COMMON_RESULT_GET_FOLLOW_NUM = 108035;

  /// <summary>各戦闘共通Decision時のエラー：各戦闘ユーザー情報取得処理に失敗</summary>
  public const int CODE_FAILED_COMMON_DECISION_GET_USER_DATA = 108040;
  /// <summary>各戦闘共通Decision時のエラー：クエストステージ情報取得処理に失敗</summary>
  public const int CODE_FAILED_COMMON_DECISION_GET_STAGE_DATA = 108041;

  /// <summary>クエストバトルResult時のエラー：クエストステージ情報の更新に失敗</summary>
  public const int CODE_FAILED_QUEST_UPDATE_USER_STAGE = 108050;
  /// <summary>イベントクエストResult時のエラー：イベントクエストステージ情報の更新に失敗</summary>
  public const int CODE_FAILED_EVENT_QUEST_UPDATE_USER_STAGE = 108051;
  /// <summary>強制クエストResult時のエラー：強制クエストステージ情報の更新に失敗</summary>
  public const int CODE_FAILED_FORCE_QUEST_UPDATE_USER_STAGE = 108052;
  /// <summary>強制クエストResult時のエラー：ミッション情報取得処理に失敗</summary>
  public const int CODE_FAILED_FORCE_QUEST_CHECK_GET_MISSION_DATA = 108053;

  /// <summary>クエストバトルCheck時のエラー：クエストステージ情報取得処理に失敗</summary>
  public const int CODE_FAILED_QUEST_CHECK_GET_USER_STAGE = 108054;
  
  /// <summary>クエストバトルResult時のエラー：クエストステージ情報取得処理に失敗</summary>
  public const int CODE_FAILED_QUEST_RESULT_GET_USER_STAGE = 108060;

  /// <summary>クエストバトルDecision時のエラー：クエストの情報取得に失敗</summary>
  public const int CODE_FAILED_EVENT_QUEST_DECISION_GET_CURRENT_QUEST_DATA = 108070;
  /// <summary>クエストバトルDecision時のエラー：クエスト進行日時が不正</summary>
  public const int CODE_FAILED_EVENT_QUEST_DECISION_SCHEDULE_INVALID = 108071;
  
  
  //----------------------------------------------
  // ショップ関連のエラー
  //----------------------------------------------
  
  /// <summary>ショップスケジュールが有効でない</summary>
  public const int CODE_FAILED_SHOP_GOODS_SCHEDULE_INVALID = 109001;
  /// <summary>ショップ商品マスターが見つからない</summary>
  public const int CODE_FAILED_SHOP_GOODS_MASTER_NOTFOUND = 109002;
  /// <summary>ショップ内部日付が不整合</summary>
  public const int CODE_FAILED_SHOP_INCONSISTENT_DATA = 109003;
  
  //----------------------------------------------
  // 購入処理関連のエラー
  //----------------------------------------------
  
  /// <summary>ペイメントマスターが見つからない</summary>
  public const int CODE_FAILED_PAYMENT_MASTER_NOTFOUND = 109101;
  /// <summary>購入にGが足りない</summary>
  public const int CODE_FAILED_GMONEY_SHORTAGE = 109102;
  /// <summary>購入にFreeZENYが足りない</summary>
  public const int CODE_FAILED_FMONEY_SHORTAGE = 109103;
  /// <summary>購入に貰えるZENYが足りない</summary>
  public const int CODE_FAILED_VMONEY_SHORTAGE = 109104;
  /// <summary>購入時遷移先の通過アイテムが足りない</summary>
  public const int CODE_FAILED_PAYMENT_ITEM_SHORTAGE = 109105;
  
  /// <summary>回数情報の更新に失敗</summary>
  public const int CODE_FAILED_PAYMENT_COUNT_UPDATE = 109201;
  /// <summary>購入トータル回数オーバー</summary>
  public const int CODE_FAILED_PAYMENT_COUNT_OVER_TOTAL = 109202;
  /// <summary>購入日次回数オーバー</summary>
  public const int CODE_FAILED_PAYMENT_COUNT_OVER_DAILY = 109203;
  
  //----------------------------------------------
  // チャージショップ関連のエラー
  //----------------------------------------------
  
  /// <summary>チャージショップマスターが見つからない</summary>
  public const int CODE_FAILED_CHARGE_SHOP_MASTER_NOTFOUND = 109301;
  /// <summary>購入リクエストにレシートがない</summary>
  public const int CODE_FAILED_CHARGE_SHOP_EMPTY_RECEIPT = 109302;
  /// <summary>購入リクエストに注文番号がない</summary>
  public const int CODE_FAILED_CHARGE_SHOP_EMPTY_ORDER_ID = 109303;
  /// <summary>購入リクエストに商品IDがない</summary>
  public const int CODE_FAILED_CHARGE_SHOP_EMPTY_PRODUCT_ID = 109304;
  /// <summary>ファミリー共有の購入待ち状態</summary>
  public const int CODE_FAILED_CHARGE_SHOP_FAMILY_SHARE_WAIT = 109305;

  //----------------------------------------------
  // シリアルコード関連のエラー
  //----------------------------------------------
  
  /// <summary>シリアルコードが空</summary>
  public const int CODE_FAILED_SERIALCODE_EMPTY_CODE = 110001;
  /// <summary>シリアルコードマスターが見つからない</summary>
  public const int CODE_FAILED_SERIALCODE_MASTER_NOTFOUND = 110002;
  /// <summary>入力が規定回数に達している</summary>
  public const int CODE_FAILED_SERIALCODE_INPUTCOUNT_OVER = 110003;
  /// <summary>既に入力済み</summary>
  public const int CODE_FAILED_SERIALCODE_ALREADY_INPUT = 110004;
  /// <summary>シリアルコードグループマスターが見つからない</summary>
  public const int CODE_FAILED_SERIALCODE_GROUP_MASTER_NOTFOUND = 110005;
  /// <summary>景品が見つからない</summary>
  public const int CODE_FAILED_SERIALCODE_PRIZE_NOTFOUND = 110006;
  /// <summary>景品の登録に失敗</summary>
  public const int CODE_FAILED_SERIALCODE_INSERT_PRIZE = 110007;
  /// <summary>入力履歴の登録に失敗</summary>
  public const int CODE_FAILED_SERIALCODE_INSERT = 110008;

  //----------------------------------------------
  // チュートリアル関連のエラー
  //----------------------------------------------
  
  /// <summary>チュートリアルマスター設定値（チュートリアル通過値）が0未満</summary>
  public const int CODE_FAILED_TUTORIAL_PROGRESS_MINUS_VALUE = 111001;
  /// <summary>ユーザー情報のチュートリアル通過値更新に失敗</summary>
  public const int CODE_FAILED_TUTORIAL_PROGRESS_UPDATE = 111002;
  /// <summary>サブチュートリアル情報登録に失敗</summary>
  public const int CODE_FAILED_SUB_TUTORIAL_CLEAR_INSERT = 111003;
  /// <summary>チュートリアルマスター設定値（チュートリアル通過値）が0未満</summary>
  public const int CODE_FAILED_TUTORIAL_BATTLE_PROGRESS_MINUS_VALUE = 111004;
  /// <summary>ユーザー情報のチュートリアルバトル通過値更新に失敗</summary>
  public const int CODE_FAILED_TUTORIAL_BATTLE_PROGRESS_UPDATE = 111005;
  /// <summary>チュートリアルバトルイベントResult時のエラー：すでに登録されているイベントデータ</summary>
  public const int CODE_FAILED_TUTORIAL_BATTLE_RESULT_ALREADY_CLEARED = 111006;

  //----------------------------------------------
  // 銀行イベント関連のエラー
  //----------------------------------------------
  /// <summary>銀行イベントスケジュールが有効でない</summary>
  public const int CODE_FAILED_BANK_SCHEDULE_INVALID = 112001;
  /// <summary>銀行イベント内部日付が不整合</summary>
  public const int CODE_FAILED_BANK_INCONSISTENT_DATA = 112002;
  /// <summary>銀行イベントポイント不足</summary>
  public const int CODE_FAILED_BANK_POINT_SHORTAGE = 112003;
  /// <summary>銀行イベント運用景品マスター見つからない</summary>
  public const int CODE_FAILED_BANK_PRIZE_MASTER_NOTFOUND = 112004;
  /// <summary>銀行イベント運用銘柄マスター見つからない</summary>
  public const int CODE_FAILED_BANK_MASTER_NOTFOUND = 112005;

  //----------------------------------------------
  // ランキングイベント関連のエラー
  //----------------------------------------------
  /// <summary>ランキングイベントスケジュールが有効でない</summary>
  public const int CODE_FAILED_RANKINGEVENT_SCHEDULE_INVALID = 113001;
  /// <summary>クエストイベントが有効でない</summary>
  public const int CODE_FAILED_RANKINGEVENT_EVENT_QUEST_DATA = 113002;
  /// <summary>次のランキングイベントポイント報酬が受け取れない</summary>
  public const int CODE_FAILED_RANKINGEVENT_NEXT_POINT_REWARD = 113003;
  /// <summary>ユーザーレベルとスタミナがセットできない</summary>
  public const int CODE_FAILED_RANKINGEVENT_SET_USER_DATA = 113004;
  /// <summary>ポイント報酬情報がセットできない</summary>
  public const int CODE_FAILED_RANKINGEVENT_SET_GET_POINT_REWARD = 113005;
  /// <summary>ユーザー情報が取得できない</summary>
  public const int CODE_FAILED_RANKINGEVENT_GET_USER_DATA = 113006;
  /// <summary>イベントポイントが加算できない</summary>
  public const int CODE_FAILED_RANKINGEVENT_ADD_EVENT_POINT = 113007;
  /// <summary>ユーザーレベルとスタミナがMaxだったらレベルアップ時のものであり、Maxじゃない場合は０</summary>
  public const int CODE_FAILED_RANKINGEVENT_SET_USER_LEVEL_AND_STAMINA_MAX = 113008;
  /// <summary>ステージ情報が更新できない</summary>
  public const int CODE_FAILED_RANKINGEVENT_UPDATE_STAGE = 113009;
  // ランキングイベント関連
  /// <summary>舞台情報が取得できない</summary>
  public const int CODE_FAILED_RANKINGEVENT_GET_EVENT_DATA = 113010;
  /// <summary>ステージ情報が取得できない</summary>
  public const int CODE_FAILED_RANKINGEVENT_GET_EVENT_STAGE_DATA = 113011;
  /// <summary>ランキングイベント用のミッション情報取得失敗</summary>
  public const int CODE_FAILED_RANKINGEVENT_GET_EVENT_MISSION_DATA =113012;
  /// <summary>ランキングイベント用のミッション条件情報取得失敗</summary>
  public const int CODE_FAILED_RANKINGEVENT_GET_EVENT_MISSION_CONDITION_DATA = 113013;
  /// <summary>ランキングイベント用のミッション報酬情報取得失敗</summary>
  public const int CODE_FAILED_RANKINGEVENT_GET_EVENT_MISSION_REWARD_DATA = 113014;
  /// <summary>ミッション属性情報取得失敗</summary>
  public const int CODE_FAILED_RANKINGEVENT_GET_EVENT_STAGE_ATTRIBUTE = 113015;

  //----------------------------------------------
  // FirstRecord関連のエラー
  //----------------------------------------------
  /// <summary>未知の初回記録タイプ</summary>
  public const int CODE_UNKNOWN_FIRST_RECORD_TYPE = 114001;
  /// <summary>初回記録の登録に失敗</summary>
  public const int CODE_FAILED_FIRST_RECORD_INSERT = 114002;

  //----------------------------------------------
  // ヘルパー報酬関連のエラー
  //----------------------------------------------
  /// <summary>報酬受け取り更新に失敗</summary>
  public const int CODE_FAILED_HELPER_REWARD_UPDATE_RECEIVE_REWARD = 115001;
  /// <summary>ヘルパー回数登録に失敗</summary>
  public const int CODE_FAILED_HELPER_REWARD_ADD_HELPER_COUNT = 115002;
  /// <summary>過去データ削除に失敗</summary>
  public const int CODE_FAILED_HELPER_REWARD_DELETE_OLDER_DATA = 115003;

  //----------------------------------------------
  // ログ処理、カウント処理関連のエラー
  //----------------------------------------------
  /// <summary>キャラクターの強化ログ登録に失敗</summary>
  public const int CODE_FAILED_LOG_UNIT_REINFORCE_INSERT = 901001;
  /// <summary>キャラクターの限界突破ログの登録に失敗</summary>
  public const int CODE_FAILED_LOG_UNIT_LIMITBREAK_INSERT = 901002;
  /// <summary>装備の強化ログ登録に失敗</summary>
  public const int CODE_FAILED_LOG_EQUIP_REINFORCE_INSERT = 901003;
  /// <summary>装備の限界突破ログの登録に失敗</summary>
  public const int CODE_FAILED_LOG_EQUIP_EVOLUTION_INSERT = 901004;
  /// <summary>ガチャのログ登録に失敗</summary>
  public const int CODE_FAILED_LOG_GACHA_INSERT = 901005;
  /// <summary>ガチャ詳細の登録に失敗</summary>
  public const int CODE_FAILED_LOG_GACHA_DETAIL_INSERT = 901006;
  /// <summary>ショップのログ登録に失敗</summary>
  public const int CODE_FAILED_LOG_SHOP_INSERT = 901007;
  /// <summary>購入のログ登録に失敗</summary>
  public const int CODE_FAILED_LOG_PURCHASE_INSERT = 901008;
  /// <summary>購入情報登録に失敗</summary>
  public const int CODE_FAILED_LOG_WAIT_PURCHASE_INSERT = 901009;
  /// <summary>銀行イベント参加ログ登録に失敗</summary>
  public const int CODE_FAILED_LOG_BANK_OPEN_INSERT = 901010;
  /// <summary>チュートリアルのログ登録に失敗</summary>
  public const int CODE_FAILED_LOG_TUTORIAL_INSERT = 901011;
  /// <summary>スタミナ消費情報登録に失敗</summary>
  public const int CODE_FAILED_LOG_STAMINA_CONSUMPTION_INSERT = 901012;
  /// <summary>ステージキャラ経験値アイテム消費ログ登録に失敗</summary>
  public const int CODE_FAILED_LOG_CONSUMPTION_ITEM_FOR_STAGE_INSERT = 901013;
  /// <summary>バナークリックログ登録に失敗</summary>
  public const int CODE_FAILED_LOG_BANNER_CLICK_INSERT = 901014;
  /// <summary>ボーナス獲得ログ登録に失敗</summary>
  public const int CODE_FAILED_LOG_GACHA_PRIZE_BONUS_INSERT = 901015;
  /// <summary>ヘルパー報酬時のログ登録に失敗</summary>
  public const int CODE_FAILED_LOG_HELPER_REWARD_INSERT = 901016;

  /// <summary>想定外の実績値タイプの処理だった</summary>
  public const int CODE_FAILED_RECORD_VALUE_TYPE = 902001;
  /// <summary>実績値レコードのUPDATEに失敗</summary>
  public const int CODE_FAILED_RECORD_UPDATE = 902002;
  /// <summary>クエスト実績値レコードのUPDATEに失敗</summary>
  public const int CODE_FAILED_QUEST_RECORD_UPDATE = 902003;

}
