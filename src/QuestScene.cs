/*
 * Runs the quest selection scene. Initialize unpacks the list response that matches
 * Param.quest_type into per-category quest lists, party data and the shared QuestSceneParam. It
 * may then fetch ranking event data, may offer a rewarded video or review dialog, and registers
 * PreFade. OpenMenuCore and OpenDialogCore map MenuType IDs to QuestMenuManager calls, reading the
 * selection and focus values that menus write into Param first. The Request coroutines refresh
 * lists or send a sortie: list refreshes ask for quest data only once party data and equipment
 * counts are cached, and sortie requests need a selected stage and party.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

public class QuestScene : AppSceneBase
{
    /// <summary>
    /// Holds state shared by the scene's menus and dialogs: values copied from list responses, the
    /// player's current selections, and the item each detail dialog should show.
    /// </summary>
    public class QuestSceneParam : AppSceneBase.SceneControlParam
    {
        /// <summary>
        /// Defaults to the normal quest category; Initialize, GetQuestList and the open methods all
        /// switch on this value.
        /// </summary>
        public int quest_type = BattleCategory.NORMAL_QUEST;                          // 選択中のクエストリストタイプ

        public int current_event_type;                                              // 現在のイベントタイプ
        /// <summary>
        /// Both quantities are replaced by list responses that carry them, and their max is raised
        /// in place by the inventory extension dialog handlers.
        /// </summary>
        public QuantityData equip_quantity;                                         // 装備枠数
        public QuantityData unit_quantity;                                          // ユニット枠数
        public int bank_point;                                                      // 貯金ポイント
        public BannerData[] banner_list;                                            // 外部URL用バナー配列
        public ShortRankingUser short_ranking_user;                                 // クエスト短冊ランキング（自分の順位）
        public PersonDataGroup[] helper_list;                                       // 助っ人一覧
        public UserBankOpenBonus user_bank_open_bonus;                              // ユーザー育成カバレッジボーナス

        /// <summary>
        /// Must be set before StageInfo or RankingEventStageInfo is opened; it is also sent as
        /// quest_id when ranking event init data is fetched.
        /// </summary>
        public int select_quest_id;                                                 // 選択中のクエストID
        public StageData select_stage;                                              // 選択中のステージ
        public PersonDataGroup select_helper;                                       // 選択中の助っ人
        public PartyData select_party;                                              // 選択中のパーティ

        public StageData focus_stage;                                               // フォーカス中のステージ
        public MissionData focus_mission;                                           // フォーカス中のミッション
        public UnitData focus_unit;                                                 // フォーカス中のユニット

        public ResponseData_Ranking_EventInit   ranking_event;                      // 競争型イベント初期化情報
        public QuestData[] ranking_event_quest;                                     // 競争型イベントクエスト一覧
        public RankingEventUser[] ranking_event_user_data_list;                     // 競争型イベント時のランキング情報(複数)

        /// <summary>
        /// Scans the list in order and returns my_ranking of the first entry whose event_id
        /// matches; returns null when the list is null or nothing matches, so callers must handle
        /// null.
        /// </summary>
        public RankingUser GetRankingUserData(int _event_id)
        {
            if(ranking_event_user_data_list == null)
                return null;

            foreach(var data in ranking_event_user_data_list)
            {
                if(data.event_id == _event_id)
                    return data.my_ranking;
            }

            return null;
        }

    }

    /// <summary>
    /// The values are cast to and from int (CurrentMenuID, menuID), so changing a value changes
    /// which menu or dialog an ID opens.
    /// </summary>
    public enum MenuType : int
    {
        QuestSelect = 0,                // クエスト一覧メニュー
        StageInfo = 1,                  // ステージ情報
        StageMission = 2,               // ステージミッション一覧ダイアログ
        StageMissionDetail = 3,         // ステージミッション詳細ダイアログ
        RankingEventTop = 4,            // 競争イベントのトップ
        RankingEventQuestSelect = 5,    // 競争イベントのクエスト選択
        RankingEventStageInfo = 6,      // 競争イベントのステージ情報
        HelperSelect = 7,               // 助っ人選択
        HelperInfo = 8,                 // 助っ人ユニット情報
        PartySelect = 9,                // パーティ選択
        CharaInfo = 10,                 // ユニット情報
        StaminaShortage = 11,           // やる気不足アラートダイアログ
        PointRecovery = 12,             // ポイント回復ダイアログ
        PossessExtend = 13,             // 所持数拡張
        SortieConfirm = 14,             // 出撃時確認
        EventEffectItemDialog = 15,     // イベント効果詳細ダイアログ
    }

    /// <summary>
    /// Only the list for the category the scene started with or later refreshed is filled; the
    /// others stay null and their properties then return null.
    /// </summary>
    List<QuestData>     m_NormalQuest;                                          // 通常クエスト一覧
    List<QuestData>     m_ForceQuest;                                           // 強制クエスト一覧
    List<QuestData>     m_EventQuest;                                           // 期間限定クエスト一覧
    /// <summary>
    /// Shared by all quest categories and replaced by any list response that carries party data.
    /// </summary>
    PartyData[]         m_PartyData;                                            // パーティ情報

    #region メニューマネージャーへのデータ設定
    /// <summary>
    /// Passed to the point recovery dialog and run after either limit is raised in the inventory
    /// extension dialog; null is tolerated by the extension handlers.
    /// </summary>
    System.Action       m_ChangeBattleConfirmFunc;                              // チェンジバトル許可設定
    /// <summary>
    /// Handed to the sortie confirmation dialog as its callback.
    /// </summary>
    System.Action       m_SortieFunc;                                           // 出撃クエストの設定
    #endregion メニューマネージャーへのデータ設定

    #region パブリックプロパティ
    /// <summary>
    /// Reads the shared scene control parameter; the as-cast gives null if it holds another
    /// parameter type, which CreateSceneControlParam prevents by creating a QuestSceneParam.
    /// </summary>
    public static QuestSceneParam Param
    {
        get{ return CtrlParam as QuestScene.QuestSceneParam; }
        set{ CtrlParam = value; }
    }
    QuestMenuManager    MenuManager     { get{ return m_MenuManager as QuestMenuManager; } }
    /// <summary>
    /// Each read copies the list with ToArray, so callers get a snapshot whose changes do not reach
    /// the stored list, and every read allocates a new array.
    /// </summary>
    public QuestData[]  NormalQuest     { get{ return (m_NormalQuest == null) ? null : m_NormalQuest.ToArray(); } }
    public QuestData[]  ForceQuest      { get{ return (m_ForceQuest == null) ? null : m_ForceQuest.ToArray(); } }
    public QuestData[]  EventQuest      { get{ return (m_EventQuest == null) ? null : m_EventQuest.ToArray(); } }
    public PartyData[]  PartyData       { get{ return m_PartyData; } }

    public System.Action    ChangeBattleConfirmFunc  { get{ return m_ChangeBattleConfirmFunc; } set{ m_ChangeBattleConfirmFunc = value;} }
    public System.Action    SortieFunc               { get{ return m_SortieFunc;              } set{ m_SortieFunc = value;             } }
    #endregion パブリックプロパティ

    #region 初期化処理
    /// <summary>
    /// Precondition: Param.initResponseData must be the list response type matching
    /// Param.quest_type, since each case casts it and dereferences the result. Only one quest list
    /// is filled here.
    /// </summary>
    protected override IEnumerator Initialize()
    {
        // レスポンスデータ解析
        switch(Param.quest_type)
        {
            case BattleCategory.NORMAL_QUEST:
                {
                    var normal_data = Param.initResponseData as ResponseData_QuestNormalQuestList;
                    m_NormalQuest = new List<QuestData>();
                    if(normal_data.m_QuestData != null)
                        m_NormalQuest.AddRange(normal_data.m_QuestData);

                    m_PartyData              = normal_data.m_PartyData;
                    Param.equip_quantity     = normal_data.equip_quantity;
                    Param.unit_quantity      = normal_data.unit_quantity;
                    Param.bank_point         = normal_data.bank_point;
                    Param.current_event_type = normal_data.current_event_type;
                    Param.banner_list        = normal_data.banner_list;
                    Param.short_ranking_user = normal_data.short_ranking_current;
                    Param.user_bank_open_bonus= normal_data.user_bank_open_bonus;
                }
            break;
            case BattleCategory.FORCE_QUEST:
                {
                    var force_data = Param.initResponseData as ResponseData_QuestForceQuestList;
                    m_ForceQuest = new List<QuestData>();
                    if(force_data.m_QuestData != null)
                        m_ForceQuest.AddRange(force_data.m_QuestData);

                    m_PartyData              = force_data.m_PartyData;
                    Param.equip_quantity     = force_data.equip_quantity;
                    Param.unit_quantity      = force_data.unit_quantity;
                    Param.bank_point         = force_data.bank_point;
                    Param.current_event_type = force_data.current_event_type;
                    Param.banner_list        = force_data.banner_list;
                    Param.short_ranking_user = force_data.short_ranking_current;
                    Param.user_bank_open_bonus= force_data.user_bank_open_bonus;
                }
            break;
            // Standard and ranking event quests share the event list response; only this case also
            // copies per-event ranking user data.
            case BattleCategory.EVENT_QUEST:
            case BattleCategory.RANKING_EVENT_QUEST:
                {
                    var event_data = Param.initResponseData as ResponseData_QuestEventQuestList;
                    m_EventQuest = new List<QuestData>();
                    if(event_data.m_QuestData != null)
                        m_EventQuest.AddRange(event_data.m_QuestData);


                    m_PartyData              = event_data.m_PartyData;
                    Param.equip_quantity     = event_data.equip_quantity;
                    Param.unit_quantity      = event_data.unit_quantity;
                    Param.bank_point         = event_data.bank_point;
                    Param.current_event_type = event_data.current_event_type;
                    Param.banner_list        = event_data.banner_list;
                    Param.short_ranking_user = event_data.short_ranking_current;
                    Param.user_bank_open_bonus= event_data.user_bank_open_bonus;
                    Param.ranking_event_user_data_list  = event_data.ranking_event_user_data_list;
                }
            break;
        }

        // ランキングイベントの場合はこのタイミングでランキングのAPIを叩いておく
        if(CurrentMenuID == (int)QuestScene.MenuType.RankingEventTop)
        {
            // Ranking event init data is fetched only when the scene opens on the ranking event
            // top menu; on error Param.ranking_event stays unset, and OpenMenuCore then shows the
            // quest list instead.
            var param = new RequestData_Ranking_EventInit();
            param.quest_id = Param.select_quest_id;

            yield return AppHttpRequest.Send<ResponseData_Ranking_EventInit>(APINames.RANKING_EVENT_INIT, param,
                                                                             (ResponseData_Ranking_EventInit response) => {
                Param.ranking_event = response;
            },
            (int errCode, ResponseData_Ranking_EventInit response) => {
                return true;
            });
        }

        // ランキングイベントの場合はこのタイミングでランキングのAPIを叩いておく
        if(CurrentMenuID == (int)QuestScene.MenuType.RankingEventQuestSelect
            || CurrentMenuID == (int)QuestScene.MenuType.RankingEventStageInfo)
        {
            // The ranking quest list request reads Param.ranking_event.event_data, so that data
            // must already be present when the scene starts on these menus.
            yield return StartCoroutine(RequestQuestRankingEventQuestList());
        }

        // リワードの動画が開始出来るか確認する
        bool openReward = false;
        if(RuntimeData.IsCheckRewardedVideo)
        {
            // The flag is cleared before the readiness check, so the video prompt is considered at
            // most once each time the flag is set, even when no video is ready.
            RuntimeData.IsCheckRewardedVideo = false;
            if(AppLovin.IsIncentInterstitialReady())
            {
                var param = new RequestData_ApplovinCheckInterstitial();
                param.reward_type = RewardedVideoType.STAMINA_RECOVER;

                yield return AppHttpRequest.Send<ResponseData_ApplovinCheckInterstitial>(
                    APINames.APPLOVIN_CHECKINTERSTITIAL, param,
                    (ResponseData_ApplovinCheckInterstitial response) => {
                        if(response.is_show)
                        {
                            MenuManager.OpenRewardedVideoConfirmDialog(RewardedVideoType.STAMINA_RECOVER);
                            // Setting openReward keeps the review dialog below from opening in the
                            // same pass.
                            openReward = true;
                        }
                    },
                    (int errCode, ResponseData_ApplovinCheckInterstitial response) => {
                        return true;
                    });
            }
        }

        // レイティングのダイアログが開始出来るか確認する
        if(!openReward && RuntimeData.IsCheckReviewShow && RuntimeData.ReviewEnable)
        {
            // Loads user save data on demand before reading the version last recorded for the
            // review dialog.
            if(!SaveDataAccessor<SDUserData>.IsLoaded)
                SaveDataAccessor<SDUserData>.Load();
            int ver = ApplicationSetting.VersionValue;
            // The review dialog opens once per application version: after it opens, the current
            // version value is saved, so later visits with the same value skip it until the value
            // changes.
            if(ver != SaveDataAccessor<SDUserData>.Data.user.lastReviewOpenVersion )
            {
                MenuManager.OpenReviewDialog();
                // 本来はここに送信出来たことが確認できた段階でやる方が正確だが
                // レスポンスで何も返ってこない上にRequestClient側がリクエスト終了のタイミングをコールバックで通知してこないので
                // ローカル側で完結させる
                var dt = SaveDataAccessor<SDUserData>.Data;
                // The modified data is assigned back through the Data setter before Save, so the
                // recorded version is what gets persisted.
                dt.user.lastReviewOpenVersion = ver;
                SaveDataAccessor<SDUserData>.Data = dt;
                SaveDataAccessor.Save(typeof(SDUserData));
            }
        }

        // プレフェードの登録
        RuntimeData.IsCheckReviewShow = false;
        // Registers PreFade with the scene manager's pre-fade callbacks, passing 127 and true as
        // given; the review check flag is cleared first whether or not the dialog opened.
        SceneManager.PreFadeCallback.Add(PreFade, 127, true);

    }

    protected override MenuManager CreateMenuManager()
    {
        // Supplies the manager that the MenuManager property casts m_MenuManager to.
        return new QuestMenuManager();
    }

    /// <summary>
    /// Makes the shared control parameter a QuestSceneParam so the Param cast succeeds.
    /// </summary>
    protected override AppSceneBase.SceneControlParam CreateSceneControlParam() { return new QuestSceneParam(); }
    #endregion 初期化処理

    #region メニューオープン処理
    /// <summary>
    /// Opens full-screen menus for the IDs it handles and returns true; any other ID returns false
    /// without opening anything.
    /// </summary>
    protected override bool OpenMenuCore(int menuID)
    {
        switch((MenuType)menuID)
        {
            case MenuType.QuestSelect:              // クエスト一覧メニュー
                MenuManager.OpenQuestSelect(GetQuestList(Param.quest_type), Param.current_event_type, Param.banner_list);
                break;
            case MenuType.StageInfo:                // ステージ情報
                {
                    // When no quest in the current category's list matches select_quest_id, the
                    // quest list is shown instead of stage info.
                    var qst = GetQuestData(Param.quest_type, Param.select_quest_id);
                    if(qst != null)
                    {
                        MenuManager.OpenQuestStageInfo(qst, Param.short_ranking_user);
                    }
                    else
                    {
                        // クエストのデータがなかったのであふれ落ち
                        MenuManager.OpenQuestSelect(GetQuestList(Param.quest_type), Param.current_event_type, Param.banner_list);
                    }
                }
                break;
            case MenuType.RankingEventTop:          // 競争イベント（コラボ）のトップ
                // Null when the init request in Initialize failed or was not made.
                if(Param.ranking_event != null)
                {
                    MenuManager.OpenQuestRankingEventTop(Param.ranking_event);
                }
                else
                {
                    // ランキングのレスポンスに失敗していたのであふれ落ち
                    MenuManager.OpenQuestSelect(GetQuestList(Param.quest_type), Param.current_event_type, Param.banner_list);
                }
                break;
            case MenuType.RankingEventQuestSelect:       // 競争イベントのクエスト選択（復刻クエスト）
                {
                    MenuManager.OpenQuestRankingEventQuestSelect(Param.ranking_event, Param.ranking_event_quest, Param.banner_list);
                }
                break;
            case MenuType.RankingEventStageInfo:         // 競争イベント（コラボ）のクエスト選択からクエストに進んだ時の演出
                {
                    // Array.Find picks the ranking event quest whose master quest_id equals
                    // select_quest_id, or null when none matches.
                    MenuManager.OpenQuestStageInfo( System.Array.Find( Param.ranking_event_quest, x => { return x.Master.quest_id == Param.select_quest_id; } ) , Param.short_ranking_user );
                }
                break;

            case MenuType.HelperSelect:             // 助っ人選択
                MenuManager.OpenQuestHelperSelect(Param.helper_list);
                break;
            case MenuType.PartySelect:              // パーティ選択
                // Shows the party data from the last response that carried it.
                MenuManager.OpenQuestPartySelect(m_PartyData);
                break;
            default: return false;
        }
        return true;
    }

    /// <summary>
    /// Opens dialogs for the dialog-type IDs and returns true, false for any other ID; each dialog
    /// reads its focus or selection value from Param, which must be set beforehand.
    /// </summary>
    protected override bool OpenDialogCore(int menuID)
    {
        switch((MenuType)menuID)
        {
            case MenuType.StageMission:             // ステージミッション一覧ダイアログ
                MenuManager.OpenQuestStageMissionDialog(Param.focus_stage);
                break;
            case MenuType.StageMissionDetail:       // ステージミッション詳細ダイアログ
                MenuManager.OpenStageMissionDetailDialog(Param.focus_mission, true);
                break;
            case MenuType.HelperInfo:               // 助っ人ユニット情報
                // HelperInfo and CharaInfo open the same unit info dialog with the same title text
                // and differ only in the third argument: false for a helper, true for the player's
                // unit.
                MenuManager.OpenCharaInfoDialog(TextData.GetText(50100), Param.focus_unit, false, true);
                break;
            case MenuType.CharaInfo:                // ユニット情報
                MenuManager.OpenCharaInfoDialog(TextData.GetText(50100), Param.focus_unit, true, true);
                break;
            case MenuType.StaminaShortage:          // やる気不足アラートダイアログ
                MenuManager.OpenStaminaShortage();
                break;
            case MenuType.PointRecovery:            // ポイント回復ダイアログ
                // ChangeBattleConfirmFunc is passed as the callback here, as it is run by the
                // inventory extension handlers below.
                MenuManager.OpenPaymentSelectDialogWithShopRequest( 1, ChangeBattleConfirmFunc );
                break;
            case MenuType.PossessExtend:            // 所持数拡張
                {
                    // Fills the overflow dialog with current and maximum counts for equipment and
                    // units; equip_quantity and unit_quantity must be non-null at this point.
                    var data = new CmnInventoryOverflowCautionDialog.Data();
                    data.current_equip_possess = Param.equip_quantity.num;
                    data.max_equip_possess = Param.equip_quantity.max;
                    data.current_unit_possess = Param.unit_quantity.num;
                    data.max_unit_possess = Param.unit_quantity.max;
                    MenuManager.OpenInventoryOverflowCautionDialog(data,
                        max => {
                            Param.equip_quantity.max = max;
                            if(ChangeBattleConfirmFunc != null)
                                ChangeBattleConfirmFunc();
                        },
                        max => {
                            Param.unit_quantity.max = max;
                            if(ChangeBattleConfirmFunc != null)
                                ChangeBattleConfirmFunc();
                        });
                }
                break;
            case MenuType.SortieConfirm:            // 出撃時確認
                // The dialog gets the selected stage, the current bank points and SortieFunc as
                // its confirmation callback.
                MenuManager.OpenQuestSortieConfirmDialog(Param.select_stage, Param.bank_point, SortieFunc);
                break;
            case MenuType.EventEffectItemDialog:        // イベント効果詳細ダイアログ
                MenuManager.OpenEventEffectItemDialog(Param.ranking_event.effect_item_master_list);
                break;

            default: return false;
        }
        return true;
    }
    #endregion メニューオープン処理

    #region メニュー間のやり取りで使用される汎用API
    /// <summary>
    /// Maps a battle category to its quest array; event and ranking event quests share the event
    /// list. Unknown categories, or a category whose list was never loaded, return null.
    /// </summary>
    public QuestData[] GetQuestList(int _type)
    {
        switch(_type)
        {
            case BattleCategory.NORMAL_QUEST:         return NormalQuest;
            case BattleCategory.FORCE_QUEST:          return ForceQuest;
            case BattleCategory.EVENT_QUEST:
            case BattleCategory.RANKING_EVENT_QUEST:   return EventQuest;
        }
        return null;
    }

    /// <summary>
    /// Linear search by master quest_id over a fresh copy of the list; the first match wins, and
    /// null comes back when the list is missing or nothing matches.
    /// </summary>
    public QuestData GetQuestData(int _type, int _id)
    {
        var data = GetQuestList(_type);
        if(data == null)
            return null;

        foreach(var v in data)
        {
            if(v.Master.quest_id == _id)
                return v;
        }
        return null;
    }
    #endregion メニュー間のやり取りで使用される汎用API

    #region APIリクエスト
    public IEnumerator RequestQuestNormalQuestList()
    {
        var req = new RequestData_QuestNormalQuestList();
        // Quest-data-only mode is used once party data and equipment counts are cached; for
        // example, after Initialize filled both, this sends true and the cached bank point and
        // event type are kept.
        req.is_quest_data_only = (m_PartyData != null && Param.equip_quantity != null);

        yield return AppHttpRequest.Send<ResponseData_QuestNormalQuestList>(APINames.QUEST_NORMALQUESTLIST, req,
                                                                            (ResponseData_QuestNormalQuestList response) => {
            // The quest list is always rebuilt, even for a response without quests, leaving an
            // empty list rather than stale entries; other fields are replaced only when the
            // response carries them.
            m_NormalQuest = new List<QuestData>();
            if(response.m_QuestData != null)
                m_NormalQuest.AddRange(response.m_QuestData);

            if(response.m_PartyData != null)
                m_PartyData = response.m_PartyData;

            if(response.equip_quantity != null)
                Param.equip_quantity = response.equip_quantity;

            if(response.unit_quantity != null)
                Param.unit_quantity = response.unit_quantity;

            if(response.short_ranking_current != null)
                Param.short_ranking_user = response.short_ranking_current;

            // Bank point and event type from the response are applied only in a full request, not
            // in quest-data-only mode.
            if(!req.is_quest_data_only)
            {
                Param.bank_point         = response.bank_point;
                Param.current_event_type = response.current_event_type;
            }
        });
    }

    /// <summary>
    /// Uses the same caching rule and update order as RequestQuestNormalQuestList, applied to the
    /// force quest list.
    /// </summary>
    public IEnumerator RequestQuestForceQuestList()
    {
        var req = new RequestData_QuestForceQuestList();
        req.is_quest_data_only = (m_PartyData != null && Param.equip_quantity != null);

        yield return AppHttpRequest.Send<ResponseData_QuestForceQuestList>(APINames.QUEST_FORCEQUESTLIST, req,
                                                                           (ResponseData_QuestForceQuestList response) => {
            m_ForceQuest = new List<QuestData>();
            if(response.m_QuestData != null)
                m_ForceQuest.AddRange(response.m_QuestData);

            if(response.m_PartyData != null)
                m_PartyData = response.m_PartyData;

            if(response.equip_quantity != null)
                Param.equip_quantity = response.equip_quantity;

            if(response.unit_quantity != null)
                Param.unit_quantity = response.unit_quantity;

            if(response.short_ranking_current != null)
                Param.short_ranking_user = response.short_ranking_current;

            if(!req.is_quest_data_only)
            {
                Param.bank_point         = response.bank_point;
                Param.current_event_type = response.current_event_type;
            }
        });
    }

    /// <summary>
    /// Uses the same caching rule as the normal list request, applied to the event list, and also
    /// refreshes per-event ranking user data.
    /// </summary>
    public IEnumerator RequestQuestEventQuestList()
    {
        var req = new RequestData_QuestEventQuestList();
        req.is_quest_data_only = (m_PartyData != null && Param.equip_quantity != null);

        yield return AppHttpRequest.Send<ResponseData_QuestEventQuestList>(APINames.QUEST_EVENTQUESTLIST, req, (ResponseData_QuestEventQuestList response) => {
            m_EventQuest = new List<QuestData>();
            if(response.m_QuestData != null)
                m_EventQuest.AddRange(response.m_QuestData);

            if(response.m_PartyData != null)
                m_PartyData = response.m_PartyData;

            if(response.equip_quantity != null)
                Param.equip_quantity = response.equip_quantity;

            if(response.unit_quantity != null)
                Param.unit_quantity = response.unit_quantity;

            if(response.short_ranking_current != null)
                Param.short_ranking_user = response.short_ranking_current;

            if(response.ranking_event_user_data_list != null)
                Param.ranking_event_user_data_list = response.ranking_event_user_data_list;

            if(!req.is_quest_data_only)
            {
                Param.bank_point = response.bank_point;
            }

            // Unlike the normal and force lists, the event type is applied even in quest-data-only
            // mode; only bank_point stays cached.
            Param.current_event_type = response.current_event_type;
        });
    }

    /// <summary>
    /// 競争型イベントクエスト一覧
    /// </summary>
    /// <returns>The quest ranking event quest list.</returns>
    public IEnumerator RequestQuestRankingEventQuestList()
    {
        // Precondition: Param.ranking_event and its event_data must be non-null, since the event
        // ID is read from them.
        var req = new RequestData_QuestSpecificEventQuestList();
        req.event_id = Param.ranking_event.event_data.event_id;
        req.event_type = 3;
        req.is_quest_data_only = (m_PartyData != null && Param.equip_quantity != null);

        yield return AppHttpRequest.Send<ResponseData_QuestSpecificEventQuestList>(APINames.QUEST_SPECIFICEVENTQUESTLIST, req, (ResponseData_QuestSpecificEventQuestList response) => {
            // Unlike the other list requests, the stored ranking quest array is kept rather than
            // cleared when the response has no quests.
            if(response.m_QuestData != null)
                Param.ranking_event_quest = response.m_QuestData;

            if(response.m_PartyData != null)
                m_PartyData = response.m_PartyData;

            if(response.equip_quantity != null)
                Param.equip_quantity = response.equip_quantity;

            if(response.unit_quantity != null)
                Param.unit_quantity = response.unit_quantity;

            if(response.short_ranking_current != null)
                Param.short_ranking_user = response.short_ranking_current;

            if(!req.is_quest_data_only)
            {
                Param.bank_point = response.bank_point;
            }

            Param.current_event_type = response.current_event_type;
        });
    }

    /// <summary>
    /// 助っ人一覧
    /// </summary>
    /// <returns></returns>
    public IEnumerator RequestQuestHelperList()
    {
        var req = new RequestData_QuestHelperList();
        yield return AppHttpRequest.Send<ResponseData_QuestHelperList>(APINames.QUEST_HELPERLIST, req, (ResponseData_QuestHelperList response) => {
            // The helper list is replaced wholesale, with null when the response carries none.
            Param.helper_list = response.m_HelperData;
        });
    }

    /// <summary>
    /// ノーマルクエスト出撃
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    public IEnumerator RequestQuestNormalDecision(System.Action<bool> callback)
    {
        // Preconditions: select_stage and select_party must be set, while a missing helper is sent
        // as user ID 0. The callback may be null and gets true on success, false on error.
        var req = new RequestData_QuestNormalDecision();
        req.stage_id = Param.select_stage.Master.stage_id;
        req.party_id = Param.select_party.Formation.party_id;
        req.helper_user_id = (Param.select_helper != null) ? Param.select_helper.user_id : 0;

        DWDebug.Log("RequestQuestNormalDecision : \"stage_id\":{0},\"party_id\":{1},\"helper_user_id\":{2}", req.stage_id, req.party_id, req.helper_user_id);

        yield return AppHttpRequest.Send<ResponseData_QuestNormalDecision>(APINames.QUEST_NORMALDECISION, req, (ResponseData_QuestNormalDecision response) => {

            if(callback != null)
                callback(true);

        }, (int errorCode, ResponseData_QuestNormalDecision response) => {

            if(callback != null)
                callback(false);

            // The error handler returns false here, whereas the handlers in Initialize return
            // true; the value goes back to AppHttpRequest.Send.
            return false;
        });
    }

    /// <summary>
    /// 強制クエスト出撃
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    public IEnumerator RequestQuestForceDecision(System.Action<bool> callback)
    {
        // Same request fields and callback contract as RequestQuestNormalDecision, sent to the
        // force quest sortie API.
        var req = new RequestData_QuestForceDecision();
        req.stage_id = Param.select_stage.Master.stage_id;
        req.party_id = Param.select_party.Formation.party_id;
        req.helper_user_id = (Param.select_helper != null) ? Param.select_helper.user_id : 0;

        DWDebug.Log("RequestQuestForceDecision : \"stage_id\":{0},\"party_id\":{1},\"helper_user_id\":{2}", req.stage_id, req.party_id, req.helper_user_id);

        yield return AppHttpRequest.Send<ResponseData_QuestForceDecision>(APINames.QUEST_FORCEDECISION, req, (ResponseData_QuestForceDecision response) => {

            if(callback != null)
                callback(true);

        }, (int errorCode, ResponseData_QuestForceDecision response) => {

            if(callback != null)
                callback(false);

            return false;
        });
    }


    /// <summary>
    /// ストーリー型期間限定クエスト出撃
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    public IEnumerator RequestQuestEventDecision(System.Action<bool> callback)
    {
        // Same request fields and callback contract as RequestQuestNormalDecision, sent to the
        // event quest sortie API.
        var req = new RequestData_QuestEventDecision();
        req.stage_id = Param.select_stage.Master.stage_id;
        req.party_id = Param.select_party.Formation.party_id;
        req.helper_user_id = (Param.select_helper != null) ? Param.select_helper.user_id : 0;

        DWDebug.Log("RequestQuestEventDecision : \"stage_id\":{0},\"party_id\":{1},\"helper_user_id\":{2}", req.stage_id, req.party_id, req.helper_user_id);

        yield return AppHttpRequest.Send<ResponseData_QuestEventDecision>(APINames.QUEST_EVENTDECISION, req, (ResponseData_QuestEventDecision response) => {

            if(callback != null)
                callback(true);

        }, (int errorCode, ResponseData_QuestEventDecision response) => {

            if(callback != null)
                callback(false);

            return false;
        });
    }

    /// <summary>
    /// 競争型イベント出撃
    /// </summary>
    /// <param name="callback"></param>
    /// <returns></returns>
    public IEnumerator RequestQuestRankingEventDecision(System.Action<bool> callback)
    {
        // Same request fields and callback contract as RequestQuestNormalDecision, sent to the
        // ranking event sortie API.
        var req = new RequestData_QuestRankingEventDecision();
        req.stage_id = Param.select_stage.Master.stage_id;
        req.party_id = Param.select_party.Formation.party_id;
        req.helper_user_id = (Param.select_helper != null) ? Param.select_helper.user_id : 0;

        DWDebug.Log("RequestQuestRankingEventDecision : \"stage_id\":{0},\"party_id\":{1},\"helper_user_id\":{2}", req.stage_id, req.party_id, req.helper_user_id);

        yield return AppHttpRequest.Send<ResponseData_QuestRankingEventDecision>(APINames.QUEST_RANKINGEVENTDECISION, req, (ResponseData_QuestRankingEventDecision response) => {

            if(callback != null)
                callback(true);

        }, (int errorCode, ResponseData_QuestRankingEventDecision response) => {

            if(callback != null)
                callback(false);

            return false;
        });
    }
    #endregion APIリクエスト

    /// <summary>
    /// バトル開始前に呼ばれる
    /// </summary>
    /// <param name="_args"></param>
    /// <returns></returns>
    IEnumerator PreFade(SceneEventArgs _args)
    {
        DWDebug.Log("QuestScene.PreFade");
        // Registered in Initialize; it turns off ParamData.EnhanceEnabled and then waits one frame
        // before the fade continues.
        ParamData.EnhanceEnabled = false;
        yield return null;
    }
}
