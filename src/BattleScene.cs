/*
 * Drives one battle from loading to leaving: a frame-by-frame state machine in Update advances
 * m_Mode, while coroutines for server requests, asset loading and story playback move m_Mode
 * forward when they finish. Initialize either requests a fresh battle from the server or rebuilds
 * a suspended one from the local save, seeds BattleRandom, and hands the data to m_BattleManager.
 * During play the scene saves snapshots (battle data, comeback state and random-draw counts) so
 * that BattleLoad can later re-seed and replay the draws. It also creates and pools the scene's
 * popups and effect objects from its prefab fields, opens the continue, retire and pause dialogs,
 * and sends the result or retire request before changing scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelveRix;
using VelveRix.Sound;
using System;

/// <summary>
/// バトルシーン
/// </summary>
public class BattleScene : AppSceneBase
{
    // アセットブロック

    [DisplayName("バトルマネージャ")]
    public BattleManager m_BattleManager;

    /// <summary>
    /// Prefabs are instantiated lazily on first use; most are then cached in the matching
    /// m_Controller field, so each is built at most once per scene, while a few (HP gauge, drop
    /// items, ranking points, special count) are created anew on every call.
    /// </summary>
    [BeginGroup("読み込み資産プレハブ")]
    [SerializeField]
    [DisplayName("ゲームスタート")]
    private GameObject m_PrefabGameStart;
    [SerializeField]
    [DisplayName("タップスタート")]
    private GameObject m_PrefabTapStart;
    [SerializeField]
    [DisplayName("ヒットダメージ")]
    private GameObject m_PrefabHitDamage;
    [DisplayName("勝ちプレハブ")]
    [SerializeField]
    private GameObject m_PrefabWin;
    [SerializeField]
    [DisplayName("負けプレハブ")]
    private GameObject m_PrefabLose;
    [SerializeField]
    [DisplayName("花火プレハブ")]
    private GameObject m_PrefabWinFireworks;
    [SerializeField]
    [DisplayName("攻撃ポップアップ")]
    private GameObject m_PrefabAttackPopup;
    [SerializeField]
    [DisplayName("Hitポップアップ")]
    private GameObject m_PrefabHitPopup;
    [SerializeField]
    [DisplayName("プレイヤーダメージポップアップ")]
    private GameObject m_PrefabPlayerDamagePopup;
    [SerializeField]
    [DisplayName("プレイヤー必中ダメージポップアップ")]
    private GameObject m_PrefabPlayerSpecialDamagePopup;
    [DisplayName("エネミーダメージポップアップ")]
    [SerializeField]
    private GameObject m_PrefabEnemyDamagePopup;
    [SerializeField]
    [DisplayName("エネミー回復ポップアップ")]
    private GameObject m_PrefabEnemyHealPopup;
    [DisplayName("エナジー数ポップアップ")]
    [SerializeField]
    private GameObject m_PrefabEnergyNumPopup;
    [SerializeField]
    [DisplayName("タイム加算ポップアップ")]
    private GameObject m_PrefabTimeAddPopup;
    [SerializeField]
    [DisplayName("スキルポップアップ")]
    private GameObject m_PrefabSkillPopup;
    [DisplayName("ポーズスキルポップアップ")]
    [SerializeField]
    private GameObject m_PrefabPauseSkillPopup;
    [DisplayName("スキル演出ポップアップ")]
    [SerializeField]
    private GameObject m_PrefabSkillScenePopup;
    [DisplayName("コンボ数ポップアップ")]
    [SerializeField]
    private GameObject m_PrefabComboValuePopup;
    [DisplayName("リーダースキル発動エフェクト")]
    [SerializeField]
    private GameObject m_PrefabLeaderSkillEffect;
    [SerializeField]
    [DisplayName("時間停止エフェクト")]
    private GameObject m_PrefabStopTimerEffect;
    [SerializeField]
    [DisplayName("敵登場用プレハブ")]
    private GameObject m_PrefabEnemyAppear;
    [DisplayName("敵HPゲージ用プレハブ")]
    [SerializeField]
    private GameObject m_PrefabEnemyHpGauge;
    [SerializeField]
    [DisplayName("敵ドロップアイテム")]
    private GameObject[] m_PrefabEnemyDropItems;
    [SerializeField]
    [DisplayName("敵必中攻撃カウントダウン")]
    private GameObject m_PrefabEnemySpecialAttackCount;
    [DisplayName("敵必中攻撃BG")]
    [SerializeField]
    private GameObject m_PrefabEnemySpecialAttackBG;
    [SerializeField]
    [DisplayName("イベントランキングポイント")]
    private GameObject m_PrefabEventRankingPoint;
    [SerializeField]
    [DisplayName("30分ランキングポイント")]
    private GameObject m_Prefab30RankingPoint;
    [SerializeField]
    [DisplayName("ポーズ解除時カウント")]
    private GameObject m_PrefabPauseReturnCount;
    [SerializeField]
    [DisplayName("スピードアップ効果")]
    private GameObject m_PrefabFieldSpeedUp;
    [SerializeField]
    [DisplayName("バリア効果")]
    private GameObject m_PrefabBarrior;
    [SerializeField]
    [DisplayName("指定した障害物を無視して線を引ける効果")]
    private GameObject m_PrefabDebrisPass;
    [DisplayName("指矢印")]
    [SerializeField]
    private GameObject m_PrefabPointArrow;
    [DisplayName("チュートリアル")]
    [SerializeField]
    private GameObject m_PrefabTutorial;
    [SerializeField]
    [DisplayName("チュートリアルライン")]
    private GameObject m_PrefabLineTutorial;
    [DisplayName("チュートリアルオブジェ１")]
    [SerializeField]
    private GameObject m_PrefabTutorial1;
    [SerializeField]
    [DisplayName("チュートリアルエナジーアニメ")]
    private AnimationClip m_AnimClipEnergyTutorial;
    [DisplayName("タイムオーバー")]
    [SerializeField]
    private GameObject m_PrefabTimeOver;
    [SerializeField]
    [DisplayName("ゲームオーバー"), EndGroup]
    private GameObject m_PrefabGameOver;
    /// <summary>
    /// Vertical step, in local units, between stacked player damage popups: slot index 2 with the
    /// default 20 sits 40 above the requested position.
    /// </summary>
    [DisplayName("プレイヤーダメージ表示重なり位置ずらし値")]
    [SerializeField]
    private float m_PlayerDamageAddPosY = 20f;
    /// <summary>
    /// Vertical step between stacked enemy damage and heal popups; used the same way as the player
    /// step above.
    /// </summary>
    [DisplayName("エネミーダメージ表示重なり位置ずらし値")]
    [SerializeField]
    private float m_EnemyDamageAddPosY = 20f;

    /// <summary>
    /// Size of each per-kind pool of damage, hit, heal and attack popups; once every slot is busy,
    /// slot 0 is reused.
    /// </summary>
    private const int VALUE_POPUP_MAX = 6;
    /// <summary>
    /// Size of the energy-number popup ring; the 51st popup reuses slot 0.
    /// </summary>
    private const int VALUE_POPUP_MAX_ENERGY = 50;

    /// <summary>
    /// Scene parameter passed in by whoever opens the battle scene, read through the static Param
    /// property.
    /// </summary>
    public class BattleSceneParam : SceneControlParam
    {
        /// <summary>
        /// True when the battle is rebuilt from the local save rather than started by a server init
        /// request; it changes how Initialize builds data and which scene ChangeScene returns to.
        /// </summary>
        public bool is_resume_battle;
    }

    /// <summary>
    /// Update and Initialize compare modes with "&lt;", so the declaration order is part of the
    /// logic: eWait and eDone sort after eBattleSceneInit, which lets Initialize's wait loop end
    /// even after BattleSceneInit has moved on to eWait.
    /// </summary>
    public enum EMode
    {
        eInit,
        eBattleInit,
        eBattleSceneInit,
        eBattleScene,
        eBattleStart,
        eBattle,
        eResultScene,
        eNext,
        eContinue,
        eRetire,
        eWait,
        eDone,
    }

    /// <summary>
    /// Casts the base class's shared CtrlParam; a parameter object of any other type makes the
    /// getter throw InvalidCastException.
    /// </summary>
    public static BattleSceneParam Param
    {
        set { CtrlParam = value; }
        get { return (BattleSceneParam)CtrlParam; }
    }
    /// <summary>
    /// The base class's menu manager, cast to the battle-specific type built by CreateMenuManager.
    /// </summary>
    private BattleMenuManager MenuManager { get { return (BattleMenuManager)m_MenuManager; } }
    /// <summary>
    /// Current state of the Update state machine; it starts at eInit and is moved by Initialize, by
    /// Update's handlers, by request coroutines and by dialog callbacks.
    /// </summary>
    private EMode m_Mode;
    public EMode Mode { get { return m_Mode; } }

    /// <summary>
    /// Battle definition, filled by RequestBattleInit's response on a fresh start or by BattleLoad
    /// on resume; every save, result and scene change reads it.
    /// </summary>
    private BattleData m_BattleData;
    /// <summary>
    /// Set only at the end of RequestBattleResult; until then the eResultScene state waits and does
    /// not leave the scene.
    /// </summary>
    private bool m_ResultSendEnable;
    /// <summary>
    /// Seed for BattleRandom; written to the save by BattleSaveServer so that a resumed battle
    /// replays the same sequence.
    /// </summary>
    private uint m_RandomSeed;
    private GameObject m_ControllerGameOver;
    private GameObject m_ControllerWin;
    private GameObject m_ControllerLose;
    [System.NonSerialized]
    public BattleScreenHpController m_ControllerScreenHp;
    [System.NonSerialized]
    public BattleScreenTimeOverController m_ControllerTimeOver;
    private BattleRoundDisplay m_ControllerRound;
    /// <summary>
    /// Attack popups are reused round-robin through m_AttackPlayerCount, whereas the other pools
    /// below pick their slot by how many popups are still animating.
    /// </summary>
    private BattleValuePopup[] m_ControllerAttackPlayers = new BattleValuePopup[VALUE_POPUP_MAX];
    private BattleValuePopup[] m_ControllerHitPlayers = new BattleValuePopup[VALUE_POPUP_MAX];
    private BattleValuePopup[] m_ControllerDamagePlayers = new BattleValuePopup[VALUE_POPUP_MAX];
    private BattleValuePopup[] m_ControllerSpecialDamagePlayers = new BattleValuePopup[VALUE_POPUP_MAX];
    private BattleValuePopup[] m_ControllerDamageEnamys = new BattleValuePopup[VALUE_POPUP_MAX];

    private BattleValuePopup[] m_ControllerHealEnamys = new BattleValuePopup[VALUE_POPUP_MAX];

    /// <summary>
    /// Ring of energy-number popups, indexed by m_EnergyNumberCount.
    /// </summary>
    private BattleValuePopup[] m_ControllerEnergyNumbers = new BattleValuePopup[VALUE_POPUP_MAX_ENERGY];
    private BattleValuePopup m_ControllerTimePlus;
    private BattleStartTapController m_ControllerStartTap;
    private CmnSkillInfoDisplay m_ControllerSkillWindow;
    private CmnSkillInfoDisplay m_ControllerPauseSkillWindow;
    private BattleSkillSceneController m_ControllerSkillSceneWindow;
    private BattleComboValuePopup m_ControllerComboValue;
    private BattlePauseReturnCountController m_ControllerPauseReturnCount;
    private GameObject m_ControllerEnemyAppear;
    private Animation m_ControllerEnemySpecialBG;
    private BattleStopTimerController m_ControllerStopEffect;
    private BattleBarriorColorController m_ControllerBarrior;
    private GameObject m_ControllerDebrisPass;
    private AudioClip[] m_EnemyBGMAudioList;

    private bool m_PauseWindowEnable;
    private BattleValuePopup m_ControllerSpeedUpTimer;
    private BattleArrowController m_ControllerPointArrow;
    private GameObject m_ControllerTutorialObj1;

    private bool m_TutorialEnable;

    /// <summary>
    /// Line segments created by OpenLineTutorial; CloseLineTutorial destroys them and empties the
    /// list.
    /// </summary>
    private List<BattleLine> m_TutorialLineList = new List<BattleLine>();

    /// <summary>
    /// Next slot of the attack-popup ring, kept in 0 to VALUE_POPUP_MAX-1.
    /// </summary>
    private int m_AttackPlayerCount;

    /// <summary>
    /// Next slot of the energy-popup ring, kept in 0 to VALUE_POPUP_MAX_ENERGY-1.
    /// </summary>
    private int m_EnergyNumberCount;
    /// <summary>
    /// Number of BGM loads still pending; LoadBGM raises it and its callback lowers it, and
    /// Initialize will not finish until it is back at 0.
    /// </summary>
    private int m_ReadCount;

    /// <summary>
    /// Set at the start of Initialize so OnApplicationPause does nothing before the scene has begun
    /// setting up.
    /// </summary>
    private bool m_IsStarted = false;

    /// <summary>
    /// Stays true unless the saved user settings say otherwise.
    /// </summary>
    private bool m_UseCutInEnable = true;
    public bool tutorialEnable { get { return m_TutorialEnable; } }
    public bool useCutInEnable { get { return m_UseCutInEnable; } }

    private bool m_ScrollButtonEnable;
    /// <summary>
    /// Copied from the save by BattleLoad; when true, BattleStart offers the continue purchase
    /// instead of starting normally.
    /// </summary>
    private bool m_ContinueEnable;

    public bool scrollButtonEnable { get { return m_ScrollButtonEnable; } }
    /// <summary>
    /// User option; when on, CheckPlayStory and CheckClearStory suppress story scenes already seen.
    /// </summary>
    private bool m_PlayStoryOnceEnable;
    public bool playStoryOnceEnable { get { return m_PlayStoryOnceEnable; } }
    /// <summary>
    /// Handle to the looping fireworks sound, delivered asynchronously by SEPlayer's callback;
    /// BattleEnd stops it.
    /// </summary>
    private SoundObject m_SeWinFireworks;

    /// <summary>
    /// Built by RequestBattleResult and handed to the Result scene by ChangeScene.
    /// </summary>
    private ResultScene.ResultSceneParam m_ResultParam;
    /// <summary>
    /// Static, so the loaded save object outlives this scene instance; every save method reuses the
    /// cached object once it is set.
    /// </summary>
    private static SDBattleData m_SDBattleData;
    /// <summary>
    /// Coroutine run by the scene base. It loads settings, obtains battle data (from the server or
    /// the local save), seeds random numbers, sets up the tutorial and enemy BGM, and lets
    /// m_BattleManager build the battle. It then waits for all BGM loads and for Update to move
    /// past eBattleSceneInit before starting the first BGM.
    /// </summary>
    protected override IEnumerator Initialize()
    {
        // Set first so OnApplicationPause reacts only from here on.
        m_IsStarted = true;

        //UserData取得
        if (!SaveDataAccessor<SDUserData>.IsLoaded)
            SaveDataAccessor<SDUserData>.Load();
        
        var user_data = SaveDataAccessor<SDUserData>.Data;
        // Without user data the three options keep their field defaults.
        if (user_data != null)
        {
            m_UseCutInEnable = user_data.user.useCutIn;
            m_ScrollButtonEnable = user_data.user.scrollButtonEnable;
            m_PlayStoryOnceEnable = user_data.user.playStoryOnce;
        }

        // 乱数のシード値設定
        m_RandomSeed = (uint)System.DateTime.Now.Ticks + (uint)Time.fixedTime;
        // The casts keep the low 32 bits of the tick count and the whole seconds of fixedTime, and
        // the sum wraps in C#'s default unchecked context. The modulo leaves every value below
        // uint.MaxValue unchanged and turns uint.MaxValue into 0.
        m_RandomSeed = m_RandomSeed % uint.MaxValue;

        SDBattleData.BattleComeback comeBackData = null;
        // A resumed battle replaces the fresh seed with the saved one, so the random sequence
        // matches the suspended session.
        if (Param.is_resume_battle)
        {
            DWDebug.Log("復帰させる = " + Param.is_resume_battle);
            // BattleLoad returns false when there is no save or its version does not match; the
            // battle then leaves for Home instead of running on empty data.
            if (!BattleLoad())
            {
                ChangeScene("Home");
                yield break;
            }
            m_RandomSeed = m_SDBattleData.m_RandomSeed;
            comeBackData = m_SDBattleData.m_ComebackData;
        }
        else
        {
            // APIバトル初期化
            yield return StartCoroutine(RequestBattleInit());
        }
        // Seeding must happen before BattleInit, since the battle manager may draw random numbers
        // while building the field. A resumed battle is seeded in BattleLoad, before its draws
        // are replayed.
        if (!Param.is_resume_battle)
        {
            BattleRandom.Seed(m_RandomSeed);
        }

        // チュートリアル初期化
        TutorialManager.Initialize(RuntimeData.UserID);

        // チュートリアルチェック
        var tutorial_progress = TutorialManager.GetNextProgress();
        // Only this one progress value turns the tutorial on; any other value, including one past
        // it, plays a normal battle.
        if (tutorial_progress == 4)
            m_TutorialEnable = true;
        else
            m_TutorialEnable = false;

        // チュートリアル用オブジェクト
        if (m_PrefabTutorial != null)
        {
            // The tutorial object stays in the scene but is shown only when the tutorial is on;
            // its trigger, if present, gets the battle manager either way.
            m_PrefabTutorial.SafeActive(m_TutorialEnable);

            var trigger = m_PrefabTutorial.GetComponentInChildren<BattleTutorialTrigger>();
            if (trigger != null)
            {
                trigger.SetData(m_BattleManager);
            }
        }

        // One slot per enemy, filled by LoadBGM at order_no - 1; an enemy with no BGM resource
        // leaves its slot null, and ChangeBGM then falls back to the default track.
        m_EnemyBGMAudioList = new AudioClip[m_BattleData.enemyDataList.Length];
        foreach (var enemyData in m_BattleData.enemyDataList)
        {
            if (!string.IsNullOrEmpty(enemyData.bgm_resource))
            {
                LoadBGM(enemyData);
            }
        }

        // バトルの初期値指定（クエスト管理）
        yield return StartCoroutine(m_BattleManager.BattleInit(m_BattleData, comeBackData));

        //絶対に全データを読み込みを終了させてからフェードイン開始
        bool readEnable = true;
        // Polls once per frame until every LoadBGM callback has run; a failed load still lowers
        // the counter, so the loop cannot wait forever on a missing clip.
        do
        {
            if (m_ReadCount > 0)
                yield return null;
            else readEnable = false;
        } while (readEnable);

        // One extra frame before the round window is hidden and the state machine is started.
        yield return null;

        // Hides a round window that BattleInit may have created, before the intro flow begins.
        ViewOffRoundWindow();
        m_Mode = EMode.eBattleInit;

        // Update moves the mode from eBattleInit to eBattleSceneInit on the next frame, which ends
        // this loop; this makes the BGM start only after the scene flow has begun.
        while (m_Mode < EMode.eBattleSceneInit)
        {
            yield return null;
        }

        DWDebug.Log("StartOK");
        // Slot 0 is the first enemy (order_no 1).
        ChangeBGM(0);
        RuntimeData.IsCheckRewardedVideo = true;
    }

    /// <summary>
    /// Loads one enemy's BGM asynchronously. Example: enemies with order_no 1, 2 and 3 fill slots
    /// 0, 1 and 2. A null result leaves the slot empty, but the pending count is lowered in every
    /// case.
    /// </summary>
    private void LoadBGM(BattleEnemyData enemyData)
    {
        // Raised before the load starts, so Initialize's wait loop already counts this request
        // even if the callback runs later.
        m_ReadCount++;
        const string pathPrefix = "Sounds/BGM/";
        DWResources.Load(pathPrefix + enemyData.bgm_resource, (path, obj) =>
        {
            if (obj != null)
            {
                m_EnemyBGMAudioList[enemyData.order_no - 1] = obj as AudioClip;
            }
            m_ReadCount--;
        }, true);
    }

    protected override MenuManager CreateMenuManager()
    {
        return new BattleMenuManager();
    }

    protected override SceneControlParam CreateSceneControlParam()
    {
        return new BattleSceneParam();
    }

    protected override bool OpenMenuCore(int menuID)
    {
        DWDebug.Log("OpenMenuCore");

        return false;
    }

    /// <summary>
    /// Runs after the continue purchase at the game-over prompt: the battle is restarted with the
    /// same battle data, leftover player and enemy popups are removed, and player bullets are
    /// stopped.
    /// </summary>
    void Restart()
    {
        m_BattleManager.BattleRestart(m_BattleData);
        m_Mode = EMode.eBattle;

        PlayLeaderVoice(86);

        ClearPlayerPopup();
        m_BattleManager.m_BulletManager.Stop(BattleType.EUnitType.ePlayer);
        // Clears the continue flag and writes a full snapshot, so a resume from here starts
        // normally instead of offering another continue.
        BattleSaveContinue(false, true);
    }

    /// <summary>
    /// One-frame step of the state machine; BattleSceneInit runs on the next Update.
    /// </summary>
    void BattleInit()
    {
        m_Mode = EMode.eBattleSceneInit;
    }

    /// <summary>
    /// Starts the intro coroutine and parks the machine in eWait so this step is not repeated on
    /// later frames; the coroutine sets the next mode itself.
    /// </summary>
    void BattleSceneInit()
    {
        StartCoroutine(yieldBattleSceneInit());
        m_Mode = EMode.eWait;
    }

    /// <summary>
    /// Readies the battle, waits one second, then plays the first enemy's entrance story if it has
    /// one and CheckPlayStory allows it. The story runs in its own coroutine, so eBattleScene is
    /// set at once and BattleBattleScene waits for it to finish.
    /// </summary>
    IEnumerator yieldBattleSceneInit()
    {
        m_BattleManager.BattleReady();

        yield return new WaitForSeconds(1.0f);
        var enemy = m_BattleManager.m_EnemyManager.GetEnemy(0);
        if (enemy != null
            && enemy.data.data.appear_scene == EnemyMaster.AppearScene.STORY)
        {
            if (CheckPlayStory())
            {
                AdvManager mng = DWBehaviour<AdvManager>.Instance;
                StartCoroutine(mng.Play(enemy.data.data.appear_scene_name));
            }
        }
        m_Mode = EMode.eBattleScene;
    }

    /// <summary>
    /// False only when the play-once option is on and the stage has been played more than once: a
    /// play_count of 1 still shows the story, 2 skips it. Without stage data it is always true.
    /// </summary>
    public bool CheckPlayStory()
    {
        if (playStoryOnceEnable && m_BattleData.play_stage != null && m_BattleData.play_stage.play_count > 1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// False only when the play-once option is on and the stage has been cleared at least once;
    /// otherwise true.
    /// </summary>
    public bool CheckClearStory()
    {
        if (playStoryOnceEnable && m_BattleData.play_stage != null && m_BattleData.play_stage.clear_count > 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Checked every frame in eBattleScene: once no story manager exists or it has stopped playing,
    /// the server ready request is sent and the machine waits in eWait until RequestBattleReady
    /// sets eBattleStart.
    /// </summary>
    void BattleBattleScene()
    {
        var mng = DWBehaviour<AdvManager>.Instance;

        if (mng == null)
        {
            StartCoroutine(RequestBattleReady());
            m_Mode = EMode.eWait;
            return;
        }
        if (!mng.isPlaying)
        {
            StartCoroutine(RequestBattleReady());
            m_Mode = EMode.eWait;
        }
    }

    /// <summary>
    /// Entered after the ready request. A battle resumed at the continue prompt offers the continue
    /// purchase first: paying restarts play through BattleStartContinue, declining goes to
    /// OnGiveUp. Otherwise the current state is saved, play begins and the leader voice 68 plays.
    /// </summary>
    void BattleStart()
    {
        // The flag is cleared before the dialog opens so that this branch runs only once, and
        // eWait keeps Update from calling BattleStart again while the dialog is open.
        if (m_ContinueEnable)
        {
            //一度コンティニューデータを読み込んだらフラグを削る
            m_ContinueEnable = false;
            m_Mode = EMode.eWait;
            MenuManager.OpenPaymentSelectDialogWithShopRequest(ShopCategory.BATTLE_CONTINUE,
                    () =>
                    {
                        BattleStartContinue();
                    },
                    () =>
                    {
                        OnGiveUp();
                    }, 0, null);
        }
        else
        {
            // Saved before play starts, so a battle suspended at any point after this can be
            // resumed.
            BattleSave();
            m_BattleManager.BattleStart();
            m_Mode = EMode.eBattle;

            PlayLeaderVoice(68);
        }
    }

    /// <summary>
    /// Resets the player side from the battle data, starts play, and saves a full snapshot with the
    /// continue flag off.
    /// </summary>
    void BattleStartContinue()
    {
        m_BattleManager.InitPlayerData(m_BattleData);
        m_BattleManager.BattleStart();
        m_Mode = EMode.eBattle;
        PlayLeaderVoice(86);
        BattleSaveContinue(false, true);
    }

    /// <summary>
    /// Runs every frame in eBattle and acts only once the battle manager reports eEnd; other
    /// results leave the machine in eBattle.
    /// </summary>
    void BattleRun()
    {
        if (m_BattleManager.battleMode == BattleManager.EBattleMode.eEnd)
        {
            var result = m_BattleManager.result;

            switch (result)
            {
                case BattleType.EResult.eLose:
                    SaveUserData();
                    CreateGameOverWindow();
                    PlayLeaderVoice(85);
                    BGMPlayer.Play("BGM_005");
                    // Records the continue prompt in the save, so a battle resumed from here
                    // reopens the continue offer in BattleStart.
                    BattleSaveContinue(true);
                    // BattleContinue then waits for a tap.
                    m_Mode = EMode.eContinue;
                    break;
                case BattleType.EResult.eWin:
                    SaveUserData();
                    CreateWinLoseWindow(result);
                    PlayLeaderVoice(87);
                    // Leaves the machine in eResultScene, which advances only after
                    // RequestBattleResult sets m_ResultSendEnable.
                    m_Mode = EMode.eResultScene;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Waits for a tap on the game-over screen, then removes it and offers the continue purchase;
    /// paying calls Restart, declining calls OnGiveUp. eWait keeps the dialog from being opened
    /// again on later frames.
    /// </summary>
    void BattleContinue()
    {
        if (Input.GetMouseButtonDown(0) == true)
        {
            m_Mode = EMode.eWait;
            Destroy(m_ControllerGameOver);
            MenuManager.OpenPaymentSelectDialogWithShopRequest(ShopCategory.BATTLE_CONTINUE,
                     () =>
                     {
                         Restart();
                     },
                     () =>
                     {
                         OnGiveUp();
                     }, 0, null);
        }
    }

    /// <summary>
    /// Calls the handler for the current mode each frame; the handlers, coroutines and dialog
    /// callbacks change m_Mode, and eWait and eDone do nothing while work elsewhere is in progress
    /// or the scene has ended.
    /// </summary>
    protected override void Update()
    {

        switch (m_Mode)
        {
            case EMode.eInit:
                break;
            case EMode.eBattleInit:
                BattleInit();
                break;
            case EMode.eBattleSceneInit:
                BattleSceneInit();
                break;
            case EMode.eBattleScene:
                BattleBattleScene();
                break;
            case EMode.eWait:
                break;
            case EMode.eBattleStart:
                BattleStart();
                break;
            case EMode.eBattle:
                BattleRun();
                break;
            case EMode.eContinue:
                BattleContinue();
                break;
            case EMode.eResultScene:
                // A win also waits for a tap after the result is sent; any other result moves on
                // as soon as it is sent.
                if (m_ResultSendEnable)
                {
                    if(m_BattleManager.result == BattleType.EResult.eWin){
                        if(Input.GetMouseButtonDown(0)){
                            m_Mode = EMode.eNext;
                        }
                    }else{
                        m_Mode = EMode.eNext;
                    }
                }
                break;
            case EMode.eNext:
                {
                    // Stops the fireworks sound before leaving. A win goes to the Result scene
                    // with m_ResultParam; any other result returns to the quest screens.
                    BattleEnd();
                    if (m_BattleManager.result == BattleType.EResult.eWin)
                    {
                        ChangeScene("Result");
                    }
                    else
                    {
                        ChangeScene("Quest");
                    }

                    m_Mode = EMode.eDone;
                }
                break;
            // Set by OnRetireOK once the dialogs have closed; it leaves in the same frame and does
            // not wait for the retire request or any flag.
            case EMode.eRetire:
                {
                    BattleEnd();
                    ChangeScene("Quest");
                    m_Mode = EMode.eDone;
                }
                break;
            case EMode.eDone:
                break;
        }
        // Runs after the state handler, so the base class sees any mode changes made this frame.
        base.Update();
    }

    /// <summary>
    /// When the app is sent to the background during main play, the battle pauses unless the
    /// tutorial is running. CallPause is skipped when the pause window is already open, so it is
    /// not opened twice; the skill window is closed in both cases.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!m_IsStarted)
        {
            return;
        }
        if((pause == true) && (m_BattleManager.battleMode == BattleManager.EBattleMode.eMain))
        {
            if(m_TutorialEnable)
            {
                return;
            }
            if(IsPauseWindow() == false)
            {
                m_BattleManager.CallPause();
            }
            CloseSkillWindow();
        }
    }

    /// <summary>
    /// Stops the looping fireworks sound, if one was started, before the scene changes.
    /// </summary>
    void BattleEnd()
    {
        if (m_SeWinFireworks != null)
        {
            m_SeWinFireworks.Stop();
        }
    }

    /// <summary>
    /// Maps a scene name to the right transition: Result gets the built result parameter, Quest
    /// goes back to the quest list by a route that depends on whether the battle was resumed, and
    /// Home is a plain change. Any other name only logs a warning.
    /// </summary>
    void ChangeScene(string scene_name)
    {
        if (scene_name == "Result")
        {
            AppSceneBase.ChangeScene("Result", false, 0, m_ResultParam);
        }
        else if (scene_name == "Quest")
        {
            ParamData.EnhanceEnabled = false;
            // A resumed battle has no menu history to step back through, so it opens Quest
            // directly with the battle's quest type.
            if (Param.is_resume_battle)
            {
                QuestScene.QuestSceneParam enter_param = new QuestScene.QuestSceneParam();
                enter_param.quest_type = m_BattleData.battleData.quest_type;
                AppSceneBase.ChangeScene("Quest", false, 0, enter_param);
            }
            else
            {
                //遷移経路情報がクエストホーム画面以降のみとなっていますので修正
                AppSceneBase.BackMenu(3, true);
            }
        }
        else if (scene_name == "Home")
        {
            ParamData.EnhanceEnabled = false;
            AppSceneBase.ChangeScene("Home");
        }
        else
        {
            DWDebug.LogWarning("next scene=" + scene_name);
        }
    }

    /// <summary>
    /// Plays the preloaded BGM for the enemy slot, or the default BGM_002 when that slot has no
    /// clip. An index below 0 or at or past the array length does nothing.
    /// </summary>
    public void ChangeBGM(int order_no)
    {
        if (order_no < 0 || m_EnemyBGMAudioList.Length <= order_no)
            return;

        if (m_EnemyBGMAudioList != null && m_EnemyBGMAudioList[order_no] != null)
        {
            BGMPlayer.Play(m_EnemyBGMAudioList[order_no], true, 0.8f);
        }
        else
        {
            BGMPlayer.Play("BGM_002", true, 0.8f);
        }
    }

    public void StopBGM()
    {
        BGMPlayer.StopCurrentBGM();
    }

    public void PlayLeaderVoice(int voice_id)
    {
        PlayVoice(0, voice_id);
    }

    /// <summary>
    /// Plays a voice of the player unit at index. An id that belongs to one of the groups below is
    /// replaced by a random member of its group. UnityEngine.Random is used rather than
    /// BattleRandom, so voices do not change the battle draw counts saved for resume.
    /// </summary>
    public void PlayVoice(int index, int voice_id)
    {
        //ランダムであるか「攻撃時ボイス」「HP回復時ボイス」「倒された時ボイス」の3選択肢からランダムで選ばれるか
        int[] randomList = null;
        switch (voice_id)
        {
            case 68:	//TYPE_ATTACK
            case 69:	//TYPE_ATTACK
            case 70:	//TYPE_ATTACK
                randomList = new int[] { 68, 69, 70 };
                break;
            case 71:	//TYPE_HP_UP
            case 72:	//TYPE_HP_UP
            case 73:	//TYPE_HP_UP
            case 74:	//TYPE_HP_UP
            case 75:	//TYPE_HP_UP
                randomList = new int[] { 71, 72, 73, 74, 75 };
                break;
            case 78:	//TYPE_ENERGY
            case 79:	//TYPE_ENERGY
            case 80:	//TYPE_ENERGY
                randomList = new int[] { 78, 79, 80 };
                break;
            case 82:	//TYPE_SP_ATTACK
            case 83:	//TYPE_SP_ATTACK
            case 84:	//TYPE_SP_ATTACK
                randomList = new int[] { 82, 83, 84 };
                break;
            case 87:	//TYPE_RESULT_WIN
            case 88:	//TYPE_RESULT_WIN
            case 89:	//TYPE_RESULT_WIN
                randomList = new int[] { 87, 88, 89 };
                break;
        }

        if (randomList != null)
        {
            // Random.Range with int arguments excludes the upper bound, so for the group {68, 69,
            // 70} the result is 68, 69 or 70 with equal chance; asking for 69 may therefore play
            // 68.
            voice_id = randomList[UnityEngine.Random.Range(0, randomList.Length)];
        }

        // An index with no unit, or a unit without that voice in the master data, plays nothing.
        if (m_BattleManager.m_PlayerManager.unitList.Length > index)
        {
            var v = MasterDataManager.GetUnitVoiceMaster(m_BattleManager.m_PlayerManager.unitList[index].InventoryData.item_id, voice_id);
            if (v != null)
            {
                VoicePlayer.Play(v.resource);
            }
        }
    }

    /// <summary>
    /// Queues an enemy voice so that it does not cut off a voice that is already playing.
    /// </summary>
    public void WaitPlayVoiceEnemy(int voice_id)
    {
        StartCoroutine(YieldWaitPlayingVoiceAndPlay(voice_id));
    }

    /// <summary>
    /// Waits frame by frame while the VOICE player is active and still playing, then plays the
    /// enemy voice. With no sound manager, no VOICE player, or an inactive player, it plays at
    /// once.
    /// </summary>
    public IEnumerator YieldWaitPlayingVoiceAndPlay(int voice_id)
    {
        var manager = DWBehaviour<SoundManager>.Instance;
        if (manager != null)
        {
            var player = manager.GetPlayer("VOICE");
            if (player != null)
            {
                if (player.gameObject.activeSelf)
                {
                    while(player.IsPlaying)
                    {
                        yield return null;
                    }
                }
            }
        }
        PlayVoiceEnemy(voice_id);
    }

    /// <summary>
    /// Only the first enemy speaks, and only when it has an item id above 0 to look up its voice.
    /// </summary>
    public void PlayVoiceEnemy(int voice_id)
    {
        var enemy = m_BattleManager.m_EnemyManager.GetEnemy(0);
        if (enemy != null && enemy.data.data.enemy_item_id > 0)
        {
            var v = MasterDataManager.GetUnitVoiceMaster(enemy.data.data.enemy_item_id, voice_id);
            if (v != null)
            {
                VoicePlayer.Play(v.resource);
            }
        }
    }

    /// <summary>
    /// Opens the pause menu with the current drops, money, event displays and energy counts. Retire
    /// opens the retire confirmation and Close resumes through OnPauseClose. A countdown left over
    /// from an earlier resume is hidden first.
    /// </summary>
    public void CreatePauseWindow()
    {
        if (m_ControllerPauseReturnCount != null)
        {
            m_ControllerPauseReturnCount.gameObject.SafeActive(false);
        }
        MenuManager.OpenPause(
            m_BattleManager.GetObtainDropItem(m_BattleData.battleDropList),
            m_BattleManager.m_Footer.MoneyDisp.Value,
            m_BattleManager.m_Footer.EventShortDisp,
            m_BattleManager.m_Footer.EventItemDisp,
            m_BattleManager.resultData.one_max_energy_count,
            m_BattleManager.resultData.one_coin_damage_count,
            () =>
            {
                OnRetire();
            },
            () =>
            {
                OnPauseClose();
            });
        // Read by IsPauseWindow and OnApplicationPause; cleared again by OnPauseClose.
        m_PauseWindowEnable = true;
        
        // Moves the footer units to the Front layer while paused; OnPauseClose puts them back on
        // 2D.
        m_BattleManager.m_Footer.SetUnitLayer(LayerMask.NameToLayer("Front"));
    }

    public bool IsPauseWindow()
    {
        return m_PauseWindowEnable;
    }

    /// <summary>
    /// Creates the skill info window on first use and refills it with the unit's data on every
    /// call; the trans argument is not used.
    /// </summary>
    private void CreateSkillWindow(UnitData unitData, Transform trans)
    {
        if (m_ControllerSkillWindow == null)
        {
            // スキル演出ウインドウ作成
            GameObject obj = ObjectManager.Instantiate(m_PrefabSkillPopup, FrontPanel.transform);
            if (obj != null)
            {
                m_ControllerSkillWindow = obj.GetComponent<CmnSkillInfoDisplay>();
            }
        }
        if (m_ControllerSkillWindow != null)
        {
            // スキルデータ格納
            m_ControllerSkillWindow.SetData(unitData);
        }
    }

    public void OpenSkillWindow(UnitData unitData, Transform trans)
    {
        CreateSkillWindow(unitData, trans);
        if (m_ControllerSkillWindow != null)
        {
            m_ControllerSkillWindow.gameObject.SafeActive(true);
            SEPlayer.Play("SE_SE_0001");
        }
    }

    public void CloseSkillWindow()
    {
        if (m_ControllerSkillWindow != null)
        {
            m_ControllerSkillWindow.gameObject.SafeActive(false);
        }
    }

    private void CreatePauseSkillWindow(UnitData unitData, Transform trans)
    {
        if (m_ControllerPauseSkillWindow == null)
        {
            // スキル演出ウインドウ作成
            GameObject obj = ObjectManager.Instantiate(m_PrefabPauseSkillPopup, FrontPanel.transform);
            if (obj != null)
            {
                m_ControllerPauseSkillWindow = obj.GetComponent<CmnSkillInfoDisplay>();
            }
        }
        if (m_ControllerPauseSkillWindow != null)
        {
            // スキルデータ格納
            m_ControllerPauseSkillWindow.SetData(unitData);
        }
    }

    public void OpenPauseSkillWindow(UnitData unitData, Transform trans)
    {
        CreatePauseSkillWindow(unitData, trans);
        if (m_ControllerPauseSkillWindow != null)
        {
            m_ControllerPauseSkillWindow.gameObject.SafeActive(true);
        }
    }

    public void ClosePauseSkillWindow()
    {
        if (m_ControllerPauseSkillWindow != null)
        {
            m_ControllerPauseSkillWindow.gameObject.SafeActive(false);
        }
    }

    /// <summary>
    /// Returns false without changing anything while the existing skill scene is still playing, so
    /// a second skill cannot interrupt it. In every other case it returns true after passing the
    /// unit, its index and the callback to the window.
    /// </summary>
    public bool CreateSkillSceneWindow(UnitData unitData, int unitIndex, Action<int> func)
    {
        if (m_ControllerSkillSceneWindow == null)
        {
            // スキル演出ウインドウ作成
            GameObject obj = ObjectManager.Instantiate(m_PrefabSkillScenePopup, FrontPanel.transform);
            if (obj != null)
            {
                m_ControllerSkillSceneWindow = obj.GetComponent<BattleSkillSceneController>();
            }
        }
        else
        {
            if (m_ControllerSkillSceneWindow.isPlaying)
            {
                return false;
            }
        }
        if (m_ControllerSkillSceneWindow != null)
        {
            // スキルデータ格納
            m_ControllerSkillSceneWindow.SetData(unitData, unitIndex, func);
        }
        return true;
    }
    
    /// <summary>
    /// The HP window is created once under trans; each call resets its rate to 1.0 (full).
    /// </summary>
    public void CreateScreenHpWindow(Transform trans)
    {
        if (m_ControllerScreenHp == null)
        {
            // HPゲージウインドウ作成
            GameObject obj = ObjectManager.Instantiate(m_PrefabHitDamage, trans);
            if (obj != null)
            {
                m_ControllerScreenHp = obj.GetComponent<BattleScreenHpController>();
            }
        }
        if (m_ControllerScreenHp != null)
        {
            m_ControllerScreenHp.SetHpRate(1.0f);
        }
    }

    /// <summary>
    /// Creates the time-over screen once under the front panel (trans is not used); it is shown and
    /// bound to the battle manager only when setEnable is true, so a call with false only prepares
    /// it.
    /// </summary>
    public void CreateScreenTimeOver(Transform trans, bool setEnable)
    {
        if (m_ControllerTimeOver == null)
        {
            GameObject obj = ObjectManager.Instantiate(m_PrefabTimeOver, FrontPanel.transform);
            if (obj != null)
            {
                m_ControllerTimeOver = obj.GetComponent<BattleScreenTimeOverController>();
            }
        }
        if (m_ControllerTimeOver != null)
        {
            if (setEnable)
            {
                m_ControllerTimeOver.gameObject.SafeActive(true);
                m_ControllerTimeOver.SetData(m_BattleManager);
            }
        }
    }

    public void CloseScreenTimeOver()
    {
        if (m_ControllerTimeOver != null)
        {
            m_ControllerTimeOver.gameObject.SafeActive(false);
        }
    }

    /// <summary>
    /// The round text is built as "round/maxRound", for example round 2 of 5 gives "2/5".
    /// </summary>
    public void CreateRoundWindow(string stageTitle, string enemyName, int round, int maxRound, bool lastEnable)
    {
        if (m_ControllerRound == null)
        {
            // ラウンドウインドウ作成
            GameObject obj = ObjectManager.Instantiate(m_PrefabGameStart, FrontPanel.transform);
            if (obj != null)
            {
                m_ControllerRound = obj.GetComponent<BattleRoundDisplay>();
            }
        }
        if (m_ControllerRound != null)
        {
            m_ControllerRound.SetData(stageTitle, round.ToString() + "/" + maxRound.ToString(), enemyName, lastEnable);
        }
    }

    public void ViewOffRoundWindow()
    {
        if (m_ControllerRound != null)
        {
            m_ControllerRound.gameObject.SafeActive(false);
        }
    }

    /// <summary>
    /// True only while the round window exists and its animation is playing.
    /// </summary>
    public bool IsRoundWindow()
    {
        if (m_ControllerRound != null)
        {
            if (m_ControllerRound.anim.isPlaying)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Created once; BattleContinue destroys it when the player taps.
    /// </summary>
    private void CreateGameOverWindow()
    {
        if (m_ControllerGameOver == null)
        {
            // Gameoverウインドウ作成
            m_ControllerGameOver = ObjectManager.Instantiate(m_PrefabGameOver, FrontPanel.transform);
        }
    }


    /// <summary>
    /// For a win, the win banner, the fireworks and the looping fireworks sound are created
    /// together, and only on the first call; later calls do nothing.
    /// </summary>
    private void CreateWinLoseWindow(BattleType.EResult result)
    {
        switch (result)
        {
            case BattleType.EResult.eWin:
                {
                    if (m_ControllerWin == null)
                    {
                        // Winウインドウ作成
                        m_ControllerWin = ObjectManager.Instantiate(m_PrefabWin, FrontPanel.transform);
                        ObjectManager.Instantiate(m_PrefabWinFireworks, FrontPanel.transform);
                        // The sound handle arrives through the callback, so m_SeWinFireworks may
                        // still be null for a short time; BattleEnd checks for that.
                        SEPlayer.Play("SE_SE_0033", true, 1.0f, 1.0f, (sndObj) => { m_SeWinFireworks = sndObj; });
                    }
                }
                break;
            case BattleType.EResult.eLose:
                {
                    if (m_ControllerLose == null)
                    {
                        // Loseウインドウ作成
                        m_ControllerLose = ObjectManager.Instantiate(m_PrefabLose, FrontPanel.transform);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Takes the next slot of the attack ring whether or not its popup is still animating, creating
    /// the popup on first use. It then moves it under trans at pos with uniform scale. Example:
    /// with VALUE_POPUP_MAX 6, the 7th call reuses slot 0.
    /// </summary>
    public void CreateAttackPlayerPopup(int no, int power, Vector3 pos, float scale, Transform trans)
    {
        var popup = m_ControllerAttackPlayers[m_AttackPlayerCount];
        if (popup == null)
        {
            var obj = ObjectManager.Instantiate(m_PrefabAttackPopup, trans);
            if (obj != null)
            {
                popup = obj.GetComponent<BattleValuePopup>();
                m_ControllerAttackPlayers[m_AttackPlayerCount] = popup;
            }
        }

        if (popup != null)
        {
            popup.SetData(power, no);
            popup.transform.SetParent(trans, false);
            popup.transform.localPosition = pos;
            popup.transform.localScale = new Vector3(scale, scale, scale);
        }

        // Advances the ring even when the popup could not be created, so one failed instantiate
        // does not block the following slots.
        m_AttackPlayerCount++; 
        if (m_AttackPlayerCount >= VALUE_POPUP_MAX)
        {
            m_AttackPlayerCount = 0;
        }
    }

    /// <summary>
    /// Picks a slot by counting how many pooled hit popups are animating; the count is used as the
    /// index, not the position of a free slot. The popup then sits index * 20 above pos, so the
    /// third concurrent hit is 40 higher than the first.
    /// </summary>
    public void CreateHitPlayerPopup(int power, BattleType.EHit hitType, Vector3 pos, float scale, Transform trans)
    {
        int index = 0;
        foreach (BattleValuePopup enemy in m_ControllerHitPlayers)
        {
            if (enemy != null)
            {
                if (enemy.anim != null)
                {
                    if (enemy.anim.isPlaying)
                    {
                        //アニメーション再生中
                        index++;
                    }
                }
            }
        }
        // When all six are busy the count is 6, which is out of range, so slot 0 is reused.
        if (index >= VALUE_POPUP_MAX)
        {
            index = 0;
        }
        var popup = m_ControllerHitPlayers[index];
        if (popup == null)
        {
            var obj = ObjectManager.Instantiate(m_PrefabHitPopup, trans);
            if (obj != null)
            {
                popup = obj.GetComponent<BattleValuePopup>();
                m_ControllerHitPlayers[index] = popup;
            }
        }

        if (popup != null)
        {
            popup.SetData(power, (int)hitType);
            popup.transform.SetParent(trans, false);
            // A fixed step of 20; the player damage popups use m_PlayerDamageAddPosY instead.
            popup.transform.localPosition = pos + new Vector3(0f, index * 20.0f, 0f);
            popup.transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    /// <summary>
    /// Same slot choice as the hit popups: with two damage popups still animating the new one takes
    /// slot 2 and sits 2 * m_PlayerDamageAddPosY (40 by default) above pos.
    /// </summary>
    public void CreateDamagePlayerPopup(int power, Vector3 pos, float scale, Transform trans)
    {
        int index = 0;
        foreach (BattleValuePopup enemy in m_ControllerDamagePlayers)
        {
            if (enemy != null)
            {
                if (enemy.anim != null)
                {
                    if (enemy.anim.isPlaying)
                    {
                        //アニメーション再生中
                        index++;
                    }
                }
            }
        }
        if (index >= VALUE_POPUP_MAX)
        {
            index = 0;
        }
        var popup = m_ControllerDamagePlayers[index];
        if (popup == null)
        {
            var obj = ObjectManager.Instantiate(m_PrefabPlayerDamagePopup, trans);
            if (obj != null)
            {
                popup = obj.GetComponent<BattleValuePopup>();
                m_ControllerDamagePlayers[index] = popup;
            }
        }

        if (popup != null)
        {
            popup.SetData(power);
            popup.transform.SetParent(trans, false);
            popup.transform.localPosition = pos + new Vector3(0, index * m_PlayerDamageAddPosY, 0);
            popup.transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    /// <summary>
    /// Same slot choice and stacking as CreateDamagePlayerPopup, using its own pool and prefab and
    /// the same player offset.
    /// </summary>
    public void CreateSpecialDamagePlayerPopup(int power, Vector3 pos, float scale, Transform trans)
    {
        int index = 0;
        foreach (BattleValuePopup enemy in m_ControllerSpecialDamagePlayers)
        {
            if (enemy != null)
            {
                if (enemy.anim != null)
                {
                    if (enemy.anim.isPlaying)
                    {
                        //アニメーション再生中
                        index++;
                    }
                }
            }
        }
        if (index >= VALUE_POPUP_MAX)
        {
            index = 0;
        }
        var popup = m_ControllerSpecialDamagePlayers[index];
        if (popup == null)
        {
            var obj = ObjectManager.Instantiate(m_PrefabPlayerSpecialDamagePopup, trans);
            if (obj != null)
            {
                popup = obj.GetComponent<BattleValuePopup>();
                m_ControllerSpecialDamagePlayers[index] = popup;
            }
        }

        if (popup != null)
        {
            popup.SetData(power);
            popup.transform.SetParent(trans, false);
            popup.transform.localPosition = pos + new Vector3(0, index * m_PlayerDamageAddPosY, 0);
            popup.transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    /// <summary>
    /// Chooses a slot by counting the enemy damage popups still animating, as the player pools do,
    /// then clamps x to the visible range before stacking by m_EnemyDamageAddPosY.
    /// </summary>
    public void CreateDamageEnemyPopup(int no, int power, Vector3 pos, float scale, Transform trans)
    {
        int playingIndex = 0;
        foreach (BattleValuePopup popup in m_ControllerDamageEnamys)
        {
            if (popup != null)
            {
                if (popup.anim != null)
                {
                    if (popup.anim.isPlaying)
                    {
                        //アニメーション再生中
                        playingIndex++;
                    }
                }
            }
        }
        if (playingIndex >= VALUE_POPUP_MAX)
        {
            playingIndex = 0;
        }
        var tgtPopUp = m_ControllerDamageEnamys[playingIndex];
        //未生成であれば生成
        if (tgtPopUp == null)
        {
            var obj = ObjectManager.Instantiate(m_PrefabEnemyDamagePopup, trans);
            if (obj != null)
            {
                tgtPopUp = obj.GetComponent<BattleValuePopup>();
                m_ControllerDamageEnamys[playingIndex] = tgtPopUp;
            }
        }

        if (tgtPopUp != null)
        {
            tgtPopUp.SetData(power, no);
            //場外に流れていきそうなら丸める
            var hw = 250f - (scale - 1f) * 55f;
            // The half-width narrows as the popup grows: scale 1 allows -250 to 250, scale 2 gives
            // 250 - 55 = 195, so an x of 230 is pulled back to 195.
            if (pos.x < (-1f * hw))
            {
                pos.x = -1f * hw;
            }
            else if (pos.x > hw)
            {
                pos.x = hw;
            }
            tgtPopUp.transform.SetParent(trans, false);
            // With one popup still animating, the new one uses slot 1 and is raised by 20 with the
            // default offset.
            var offset = playingIndex * m_EnemyDamageAddPosY;
            tgtPopUp.transform.localPosition = pos + new Vector3(0, offset, 0);
            tgtPopUp.transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    /// <summary>
    /// Same slot choice, x clamp and stacking as CreateDamageEnemyPopup, using the heal pool, a
    /// fixed second SetData argument of 0, and the same enemy offset.
    /// </summary>
    public void CreateHealEnemyPopup(int power, Vector3 pos, float scale, Transform trans)
    {
        int playingIndex = 0;
        foreach (BattleValuePopup popup in m_ControllerHealEnamys)
        {
            if (popup != null)
            {
                if (popup.anim != null)
                {
                    if (popup.anim.isPlaying)
                    {
                        //アニメーション再生中
                        playingIndex++;
                    }
                }
            }
        }
        if (playingIndex >= VALUE_POPUP_MAX)
        {
            playingIndex = 0;
        }
        var tgtPopUp = m_ControllerHealEnamys[playingIndex];
        //未生成であれば生成
        if (tgtPopUp == null)
        {
            var obj = ObjectManager.Instantiate(m_PrefabEnemyHealPopup, trans);
            if (obj != null)
            {
                tgtPopUp = obj.GetComponent<BattleValuePopup>();
                m_ControllerHealEnamys[playingIndex] = tgtPopUp;
            }
        }

        if (tgtPopUp != null)
        {
            tgtPopUp.SetData(power, 0);
            //場外に流れていきそうなら丸める
            var hw = 250f - (scale - 1f) * 55f;
            if (pos.x < (-1f * hw))
            {
                pos.x = -1f * hw;
            }
            else if (pos.x > hw)
            {
                pos.x = hw;
            }
            tgtPopUp.transform.SetParent(trans, false);
            var offset = playingIndex * m_EnemyDamageAddPosY;
            tgtPopUp.transform.localPosition = pos + new Vector3(0, offset, 0);
            tgtPopUp.transform.localScale = new Vector3(scale, scale, scale);
        }
    }

    /// <summary>
    /// Destroys the hit, damage, special damage, energy, enemy damage and enemy heal popups. The
    /// array entries are not cleared, but Unity's overloaded == reports destroyed objects as null,
    /// so the Create methods build new popups for those slots on later calls.
    /// </summary>
    public void ClearPlayerPopup()
    {
        foreach (BattleValuePopup popup in m_ControllerHitPlayers)
        {
            if (popup != null)
            {
                Destroy(popup.gameObject);
            }
        }
        foreach (BattleValuePopup popup in m_ControllerDamagePlayers)
        {
            if (popup != null)
            {
                Destroy(popup.gameObject);
            }
        }
        foreach (BattleValuePopup popup in m_ControllerSpecialDamagePlayers)
        {
            if (popup != null)
            {
                Destroy(popup.gameObject);
            }
        }
        foreach (BattleValuePopup popup in m_ControllerEnergyNumbers)
        {
            if (popup != null)
            {
                Destroy(popup.gameObject);
            }
        }
        foreach (BattleValuePopup popup in m_ControllerDamageEnamys)
        {
            if (popup != null)
            {
                Destroy(popup.gameObject);
            }
        }
        foreach (BattleValuePopup popup in m_ControllerHealEnamys)
        {
            if (popup != null)
            {
                Destroy(popup.gameObject);
            }
        }
        // The speed-up timer and combo popup are only hidden, not destroyed, so their cached
        // controllers stay usable.
        CloseViewSpeedUpTimer();
        CloseComboPopup();
    }

    /// <summary>
    /// Takes the next slot of the energy ring, creating the popup on first use, and shows the
    /// attribute energy coefficient for num formatted with two decimals (1.5 is shown as "1.50").
    /// Only the local position is set, so a reused popup stays under the parent it was first
    /// created with.
    /// </summary>
    public void CreateEnergyNumberPopup(int no, int num, Vector3 pos, Transform trans)
    {
        var popup = m_ControllerEnergyNumbers[m_EnergyNumberCount];
        if (popup == null)
        {
            var obj = ObjectManager.Instantiate(m_PrefabEnergyNumPopup, trans);
            if (obj != null)
            {
                popup = obj.GetComponent<BattleValuePopup>();
                m_ControllerEnergyNumbers[m_EnergyNumberCount] = popup;
            }
        }

        if (popup != null)
        {
            float coefficient = m_BattleManager.GetAttrEnergyCoefficient(num);
            popup.SetData(TextData.GetText(140300, new object[] { coefficient.ToString("0.00") }), no);
            popup.transform.localPosition = pos;
        }

        // Advances even when creation failed; after slot 49 it returns to 0.
        m_EnergyNumberCount++;
        if (m_EnergyNumberCount >= VALUE_POPUP_MAX_ENERGY)
        {
            m_EnergyNumberCount = 0;
        }
    }

    /// <summary>
    /// Uses a single popup, created once under trans, and returns its GameObject to the caller; the
    /// time value is formatted with its default ToString.
    /// </summary>
    public GameObject CreateTimePlusPopup(float timeAdd, Transform trans)
    {
        if (m_ControllerTimePlus == null)
        {
            var obj = ObjectManager.Instantiate(m_PrefabTimeAddPopup, trans);
            if (obj != null)
            {
                m_ControllerTimePlus = obj.GetComponent<BattleValuePopup>();
            }
        }

        if (m_ControllerTimePlus != null)
        {
            m_ControllerTimePlus.SetData(TextData.GetText(140301, new object[] { timeAdd.ToString() }));
        }

        return m_ControllerTimePlus.gameObject;
    }

    /// <summary>
    /// Creates the tap prompt once under the effect manager's scroll parent, then moves it to pos,
    /// shows it and passes the direction on each call.
    /// </summary>
    public void CreateStartTapWindow(Vector2 pos, BattleType.LR dir)
    {
        if (m_ControllerStartTap == null)
        {
            var obj = ObjectManager.Instantiate(m_PrefabTapStart, m_BattleManager.m_EffectManager.scrollParent.transform);
            if (obj != null)
            {
                m_ControllerStartTap = obj.GetComponent<BattleStartTapController>();
            }
        }
        m_ControllerStartTap.transform.localPosition = pos;
        m_ControllerStartTap.gameObject.SetActive(true);

        m_ControllerStartTap.SetData(dir);
    }

    public void HideStartTapWindow()
    {
        if (m_ControllerStartTap != null)
        {
            m_ControllerStartTap.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True only when the popup exists and its own SetData accepts the value; OpenComboPopup shows
    /// the popup only in that case.
    /// </summary>
    private bool CreateComboPopup(int value)
    {
        if (m_ControllerComboValue == null)
        {
            var obj = ObjectManager.Instantiate(m_PrefabComboValuePopup, UIPanel.transform);
            if (obj != null)
            {
                m_ControllerComboValue = obj.GetComponent<BattleComboValuePopup>();
            }
        }

        return (m_ControllerComboValue != null) && m_ControllerComboValue.SetData(value);
    }

    public void OpenComboPopup(int value)
    {
        if (CreateComboPopup(value))
        {
            if (m_ControllerComboValue != null)
            {
                m_ControllerComboValue.gameObject.SafeActive(true);
            }
        }
    }

    public void CloseComboPopup()
    {
        if (m_ControllerComboValue != null)
        {
            m_ControllerComboValue.gameObject.SafeActive(false);
        }
    }

    /// <summary>
    /// enable = true destroys any existing appear effect and builds a new one; false returns the
    /// existing object, creating it only if there is none yet.
    /// </summary>
    public GameObject CreateEnemyAppear(bool enable)
    {
        if (enable)
        {
            Destroy(m_ControllerEnemyAppear);
            m_ControllerEnemyAppear = null;
        }

        if (m_ControllerEnemyAppear == null)
        {
            m_ControllerEnemyAppear = ObjectManager.Instantiate(m_PrefabEnemyAppear, m_BattleManager.m_EffectManager.ui2DParent.transform);
        }
        return m_ControllerEnemyAppear;
    }

    /// <summary>
    /// Returns the prefab itself, not an instance; instantiating it is left to the caller.
    /// </summary>
    public GameObject GetLeaderSkillEffect()
    {
        return m_PrefabLeaderSkillEffect;
    }

    /// <summary>
    /// Builds the stop-timer effect once under the front panel and opens it on every call.
    /// </summary>
    public void OpenStopEffect()
    {
        if (m_ControllerStopEffect == null)
        {
            GameObject obj = ObjectManager.Instantiate(m_PrefabStopTimerEffect, FrontPanel.transform);
            m_ControllerStopEffect = obj.GetComponent<BattleStopTimerController>();
        }
        m_ControllerStopEffect.Open();
    }

    public void CloseStopEffect()
    {
        if (m_ControllerStopEffect != null)
        {
            m_ControllerStopEffect.Close();
        }
    }

    /// <summary>
    /// Every call creates a new HP gauge under trans; the caller owns the returned controller.
    /// </summary>
    public BattleEnemyHpGaugeController CreateEnemyHpGauge(Transform trans)
    {
        var obj = ObjectManager.Instantiate(m_PrefabEnemyHpGauge, trans);
        var controller = obj.GetComponent<BattleEnemyHpGaugeController>();
        return controller;
    }

    /// <summary>
    /// rarity indexes the drop item prefab array directly: with three prefabs, rarities 0 to 2
    /// create an item and 3 or any negative value returns null.
    /// </summary>
    public GameObject CreateEnemyDropItem(Vector3 pos, int rarity)
    {
        GameObject obj = null;
        if (rarity < 0) return null;
        if ((m_PrefabEnemyDropItems != null) && (m_PrefabEnemyDropItems.Length > rarity))
        {
            obj = ObjectManager.Instantiate(m_PrefabEnemyDropItems[rarity], UIPanel.transform);
            if (obj != null)
            {
                obj.transform.localPosition = pos;
            }
        }
        return obj;
    }

    /// <summary>
    /// A new countdown is created under parent on each call and handed to the caller.
    /// </summary>
    public BattleValuePopup CreateEnemySpecialCount(Transform parent)
    {
        var obj = ObjectManager.Instantiate(m_PrefabEnemySpecialAttackCount, parent);
        var controller = obj.GetComponent<BattleValuePopup>();
        return controller;
    }

    /// <summary>
    /// The background is created once under the first parent passed in and centred there; later
    /// calls reuse it and only play the darkening clip again.
    /// </summary>
    public void CreateEnemySpecialBG(Transform parent)
    {
        if (m_ControllerEnemySpecialBG == null)
        {
            var obj = ObjectManager.Instantiate(m_PrefabEnemySpecialAttackBG, parent);
            if (obj != null)
            {
                obj.transform.localPosition = Vector3.zero;
                m_ControllerEnemySpecialBG = obj.GetComponent<Animation>();
            }
        }
        if (m_ControllerEnemySpecialBG != null)
        {
            m_ControllerEnemySpecialBG.Play("Battle_StageBlackout_01");
        }
    }

    public void OpenEnemySpecialBG(Transform parent)
    {
        CreateEnemySpecialBG(parent);
    }

    /// <summary>
    /// Plays the brightening clip on the same Animation to undo OpenEnemySpecialBG; nothing happens
    /// if it was never created.
    /// </summary>
    public void CloseEnemySpecialBG()
    {
        if (m_ControllerEnemySpecialBG != null)
        {
            m_ControllerEnemySpecialBG.Play("Battle_StageBright_01");
        }
    }

    /// <summary>
    /// Creates a new ranking-point popup on each call, sets its value and position, and returns it;
    /// it returns null when the prefab or component is missing.
    /// </summary>
    public BattleValuePopup CreateEventRankingPoint(Vector3 pos, int value)
    {
        var obj = ObjectManager.Instantiate(m_PrefabEventRankingPoint, UIPanel.transform);
        BattleValuePopup controller = null;
        if (obj != null)
        {
            controller = obj.GetComponent<BattleValuePopup>();
        }
        if (controller != null)
        {
            controller.SetData(value);
            controller.transform.localPosition = pos;
        }
        return controller;
    }

    public BattleValuePopup Create30RankingPoint(Vector3 pos, int value)
    {
        var obj = ObjectManager.Instantiate(m_Prefab30RankingPoint, UIPanel.transform);
        BattleValuePopup controller = null;
        if (obj != null)
        {
            controller = obj.GetComponent<BattleValuePopup>();
        }
        if (controller != null)
        {
            controller.SetData(value);
            controller.transform.localPosition = pos;
        }
        return controller;
    }

    /// <summary>
    /// One speed-up display is shared; later calls only update its value, and CloseViewSpeedUpTimer
    /// hides it.
    /// </summary>
    public void CreateFieldSpeedUp(int value)
    {
        if (m_ControllerSpeedUpTimer == null)
        {
            var obj = ObjectManager.Instantiate(m_PrefabFieldSpeedUp, UIPanel.transform);
            if (obj != null)
            {
                m_ControllerSpeedUpTimer = obj.GetComponent<BattleValuePopup>();
            }
        }

        if (m_ControllerSpeedUpTimer != null)
        {
            m_ControllerSpeedUpTimer.SetData(value);
        }
    }

    public void CloseViewSpeedUpTimer()
    {
        if (m_ControllerSpeedUpTimer != null)
        {
            m_ControllerSpeedUpTimer.gameObject.SafeActive(false);
        }
    }

    /// <summary>
    /// The barrier is attached under the player's SD transform on first use; each call sets its
    /// colour from the attribute and shows it.
    /// </summary>
    public void CreateBarrior(BattleType.EGridAttribute attr)
    {
        if (m_ControllerBarrior == null)
        {
            GameObject obj = ObjectManager.Instantiate(m_PrefabBarrior, m_BattleManager.m_PlayerManager.GetSDPlayerTransform());
            m_ControllerBarrior = obj.GetComponent<BattleBarriorColorController>();
        }
        if (m_ControllerBarrior != null)
        {
            m_ControllerBarrior.SetData(attr);
            m_ControllerBarrior.gameObject.SafeActive(true);
        }
    }

    public void CloseBarrior()
    {
        if (m_ControllerBarrior != null)
        {
            m_ControllerBarrior.gameObject.SafeActive(false);
        }
    }

    /// <summary>
    /// Created once under the player's SD transform; each call shows it and CloseDebrisPass hides
    /// it.
    /// </summary>
    public void CreateDebrisPass()
    {
        if (m_ControllerDebrisPass == null)
        {
            m_ControllerDebrisPass = ObjectManager.Instantiate(m_PrefabDebrisPass, m_BattleManager.m_PlayerManager.GetSDPlayerTransform());
        }
        if (m_ControllerDebrisPass != null)
        {
            m_ControllerDebrisPass.SafeActive(true);
        }
    }

    public void CloseDebrisPass()
    {
        if (m_ControllerDebrisPass != null)
        {
            m_ControllerDebrisPass.SafeActive(false);
        }
    }

    #region 戦闘終了ボタン押下イベント
    // 敗北
    public void OnRetire()
    {
        // Confirms retiring from the pause menu, showing what would be kept; OK goes to
        // OnRetireOK.
        MenuManager.OpenRetire(
            BattleRetireDialog.RetireType.Retire,
            m_BattleManager.GetObtainDropItem(m_BattleData.battleDropList),
            m_BattleManager.m_Footer.MoneyDisp.Value,
            m_BattleManager.m_Footer.EventShortDisp,
            m_BattleManager.m_Footer.EventItemDisp,
            () =>
            {
                OnRetireOK();
            }
        );
    }

    // 戦って敗北
    public void OnGiveUp()
    {
        // Used when the continue offer is declined. Confirming sends the battle result and moves
        // to eResultScene only after every dialog has closed; Update then leaves the scene once
        // the result has been sent.
        MenuManager.OpenRetire(
            BattleRetireDialog.RetireType.GiveUp,
            m_BattleManager.GetObtainDropItem(m_BattleData.battleDropList),
            m_BattleManager.m_Footer.MoneyDisp.Value,
            m_BattleManager.m_Footer.EventShortDisp,
            m_BattleManager.m_Footer.EventItemDisp,
            () =>
            {
                // Started before the mode changes, so the send runs while the dialogs are closing
                // and eResultScene waits on m_ResultSendEnable.
                StartCoroutine(RequestBattleResult());

                // ダイアログを閉じてからモードを変える。
                DialogCloseAllAndModeChange(EMode.eResultScene);
            }
        );
    }

    /// <summary>
    /// Closing the pause menu resumes the battle through a countdown, or immediately when the
    /// countdown object cannot be obtained.
    /// </summary>
    public void OnPauseClose()
    {
        m_PauseWindowEnable = false;
        ClosePauseSkillWindow();
        // Restores the layer set by CreatePauseWindow.
        m_BattleManager.m_Footer.SetUnitLayer(LayerMask.NameToLayer("2D"));

        if (m_ControllerPauseReturnCount == null)
        {
            GameObject obj = ObjectManager.Instantiate(m_PrefabPauseReturnCount, UIPanel.transform);
            m_ControllerPauseReturnCount = obj.GetComponent<BattlePauseReturnCountController>();
        }
        // The countdown calls OnPauseCountOK when it ends, so Resume runs exactly once on either
        // path.
        if (m_ControllerPauseReturnCount == null)
        {
            m_BattleManager.Resume();
        }
        else
        {
            m_ControllerPauseReturnCount.SetData(OnPauseCountOK);
        }
    }

    private void OnPauseCountOK()
    {
        m_BattleManager.Resume();
    }

    /// <summary>
    /// Sends the retire request and switches to eRetire once the dialogs have closed.
    /// </summary>
    private void OnRetireOK()
    {
        StartCoroutine(RequestBattleRetire());

        // ダイアログを閉じてからモードを変える。
        DialogCloseAllAndModeChange(EMode.eRetire);
    }

    /// <summary>
    /// Registers a one-shot handler that sets the mode when the last dialog finishes closing, then
    /// closes all dialogs.
    /// </summary>
    private void DialogCloseAllAndModeChange(EMode mode)
    {
        Action closeAllEndEvent = null;
        // The handler clears itself from DialogManager, so a later dialog close does not set the
        // mode again.
        closeAllEndEvent = () =>
        {
            m_Mode = mode;
            DialogManager.OnCloseFinishDialogLast = null;
        };

        // Registered before CloseAll so the handler is in place when the close finishes.
        DialogManager.OnCloseFinishDialogLast = closeAllEndEvent;
        DialogManager.CloseAll();
    }

    /// <summary>
    /// Builds an empty holder under the front panel with the arrow prefab as its child, and puts
    /// the controller on the holder; EndPointArrow is called when the arrow finishes.
    /// </summary>
    private void CreatePointArrow()
    {
        if (m_ControllerPointArrow == null)
        {
            var obj = new GameObject("PointArrow");
            obj.transform.SetParent(FrontPanel.transform, false);
            var prefab = ObjectManager.Instantiate(m_PrefabPointArrow, obj.transform);
            m_ControllerPointArrow = obj.AddComponent<BattleArrowController>();
            m_ControllerPointArrow.SetData(prefab, EndPointArrow);
        }
    }

    /// <summary>
    /// Creates the arrow on first use and opens it from pos toward the targets; 1.0f is passed as
    /// the third argument.
    /// </summary>
    public void OpenPointArrow(Vector2 pos, Vector2[] targetPoss)
    {
        CreatePointArrow();

        m_ControllerPointArrow.Open(pos, targetPoss, 1.0f);
    }

    public void ClosePointArrow()
    {
        if (m_ControllerPointArrow != null)
        {
            m_ControllerPointArrow.Close();
        }
    }

    /// <summary>
    /// Advances the battle manager's tutorial step when the arrow finishes.
    /// </summary>
    private void EndPointArrow()
    {
        m_BattleManager.SetTutorialNext();
    }

    /// <summary>
    /// Links consecutive points with one line each: points A, B and C give the lines A-B and B-C.
    /// With fewer than two points no line is made.
    /// </summary>
    public void OpenLineTutorial(Vector2[] targetPosList)
    {
        for (int i = 1; i < targetPosList.Length; i++)
        {
            m_TutorialLineList.Add(CreateLine(targetPosList[i - 1], targetPosList[i]));
        }
    }

    /// <summary>
    /// Returns null when the line prefab cannot be instantiated; OpenLineTutorial stores that null
    /// and CloseLineTutorial skips it.
    /// </summary>
    private BattleLine CreateLine(Vector2 pos, Vector2 target)
    {
        BattleLine controller = null;
        var prefab = ObjectManager.Instantiate(m_PrefabLineTutorial, m_BattleManager.m_Territory.battleGrid.transform);
        if (prefab != null)
        {
            controller = prefab.GetComponent<BattleLine>();
            controller.SetPosition(pos, target);
            controller.SetView(true);
        }
        return controller;
    }

    /// <summary>
    /// Destroys every tutorial line and empties the list so that OpenLineTutorial can start fresh.
    /// </summary>
    public void CloseLineTutorial()
    {
        foreach (BattleLine line in m_TutorialLineList)
        {
            if (line != null)
            {
                Destroy(line.gameObject);
            }
        }

        m_TutorialLineList.Clear();
    }

    #endregion
    #region チュートリアル指シャノン

    /// <summary>
    /// Each call creates a new object under the UI panel and keeps only the latest for
    /// CloseTutorialObject.
    /// </summary>
    public void OpenTutorialObject()
    {
        m_ControllerTutorialObj1 = ObjectManager.Instantiate(m_PrefabTutorial1, UIPanel.transform);
    }

    public void CloseTutorialObject()
    {
        if (m_ControllerTutorialObj1 != null)
        {
            m_ControllerTutorialObj1.SafeActive(false);
        }
    }

    #endregion
    #region チュートリアルエナジーアニメ

    public AnimationClip GetTutorialEnergyAnim()
    {
        return m_AnimClipEnergyTutorial;
    }

    #endregion

    /// <summary>
    /// Changes only the in-memory setting; SaveUserData writes it at the next save or battle end.
    /// </summary>
    public void SetScroll(bool scrollButtonEnable)
    {
        m_ScrollButtonEnable = scrollButtonEnable;
    }

    public void RequestResult()
    {
        StartCoroutine(RequestBattleResult());
    }

    /// <summary>
    /// Writes the user save only when the scroll setting differs from the saved one, so an
    /// unchanged setting costs no disk write.
    /// </summary>
    public void SaveUserData()
    {
        var user_data = SaveDataAccessor<SDUserData>.Data;

        if (user_data != null && m_ScrollButtonEnable != user_data.user.scrollButtonEnable)
        {
            user_data.user.scrollButtonEnable = m_ScrollButtonEnable;
            SaveDataAccessor<SDUserData>.Data = user_data;
            SaveDataAccessor.Save(typeof(SDUserData));
        }
    }

    /// <summary>
    /// ローカルバトルデータを保存
    /// </summary>
    public void BattleSaveServer(ResponseData_BattleInit battleInitData)
    {
        // Loads the save on first use and caches it in the static field; the other save methods
        // repeat this guard.
        if (m_SDBattleData == null)
        {
            if (!SaveDataAccessor<SDBattleData>.IsLoaded)
                SaveDataAccessor<SDBattleData>.Load();
            m_SDBattleData = SaveDataAccessor<SDBattleData>.Data;
        }

        // バージョン
        m_SDBattleData.m_Ver = 101;
        // 有効
        m_SDBattleData.m_Enable = true;

        // Stores the seed used for this battle so BattleLoad can reseed BattleRandom identically.
        m_SDBattleData.m_RandomSeed = m_RandomSeed;

        // The whole init response is stored as MessagePack bytes, and BattleLoad unpacks it to
        // rebuild m_BattleData without calling the server.
        var packer = new MsgPack.ObjectPacker();
        m_SDBattleData.battleInitData = packer.Pack(battleInitData);;

        // A new battle starts with no comeback snapshot and no pending continue; BattleSave and
        // BattleSaveContinue fill these in later.
        m_SDBattleData.m_ComebackData.m_ComebackEnable = false;
        m_SDBattleData.m_ContinueEnable = false;
        SaveDataAccessor<SDBattleData>.Data = m_SDBattleData;
        SaveDataAccessor.Save(typeof(SDBattleData));
    }

    /// <summary>
    /// ローカルバトルデータを保存
    /// </summary>
    public void BattleSave()
    {
        // Takes a full snapshot of the battle (grid energy, field blocks, territory, players,
        // enemies) into the comeback data and records how many random numbers have been drawn so
        // far.
        if (m_SDBattleData == null)
        {
            if (!SaveDataAccessor<SDBattleData>.IsLoaded)
                SaveDataAccessor<SDBattleData>.Load();
            m_SDBattleData = SaveDataAccessor<SDBattleData>.Data;
        }

        // The manager fills its own part of the comeback data before the subsystem snapshots below
        // overwrite their sections.
        m_BattleManager.SetComebackData(m_SDBattleData.m_ComebackData);
        // エナジー情報
        m_SDBattleData.m_ComebackData.m_EnergyData = m_BattleManager.m_Territory.battleGrid.CreateComebackData();
        // ブロック情報
        m_SDBattleData.m_ComebackData.m_FieldData = m_BattleManager.m_Field.CreateComebackData();
        // 陣地情報
        m_SDBattleData.m_ComebackData.m_TerritoryDatas = m_BattleManager.m_Territory.CreateComebackData();
        // プレイヤー情報
        m_SDBattleData.m_ComebackData.m_PlayerData = m_BattleManager.m_PlayerManager.CreateComebackData();
        // 敵情報
        m_SDBattleData.m_ComebackData.m_EnemyData = m_BattleManager.m_EnemyManager.CreateComebackData();

        // These counters let BattleLoad replay the same number of draws after reseeding, so play
        // continues with the same random sequence.
        m_SDBattleData.m_RandomCount = BattleRandom.GetBattleCount();
        m_SDBattleData.m_RandomGridCount = BattleRandom.GetGridCount();
        m_SDBattleData.m_RandomFieldCount = BattleRandom.GetFieldCount();

        // Writes the battle save, then the user settings.
        SaveDataAccessor<SDBattleData>.Data = m_SDBattleData;
        SaveDataAccessor.Save(typeof(SDBattleData));
        // ユーザーデータ保存
        SaveUserData();
    }

    /// <summary>
    /// ローカルバトルデータの敗北状態を保存
    /// </summary>
    public void BattleSaveContinue(bool enable, bool allSaveEnable = false)
    {
        // Sets the continue flag; with allSaveEnable a full snapshot is written, otherwise only
        // the flag changes on disk.
        if (m_SDBattleData == null)
        {
            if (!SaveDataAccessor<SDBattleData>.IsLoaded)
                SaveDataAccessor<SDBattleData>.Load();
            m_SDBattleData = SaveDataAccessor<SDBattleData>.Data;
        }

        // True at the lose screen so that a resumed battle opens the continue offer; Restart and
        // BattleStartContinue write false.
        m_SDBattleData.m_ContinueEnable = enable;

        if (allSaveEnable)
        {
            BattleSave();
        }
        else
        {
            SaveDataAccessor<SDBattleData>.Data = m_SDBattleData;
            SaveDataAccessor.Save(typeof(SDBattleData));
        }
    }

    /// <summary>
    /// ローカルバトルデータを読み込み
    /// </summary>
    /// <returns>失敗した場合はfalseを返します。</returns>
    public bool BattleLoad()
    {
        // Restores a suspended battle: it loads the save, checks the version written by
        // BattleSaveServer, rebuilds the battle data from the stored init response and brings
        // BattleRandom back to the saved position. Returns false, touching nothing else, when data
        // is missing or the version does not match.
        if (!SaveDataAccessor<SDBattleData>.IsLoaded)
            SaveDataAccessor<SDBattleData>.Load();
        m_SDBattleData = SaveDataAccessor<SDBattleData>.Data;

        if (m_SDBattleData == null)
        {
            DWDebug.LogWarning("not found SDBattleData");
            return false;
        }

        if (m_SDBattleData.m_Ver != 101)
        {
            // バージョンが違う
            DWDebug.LogWarning("バージョンが違う為、読み込めません");
            return false;
        }

        // Read before any other restore step; BattleStart acts on it.
        m_ContinueEnable = m_SDBattleData.m_ContinueEnable;


        // Convert is called on the unpacked response before battleData is read from it.
        var packer = new MsgPack.ObjectPacker();
        var battleInitData = packer.Unpack<ResponseData_BattleInit>(m_SDBattleData.battleInitData);
        battleInitData.Convert();
        m_BattleData = battleInitData.battleData;

        // Reseeding here puts the generators back at the start of the saved sequence; Initialize
        // skips its own seeding for resumed battles for this reason.
        BattleRandom.Seed(m_SDBattleData.m_RandomSeed);

        // バトル乱数回数を合わせる
        for (int i = 0; i < m_SDBattleData.m_RandomCount; i++)
        {
            // The drawn values are discarded; each call only moves the battle generator forward.
            // Example: a saved m_RandomCount of 3 makes three draws, so the next draw is the
            // fourth of the sequence.
            BattleRandom.BattleRange(0, 1);
        }

        // フィールド乱数回数を合わせる
        for (int i = 0; i < m_SDBattleData.m_RandomFieldCount; i++)
        {
            // Moves the field generator forward the same way, by the saved field count.
            BattleRandom.FieldRange(0, 1);
        }

        return true;
    }

    #region HTTP Request
    // バトル初期化
    private IEnumerator RequestBattleInit()
    {
        // Asks the server for a new battle; the first callback stores the battle data and the
        // second saves the full response locally so that the battle can be resumed.
        RequestData_BattleInit req = new RequestData_BattleInit();

        yield return AppHttpRequest.Send<ResponseData_BattleInit>(APINames.BATTLE_INIT, req,
            response =>
            {
                m_BattleData = response.battleData;
            },
            null,
            (response, bytes) =>
            {
                // Receives the response object and its raw bytes; only the response is saved.
                BattleSaveServer(response);
            }
            );
    }

    // バトル準備（スタミナ消費あり）
    private IEnumerator RequestBattleReady()
    {
        // Reports the start of the battle and updates stamina and stamina shards from the returned
        // user data.
        RequestData_BattleReady req = new RequestData_BattleReady();
        yield return AppHttpRequest.Send<ResponseData_BattleReady>(APINames.BATTLE_READY, req,
            response =>
            {
                // ユーザデータ更新
                var user_data = response.user_data;
                if (user_data != null)
                {
                    RuntimeData.SetStamina(user_data.stamina, user_data.stamina_recover_sec, user_data.stamina_max);
                    RuntimeData.StaminaShardNum = user_data.stamina_shard;
                }
            }
            );
        // Set after Send returns, which moves the state machine on to BattleStart.
        m_Mode = EMode.eBattleStart;
    }

    // バトル結果
    private IEnumerator RequestBattleResult()
    {
        // パラメータ作成
        m_ResultParam = new ResultScene.ResultSceneParam();
        // Collects the result locally while the request is sent; the fields filled after the Send
        // are set even when no response arrives.
        ResultScene.ResultData result_data = new ResultScene.ResultData();

        RequestData_BattleResult req = new RequestData_BattleResult();
        // A battle resumed at the continue prompt has no result of its own: giving it up is a loss.
        req.result = (int)(m_BattleManager.result == BattleType.EResult.eNon ? BattleType.EResult.eLose : m_BattleManager.result);
        req.score = m_BattleManager.score;
        // Seconds converted to whole milliseconds: 12.345 seconds left gives 12345.
        req.clear_time = (int)(m_BattleManager.timeLeft * 1000);        //残り
        // With a countdown timer, the elapsed time is max minus left: 60 seconds max with 12.5
        // left gives 47500 ms.
        if (m_BattleManager.countType == BattleType.ECountType.eDown)
        {
            //経過タイム
            req.progress_time = (int)((m_BattleManager.battleTimeMax - m_BattleManager.timeLeft) * 1000);

            // Clamped at 0 in case the time left exceeds the maximum.
            if (req.progress_time < 0)
            {
                req.progress_time = 0;
            }
        }
        else
        {
            // -1 marks that no elapsed time is sent for this count type.
            req.progress_time = -1;
        }
        req.combo = m_BattleManager.maxComboValue;
        req.result_data = m_BattleManager.resultData;
        req.operations = "";
        // Only the enemies that have died are listed.
        req.enemy_id_list = m_BattleManager.m_EnemyManager.GetDeathEnemyIDList();

        yield return AppHttpRequest.Send<ResponseData_BattleResult>(APINames.BATTLE_RESULT, req,
            response =>
            {
                result_data.response = response;
                // The local save is deleted once the server has the result, so this battle can no
                // longer be resumed.
                SaveDataAccessor.Delete(typeof(SDBattleData));
                // ドロップ報酬　資産加算
                if (response.drop_reward_list != null)
                {
                    foreach (var reward in response.drop_reward_list)
                    {
                        AppUtil.UpdateCurrencyByItemId(reward.item_id, reward.num, true);
                    }
                }
                // ミッション報酬　資産加算
                if (response.mission_reward_list != null)
                {
                    foreach (var reward in response.mission_reward_list)
                    {
                        AppUtil.UpdateCurrencyByItemId(reward.item_id, reward.num, true);
                    }
                }
                // クリア報酬
                if (response.clear_reward_list != null)
                {
                    foreach (var reward in response.clear_reward_list)
                    {
                        AppUtil.UpdateCurrencyByItemId(reward.item_id, reward.num, true);
                    }
                }
                // 初回自信　資産加算
                if (response.first_reward_list != null)
                {
                    foreach (var reward in response.first_reward_list)
                    {
                        AppUtil.UpdateCurrencyByItemId(reward.item_id, reward.num, true);
                    }
                }

                // The sale price and money picked up are added only when positive.
                if (response.sale_price > 0)
                {
                    RuntimeData.GameMoney += response.sale_price;
                }

                if (response.pickup_money > 0)
                {
                    RuntimeData.GameMoney += response.pickup_money;
                }

                // ユーザーデータ
                var user_data = response.user_data;
                if(user_data != null)
                {
                    // Stamina values from before the update are kept for the result screen; the
                    // lines below overwrite RuntimeData with the server's values.
                    UserData u = new UserData();
                    u.stamina = RuntimeData.CurrentStamina;
                    u.stamina_max = RuntimeData.MaxStamina;
                    u.stamina_shard = RuntimeData.StaminaShardNum;
                    result_data.before_user_data = u;

                    RuntimeData.SetStamina(user_data.stamina, user_data.stamina_recover_sec, user_data.stamina_max);
                    RuntimeData.StaminaShardNum = user_data.stamina_shard;
                }

                // The present box badge is set from the server count.
                RuntimeData.PresentBoxBadgeNum = response.current_present_num;
            });
        // These fields come from local battle state and do not depend on the response.
        result_data.clear_time = m_BattleManager.timeLeft;
        // エナジー生成数
        result_data.max_energy = m_BattleManager.resultData.one_max_energy_count;
        // エナジー変換数
        result_data.damage_count = m_BattleManager.resultData.one_coin_damage_count;
        // ヘルパーデータ送る
        result_data.helper_data = m_BattleData.helperData;
        // Only the first party in the list is passed to the result screen.
        result_data.party_data = m_BattleData.partyList[0];
        // クエストタイプ
        result_data.quest_type = m_BattleData.battleData.quest_type;
        // Tells the result screen whether the battle was resumed.
        result_data.is_resume_battle = Param.is_resume_battle;

        m_ResultParam.result_data = result_data;

        // チュートリアル
        if (m_TutorialEnable)
        {
            result_data.tutorial_enable = m_TutorialEnable;
            yield return StartCoroutine(TutorialManager.SaveProgress(MainTutorialProgress.BATTLE));
        }

        // Set last, after the tutorial progress is saved, because Update leaves eResultScene as
        // soon as this becomes true.
        m_ResultSendEnable = true;
    }

    // バトルリタイア
    private IEnumerator RequestBattleRetire()
    {
        // Reports the retire to the server; the response handler does nothing, and eRetire does
        // not wait for this request to finish.
        RequestData_BattleRetire req = new RequestData_BattleRetire();

        yield return AppHttpRequest.Send<ResponseData_BattleRetire>(APINames.BATTLE_RETIRE, req,
            response =>
            {
            }
            );
    }
    #endregion
}
