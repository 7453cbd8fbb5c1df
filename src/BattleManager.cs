/*
 * Runs one battle session. BattleInit starts every asset load asynchronously and counts the
 * outstanding loads in m_ReadCount. When the count reaches zero it connects the territory, player,
 * enemy, field and touch subsystems, either fresh or from saved comeback data. After that,
 * LateUpdate drives a mode machine on m_BattleMode: ready, optional adventure scene, enemy appear,
 * main, next wave, tutorial, lose and end. Update advances the pause-aware clocks and the
 * time-stop countdown. Completed lines from BattleTouch are scored in OnPlayerArrival when the
 * character reaches their end, and the public Calc methods supply damage, heal and speed formulas
 * built on master tables scaled by 1/10000.
 */
using UnityEngine;
using VelveRix;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using AI;

///////////////////
// バトルゲーム
///////////////////
public class BattleManager : DWBehaviour
{
	//----------------------------------------
	// クラス
	//----------------------------------------
	public class LineSelect
	{
		/// <summary>
		/// Grid points of one drawn line as handed over by BattleTouch; the same list object is
		/// later passed back to BattleTouch.DeleteLine when the line is discarded or consumed.
		/// </summary>
		public List<BattleTouch.LineObject> lineList = null;
		/// <summary>
		/// OnLineOK sets this to true. OnLineNG removes the newest entry only while it is still
		/// false, and OnPlayerArrival skips all energy processing when the first queued entry is
		/// still false.
		/// </summary>
		public bool								lineEnable = false; // OKになった時点で有効になる
		
		public LineSelect(List<BattleTouch.LineObject> ls, bool en )
		{
			lineList = ls;
			lineEnable = en;
		}
	}

	/// <summary>
	/// Pairs a GameObject with a time value tagged by a timing kind; eWaitTime is the only kind the
	/// enum defines.
	/// </summary>
	public class TimingData
	{
		public enum ETiming
		{
			eWaitTime,
		}

		public GameObject						obj = null;
		public ETiming							timing = 0;
		public float							tm = 0.0f;

		public TimingData(ETiming _timing, GameObject _obj, float _tm )
		{
			timing = _timing;
			obj = _obj;
			tm = _tm;
		}
	}

	// バトルモード
	public enum EBattleMode
	{
		/// <summary>
		/// BattleInit ends in eStartWait, and LateUpdate does nothing in that mode, so the battle
		/// stays there until BattleStart or BattleRestart sets eReady. From there each mode is
		/// advanced by its Update method, which sets the next mode.
		/// </summary>
		eNon = 0,
		eStartWait = 1,
		eReady = 2,
		eReadyScene = 3,
		eEnemyAppear = 4,
		eMain = 5,
		eNextWait = 6,
		eNextScene = 7,
		eNext = 8,
		eTutorial = 9,
		eLoseEnd = 10,
		eEnd = 11,
	}

	//----------------------------------------
	/// 計算用定数
	//----------------------------------------
	private int								COMBO_LIMIT_MAX = 99999;
	/// <summary>
	/// AddCombo and SetCombo clamp combo_count into the range 0 to 99999 before they compare it
	/// with max_combo_count.
	/// </summary>
	private int								COMBO_LIMIT_MIN = 0;

	[DisplayName("バトルシーン")]
	public BattleScene						m_BattleScene = null;

	//----------------------------------------
	/// 汎用パラメータ
	//----------------------------------------
	[DisplayName("ヘッダ情報")]
	public BattleHeader						m_Header = null;
	[DisplayName("フッダ情報")]
	public BattleFooter						m_Footer = null;

	/// <summary>
	/// The three scroll speeds below are only Inspector defaults; BattleInit overwrites them with
	/// master values divided by 10000, so a scroll_speed of 15000 becomes 1.5.
	/// </summary>
	[DisplayName("スクロールスピード")]
	public float							m_ScrollSpeedDefault = 1.0f;
	[DisplayName("スクロールスピード2段階目")]
	public float							m_ScrollSpeedTwo = 5.0f;
	[DisplayName("フィールドスピード")]
	public float							m_ScrollSpeedField = 0.5f;
	/// <summary>
	/// Seconds of continuous idle input after which UpdateMain opens the start-tap hint at the
	/// territory's top cell.
	/// </summary>
	[DisplayName("何もしていない時間")]
	public float							m_NothingOverTime = 3.0f;

	/// <summary>
	/// A line hit counts as big damage when the damage is at least (int)(HpMax * rate); with HpMax
	/// 1000 and 0.4, any damage of 400 or more gets m_BattleBigDamageViewSize as its popup scale.
	/// </summary>
	[DisplayName("ビッグダメージ割合[HPでの割合]")]
	public float							m_BattleBigDamageRate = 0.4f;
	[DisplayName("ビッグダメージ表示サイズ")]
	public float							m_BattleBigDamageViewSize = 2.0f;

	[DisplayName("弱点ダメージ表示サイズ")]
	public float							m_BattleWeakDamageViewSize = 2.0f;
	[DisplayName("弱点でビッグダメージ表示サイズ")]
	public float							m_BattleWeakBigDamageViewSize = 3.0f;

	/// <summary>
	/// These delays are measured on m_BattleGameTime. UpdateMain sets m_NextGameTimer to now plus
	/// one of the two enemy delays plus m_EnemyDeadWaitTime, and the lose path adds
	/// m_PlayerLoseNextTime before eEnd.
	/// </summary>
	[DisplayName("敵倒した後、次へ時間")]
	public float							m_EnemyDeadNextTime = 3.0f;
	[DisplayName("敵倒した後、シーンがある場合の待ち時間")]
	public float							m_EnemyDeadNextSceneTime = 1.0f;
	[DisplayName("ゲームオーバー表示までの時間")]
	public float							m_PlayerLoseNextTime = 0.5f;

	[DisplayName("画面外判定サイズ")]
	public Rect								m_ScreenOutRect;
	[DisplayName("BG親")]
	public GameObject						m_ParentBG = null;
	[DisplayName("UI親オブジェクト")]
	public GameObject						m_ParentUIGame = null;

	/// <summary>
	/// Factor applied to every speed that SetScrollSpeed passes to the backgrounds and the field.
	/// </summary>
	float									m_BaseSpeed = 1.0f;
	/// <summary>
	/// Last applied background speed, already multiplied by m_BaseSpeed; SetScrollSpeed compares
	/// against it to avoid resending an unchanged speed.
	/// </summary>
	float									m_ScrollSpeed = 1.0f;

	/// <summary>
	/// Queue of drawn lines waiting to be walked by the player character. Index 0 is the line in
	/// use, new lines are appended, OnPlayerArrival removes index 0, and OnLineNG removes the
	/// newest entry.
	/// </summary>
	List<LineSelect>						m_LineSelect = new List<LineSelect>();

	/// <summary>
	/// Running statistics for the result screen. SetComebackData stores a reference to this object,
	/// and a resumed BattleInit rebuilds it from JSON.
	/// </summary>
	BattleResultData						m_ResultData = new BattleResultData();

    //逆作用率
    float                                   m_CalcRandomMin = 0.8f;
    /// <summary>
    /// Bounds of the random factor multiplied into every damage formula; BattleInit replaces both
    /// defaults with constant master values after loading.
    /// </summary>
    float                                   m_CalcRandomMax = 1.2f;
    public float                            CalcRandomMin { get { return m_CalcRandomMin; } }
    public float                            CalcRandomMax { get { return m_CalcRandomMax; } }

    // 周回用データ
    Dictionary<int, int>                     m_FieldItemDic = new Dictionary<int, int>();


    // 機雷エフェクト
    public BattleSkillSequence                       MineEffectSkillSequence { get { return m_MineEffects[0]; } }

    /// バトルゲーム用情報
	[DisplayName("プレイヤー管理情報")]
	public BattlePlayerManager				m_PlayerManager = null;
	[DisplayName("敵管理情報")]
	public BattleEnemyManager				m_EnemyManager = null;
	[DisplayName("弾管理情報")]
	public BattleBulletManager				m_BulletManager = null;
	[DisplayName("エフェクト管理情報")]
	public BattleEffectManager				m_EffectManager = null;
	[DisplayName("タッチ情報")]
	public BattleTouch						m_BattleTouch = null;

	[DisplayName("テリトリー情報")]
	public BattleTerritory					m_Territory = null;
	[DisplayName("フィールド情報")]
	public BattleField						m_Field = null;

	[DisplayName("スキル効果リスト")]
	public BattleSkillTraitListController	m_SkillTraitController = null;

	/// オブジェクトへのポインタ
	[DisplayName("固定ダメージ表示位置")]
	public GameObject						m_ObjTargetDamage = null; //固定ダメージ表示先オブジェクト
	[DisplayName("回復エナジー飛ばし先")]
	public GameObject						m_ObjTargetHeal = null; //回復エナジー表示先オブジェクト
	[DisplayName("タイムアイテム飛ばし先")]
	public GameObject						m_ObjTargetTime = null; //タイムアイテム表示先オブジェクト
	[DisplayName("コインアイテム飛ばし先")]
	public GameObject						m_ObjTargetCoin = null; //コインアイテム表示先オブジェクト
	[DisplayName("敵ドロップアイテム飛ばし先")]
	public GameObject						m_ObjTargetEnemyDrop = null; //敵アイテム飛ばし先オブジェクト
	[DisplayName("敵体力バー飛ばし先")]
	public GameObject						m_ObjTargetEnemyBar = null; //敵体力バー飛ばし先オブジェクト

	/// マスタ
	private BattleData						m_BattleData = null; //バトルデータ

	EBattleMode 							m_BattleMode = EBattleMode.eNon;
	BattleBG[]								m_BGList = null;
	GameObject 								m_StageBG = null;
	/// <summary>
	/// Current scroll state. SetScrollEnable resends it to the backgrounds only when it changes or
	/// absoluteEnable is set, and tutorial step e06 waits while it is true.
	/// </summary>
	bool									m_ScrollEnable = false;
	/// <summary>
	/// Zero-based wave index; windows and result data show m_Round+1, so the last wave is reached
	/// when m_Round+1 equals m_LastRound.
	/// </summary>
	int 									m_Round = 0;		//現在ラウンド
	int										m_LastRound = 0;	//ラストラウンド
	/// <summary>
	/// Update feeds these clocks with m_DeltaTime. m_BattleTime runs only in eMain or eTutorial,
	/// m_BattleGameTime runs in every unpaused frame, and m_BattleEnemyTime is m_BattleTime minus
	/// the total time-stop.
	/// </summary>
	float									m_BattleTime = 0.0f;
	float									m_BattleTimeMax = 0.0f;
	float									m_BattleGameTime = 0.0f;
	float									m_BattleEnemyTime = 0.0f;
	/// <summary>
	/// Remaining seconds of a time-stop. While it is positive, enemy bullets are paused every frame
	/// and StartCount and ResumeCount leave the countdown alone.
	/// </summary>
	float									m_StopTimer = 0.0f;
	float									m_TotalStopTime = 0.0f;
	/// <summary>
	/// Time-stop seconds carried over a wave break or a save. ResetStopTimer stores the remainder
	/// here, and SetNextStopTimer reapplies it when play resumes.
	/// </summary>
	float									m_NextStopTimer = 0.0f;
	float									m_DeltaTime = 0.0f;
	/// <summary>
	/// Deadline on m_BattleGameTime that UpdateNextWait, UpdateNext and UpdateLoseEnd wait for
	/// before they act.
	/// </summary>
	float									m_NextGameTimer = 0.0f;
	BattleType.EResult						m_Result = BattleType.EResult.eNon;
	int 									m_Score = 0;
	bool									m_PauseEnable = false;
	/// <summary>
	/// False until UpdateMain first creates the time-over warning; its negation is passed along, so
	/// only the first call after a start or restart receives true.
	/// </summary>
	bool									m_FirstScreenTimeOverEnable = false;
	/// <summary>
	/// Set while the start-tap hint is shown, so that the window is created once per idle period
	/// rather than every frame.
	/// </summary>
	bool									m_NothingEnable = false;
	float									m_NothingTime = 0.0f;
	float									m_TotalNothingTime = 0.0f;
	BattleType.ECountType					m_CountType = BattleType.ECountType.eDown;
	/// <summary>
	/// Number of DWResources loads still pending. Each load helper increments it before the request
	/// and decrements it in the callback, and BattleInit yields frames until it is back to zero.
	/// </summary>
	int										m_ReadCount = 0;

	/// <summary>
	/// Stays null when the AI file is missing or cannot be read; the enemy manager receives it as
	/// it is.
	/// </summary>
	AI.AIControl							m_AIEnemyCtrl = null;

	/// <summary>
	/// Copied from battle master data. Only the value 1 makes line hits deal damage and erase
	/// hand-drawn lines in OnLineHit.
	/// </summary>
	int 									m_DamageRule = 0;
	/// <summary>
	/// Real time at start or restart; SetMainEnd turns the elapsed time into play_time in
	/// milliseconds.
	/// </summary>
	float 									m_RealStartTime = 0.0f;

	// ハンドからのエナジー発動関係
	bool									m_EnergyGetEnable = false;
	/// <summary>
	/// Set by field item kind 5. On the next arrival, every enabled energy object whose attribute
	/// equals this number, or every one when the number is 0, is collected as if it were enclosed,
	/// and then the flag is cleared.
	/// </summary>
	int										m_EnergyGetNo = 0;

	/// <summary>
	/// Set by BattleRestart so that the next UpdateReady skips the appear scene, unpauses and goes
	/// straight to eMain.
	/// </summary>
	bool									m_ContinueEnable = false;
	/// <summary>
	/// Adventure scene that UpdateNextWait plays after an enemy falls; null when the enemy has
	/// none.
	/// </summary>
	string									m_DeadSceneName = null;

	/// <summary>
	/// Added to the stage background the first time a time-stop begins and reused for later stops.
	/// </summary>
	BattleStopTimerController 				m_StopTimerCtrl = null;


	// スキル関係
	bool									m_SkillEnable = false;


	// 地雷
	BattleSkillSequence[]					m_MineEffects = null;


	// チュートリアル用
	public enum TUTORIAL
	{
		/// <summary>
		/// UpdateTutorial sets every transition explicitly, so the numbers only order the steps.
		/// eWait parks the machine until an adventure script ends and m_TutorialNextNo is taken
		/// over.
		/// </summary>
		e01 = 0,
		e02 = 10,
		e03 = 20,
		e04 = 30,
		e04a = 31,
		e05 = 40,
		e05a = 50,
		e06 = 51,
		e06a = 52,
		e07 = 60,
		e07a =61,
		e08 = 70,
		e08a = 71,
		e08b = 72,
		e09 = 80,
		e09a = 81,
		e09b = 82,
		e10 = 90,
		e11 = 100,
		e11a = 101,
		e11b = 102,
		e11c = 103,

		eEnd = 998,
		eWait = 999,
	}

	/// <summary>
	/// Current tutorial step; SetTutorialPlay switches it to eWait and stores the real next step in
	/// m_TutorialNextNo.
	/// </summary>
	TUTORIAL								m_TutorialNo = TUTORIAL.e01;
	TUTORIAL								m_TutorialNextNo = TUTORIAL.e01;
	/// <summary>
	/// Gate for leaving eWait. yieldSetTutorialPlay sets it to its nextEnable argument once the
	/// script starts, and SetTutorialNext can set it later.
	/// </summary>
	bool									m_TutorialNextEnable = false;
	float									m_TutorialWait = 0.0f;
	/// <summary>
	/// Snapshot of a counter (lines OK, boxed count, hit, heal or attack count) taken as a step
	/// begins. The following step waits until the live counter exceeds it.
	/// </summary>
	int										m_TutorialMarkParam = 0;
	/// <summary>
	/// Animations that OpenTutorialEnergyBlink adds; CloseTutorialEnergyBlink stops and removes
	/// them.
	/// </summary>
	Animation[]								m_TutorialBlinkAnims = null;


	//敵の倒した待ち
	float									m_EnemyDeadWaitTime = 0.0f;


	//----------------------------------------
	// プロパティ
	//----------------------------------------
	public BattleData battleData {get{return m_BattleData;}}
	public BattleScene battleScene {get{return m_BattleScene;}}

	public EBattleMode battleMode {get{return m_BattleMode;}}
	public float battleTime {get{return m_BattleTime;}}
	public float battleGameTime {get{return m_BattleGameTime;}}
	public float battleEnemyTime {get{return m_BattleEnemyTime;}}

	public float deltaTime {get{return m_DeltaTime;}}

	public float battleTimeMax {get{return m_BattleTimeMax;}}
	public float totalNothingTime {get{return m_TotalNothingTime;}}

	public float baseSpeed {get{return m_BaseSpeed;}}
	public bool isPause {get{return m_PauseEnable;}}
	public BattleType.ECountType countType {get{return m_CountType;}}

	public int round {get{return m_Round;}}

	public Vector3 scrollPosition {get{return m_Territory.battleGrid.transform.localPosition;}}

	public BattleType.EResult result {get{return m_Result;}}
	public int score {get{return m_Score;}}

	public float timeLeft { get { return m_Header.TimeDisp.TimeLeft; } }

	public int maxComboValue { get { return m_ResultData.max_combo_count; } }

	public BattleResultData resultData { get { return m_ResultData; } }

	//
	public void Awake()
	{
	}

	/// <summary>
	/// Coroutine that prepares a battle. It starts every asset load, yields until m_ReadCount is
	/// zero, then hands the filled pools and callbacks to the subsystems. If the comeback data has
	/// m_ComebackEnable set, it restores round, timer, footer counters and all subsystem state from
	/// that data. It ends in eStartWait, so BattleStart must be called next.
	/// </summary>
	public IEnumerator BattleInit( BattleData battleData, SDBattleData.BattleComeback comebackData )
	{
		this.m_BattleData = battleData;

		m_Header.SetData( OnClickPause );
		m_Footer.SetData( battleData.unitList, battleData.friendUnit, OnClickUnitSkill, OnPressUnitSkill, OnReleaseUnitSkill );

		m_DamageRule = battleData.battleData.damage_rule;

		{ // カウントタイマーの設定
			// count_type chooses between a countdown starting at battle_time and a count-up
			// starting at zero; later timer code checks m_CountType to add or subtract time.
			m_CountType = (BattleType.ECountType)battleData.battleData.count_type;
			if( m_CountType == BattleType.ECountType.eDown )
			{
				m_Header.TimeDisp.SetCount( battleData.battleData.battle_time, CmnTimer.ECountType.eDown, false, false );
			}
			else
			{
				m_Header.TimeDisp.SetCount( 0.0f, CmnTimer.ECountType.eUp, false, false );
			}
		}

		//コイン、経験表示の初期値
		m_Footer.MoneyDisp.SetItemNum( 0 );
		m_Footer.ItemDisp.SetItemNum( 0 );
		// Quest type 4 shows the ranking point counter with its icon and hides the short point
		// counter; every other type does the reverse. A bonus flag sets a color tag on the text of
		// the counter being shown.
		if(battleData.battleData.quest_type == 4)
		{
			if(battleData.event_point_bonus)
			{
				m_Footer.EventItemDisp.TextColor = "[FFED00FF]";
			}
			m_Footer.EventItemDisp.SetIconSprite( AppUtil.GetRankingPointIconpriteName( battleData.point_icon_id ) );
			m_Footer.EventItemDisp.SetItemNum( 0 );
			m_Footer.EventItemDisp.gameObject.SetActive(true);
			m_Footer.EventShortDisp.gameObject.SetActive(false);
		}
		else
		{
			if(battleData.short_point_bonus)
			{
				m_Footer.EventShortDisp.TextColor = "[FFED00FF]";
			}
			m_Footer.EventShortDisp.SetItemNum( 0 );
			m_Footer.EventShortDisp.gameObject.SetActive(true);
			m_Footer.EventItemDisp.gameObject.SetActive(false);
		}


		//バトル時間
		m_BattleTimeMax = battleData.battleData.battle_time;

		// スクロールスピード
		m_ScrollSpeedDefault = battleData.battleData.scroll_speed / 10000.0f;
		// Master speeds are stored multiplied by 10000, so a scroll_speed_max of 50000 becomes
		// 5.0.
		m_ScrollSpeedTwo = battleData.battleData.scroll_speed_max / 10000.0f;
		m_ScrollSpeedField = battleData.battleData.field_speed / 10000.0f;

		// BGのロード
		m_ReadCount++;
		// The background load is counted in m_ReadCount, so the wait loop below also waits until
		// m_StageBG has been instantiated under m_ParentBG.
		DWResources.Load<GameObject>( BattleType.FOLDER.GetBattleMapFolder(battleData.mapData.resource), (_path, obj) =>
		{
			m_StageBG = ObjectManager.Instantiate<GameObject>(obj, m_ParentBG.transform);
			m_ReadCount--;
		}, true );


		// エナジーのプール
		BattleGrid.EnergyData[]	energyDatas = new BattleGrid.EnergyData[battleData.energySetDataList.Length];
		// energyDatas follows the order of energySetDataList. Each entry gets the rate of the
		// first set entry with the same attribute, and the debris record with the matching
		// debris_id or null.
		int edCount = 0;
		foreach( BattleEnergySetMaster ed in battleData.energySetDataList )
		{
			energyDatas[edCount] = new BattleGrid.EnergyData((BattleType.EGridAttribute)ed.attribute, GetGridAttributeRate(battleData.energySetDataList, (BattleType.EGridAttribute)ed.attribute), SearchDebrisID( battleData.debrisDataList, ed.debris_id ));

			string resourceName = ed.resource;
			// Blank cells get no prefab. Recovery and both plain debris kinds fall back to a fixed
			// prefab name when resource is empty, and mine and rotary blade always use fixed
			// prefabs. For other attributes with an empty resource, the name is built from the
			// attribute number with two digits, so attribute 3 gives Battle_EnergyIcon_03.
			switch((BattleType.EGridAttribute)ed.attribute)
			{
			// 空
			case BattleType.EGridAttribute.eBlank:
				energyDatas[ edCount ].SetAsset( null );
				break;

			// 回復
			case BattleType.EGridAttribute.eRecovery:
				if(string.IsNullOrEmpty(resourceName))
				{
					resourceName = "Battle_EnergyIcon_11";
				}
				LoadEnergy("Prefabs/Battle/Object/"+ resourceName, energyDatas[ edCount ]);
				break;

			// 壊せる障害物
			case BattleType.EGridAttribute.eDebris1:
				if(string.IsNullOrEmpty(resourceName))
				{
					resourceName = "Battle_ObstacleItem_01";
				}
				LoadEnergy("Prefabs/Battle/Object/" + resourceName, energyDatas[edCount]);
				break;

			// 壊せない障害物
			case BattleType.EGridAttribute.eDebris2:
				if (string.IsNullOrEmpty(resourceName))
				{
					resourceName = "Battle_ObstacleItem_02";
				}
				LoadEnergy("Prefabs/Battle/Object/" + resourceName, energyDatas[edCount]);
				break;

			// Mine
			case BattleType.EGridAttribute.eDebrisMine:
				LoadEnergy("Prefabs/Battle/Object/Battle_ObstacleItem_03", energyDatas[edCount]);
				// Only the first mine entry loads the shared mine effect, into slot 0, which is
				// the slot MineEffectSkillSequence returns.
				if (m_MineEffects == null)
				{
					m_MineEffects = new BattleSkillSequence[1];
					LoadSkill(BattleType.FOLDER.GetBattleSkillFolder("skill_enemy_slash_obstacle"), m_MineEffects, 0, 0, -1);
				}
				break;

			// Blade
			case BattleType.EGridAttribute.eDebrisRotaryBlade:
				LoadEnergy("Prefabs/Battle/Object/Battle_ObstacleItem_04", energyDatas[edCount]);
				break;

			// 通常
			default:
				if(string.IsNullOrEmpty(resourceName))
				{
					resourceName = ed.attribute.ToString("00");
					LoadEnergy("Prefabs/Battle/Object/Battle_EnergyIcon_" + resourceName, energyDatas[ edCount ]);
				}
				else
				{
					LoadEnergy("Prefabs/Battle/Object/" + resourceName, energyDatas[ edCount ]);
				}
				break;
			}

			edCount++;
		}

		// プレイヤーのスキル攻撃プール
		BattleSkillSequence[] playerAttackList = new BattleSkillSequence[11];
		// Slots 0 to 5 load attack effects whose folder names end in the two-digit index, and slot
		// 6 loads the heal effect; slots 7 to 10 of the 11-slot array are never filled.
		for(int ii = 0; ii <= 6; ++ii )
		{
			if (ii == 6)
			{
				LoadSkill(BattleType.FOLDER.GetBattleSkillFolder("skill_player_heal_01"), playerAttackList, ii, 0 , -1);
			}
			else
			{
				LoadSkill(BattleType.FOLDER.GetBattleSkillFolder("skill_player_attack_01_")+ii.ToString("00"), playerAttackList, ii, 0 , -1);
			}
		}

		// プレイヤーのスキルプール
		BattleSkillSequence[] playerSkillList = new BattleSkillSequence[battleData.unitList.Length + 1];
		// One slot per unit plus a last slot for the friend unit. A null unit, or a skill without
		// effect_resource, leaves its slot null.
		for (int ii = 0; ii < battleData.unitList.Length; ++ii)
		{
			if (battleData.unitList[ii] != null)
			{
				SkillData skillData = battleData.unitList[ii].NormalSkillData;
				if(!string.IsNullOrEmpty(skillData.LevelMaster.effect_resource))
				{
					LoadSkill(BattleType.FOLDER.GetBattleSkillFolder(skillData.LevelMaster.effect_resource), playerSkillList, ii, skillData.LevelMaster.skill_id, skillData.LevelMaster.trait_id);
				}
			}
		}

		if (battleData.friendUnit != null)
		{
			SkillData friendSkillData = battleData.friendUnit.NormalSkillData;
			if (!string.IsNullOrEmpty(friendSkillData.LevelMaster.effect_resource))
			{
				LoadSkill(BattleType.FOLDER.GetBattleSkillFolder(friendSkillData.LevelMaster.effect_resource), playerSkillList, battleData.unitList.Length, friendSkillData.LevelMaster.skill_id, friendSkillData.LevelMaster.trait_id);
			}
		}


		// 敵の攻撃プール(スペル攻撃用)
		BattleSkillSequence[] enemyAttackSpecials = new BattleSkillSequence[1];
		// Single special attack effect for enemies; it is handed to the enemy manager separately
		// from the per-bullet pool.
		LoadSkill(BattleType.FOLDER.GetBattleSkillFolder("skill_enemy_slash"), enemyAttackSpecials, 0, 0, -1);

		// 敵の攻撃プール
		BattleSkillSequence[] enemyAttacks = null;
		// The enemy attack pool is indexed like bulletDataList, and each slot is initialised with
		// that bullet's bullet_id and trait_id when its load completes.
		if ( battleData.bulletDataList != null )
		{
			enemyAttacks = new BattleSkillSequence[battleData.bulletDataList.Length];
			for (int ii = 0; ii < battleData.bulletDataList.Length; ++ii)
			{
				LoadSkill(BattleType.FOLDER.GetBattleSkillFolder(battleData.bulletDataList[ii].resource), enemyAttacks, ii, battleData.bulletDataList[ii].bullet_id, battleData.bulletDataList[ii].trait_id);
			}
		}

		// デブリの攻撃プール
		BattleSkillSequence[] debrisAttacks = null;
		if ( battleData.debrisBulletDataList != null )
		{
			debrisAttacks = new BattleSkillSequence[battleData.debrisBulletDataList.Length];
			for (int ii = 0; ii < battleData.debrisBulletDataList.Length; ++ii)
			{
				LoadSkill(BattleType.FOLDER.GetBattleSkillFolder(battleData.debrisBulletDataList[ii].resource), debrisAttacks, ii, battleData.debrisBulletDataList[ii].bullet_id, battleData.debrisBulletDataList[ii].trait_id);
			}
		}
		// The bullet manager receives the array now; its slots are filled by the pending load
		// callbacks, all of which finish before the wait loop below ends.
		m_BulletManager.SetData( this, debrisAttacks );


		//キャラクターのデータを生成
		m_PlayerManager.Init( battleData.unitList, battleData.friendUnit, battleData.unitList[0].Attribute ); //見た目上の１体目のキャラクターを先頭にする。


		//敵のデータ生成
		BattleEnemy.EnemyData[] enemyDatas = null;
		// Enemies are sorted by ascending order_no before their data is built, so wave order
		// follows order_no. The drop flag and the highest drop rarity are looked up by the same
		// order_no.
		if ( battleData.enemyDataList != null )
		{
			Array.Sort( battleData.enemyDataList, (BattleEnemyData x, BattleEnemyData y) => {
				return x.order_no - y.order_no;
			} );
			enemyDatas = new BattleEnemy.EnemyData[battleData.enemyDataList.Length];
			for( int ii = 0; ii < battleData.enemyDataList.Length; ++ii )
			{
				enemyDatas[ii] = new BattleEnemy.EnemyData(battleData.enemyDataList[ii], BattleEnemy.EAppearType.eNext, CheckDropItem(battleData.battleDropList, battleData.enemyDataList[ii].order_no), CheckDropItemRarity(battleData.battleDropList, battleData.enemyDataList[ii].order_no));
				LoadEnemy(enemyDatas[ii]);
			}
		}

		//フィールドアイテムのプール
		BattleField.FieldItemAssetData[]	fieldItemDatas = new BattleField.FieldItemAssetData[battleData.fieldItemDataList.Length];
		// Field item assets are loaded from their resource names into parallel FieldItemAssetData
		// entries.
		for( int ii = 0; ii < battleData.fieldItemDataList.Length; ++ii )
		{
			fieldItemDatas[ii] = new BattleField.FieldItemAssetData("fieldItem", battleData.fieldItemDataList[ii]);
			LoadFieldItem("Prefabs/Battle/Object/" + battleData.fieldItemDataList[ii].resource, fieldItemDatas[ ii ] );
		}

		// AIファイルのロード
		LoadAI( BattleType.FOLDER.BATTLE_AI + BattleType.AIName.AI_ENEMY );
	
		// Yields one frame at a time while any load is pending. Once m_ReadCount reaches zero,
		// every callback has run, so the pools, assets and m_AIEnemyCtrl are ready for the code
		// below.
		bool			readEnable = true;
		do
		{
			if( m_ReadCount > 0 )
			{
				yield return null ;
			}
			else
			{
				readEnable = false;
			}
		}
		while( readEnable );

		//エナジーボスデータ
		int						ii_num = battleData.energyPatternDataList.Length;
		// Each pattern takes its rate from the map's energy_pattern_rates scaled by 1/10000.
		// Patterns past the end of that array, or with no array at all, get rate 0.
		BattleGrid.BattleEnergyMaster[] energyMasterList = new BattleGrid.BattleEnergyMaster[ii_num];
		for( int ii = 0; ii < ii_num; ++ii )
		{
			if (battleData.mapData.energy_pattern_rates != null && battleData.mapData.energy_pattern_rates.Length > ii)
			{
				energyMasterList[ii] = new BattleGrid.BattleEnergyMaster( battleData.energyPatternDataList[ii], battleData.mapData.energy_pattern_rates[ii] / 10000.0f );
			}
			else
			{
				energyMasterList[ii] = new BattleGrid.BattleEnergyMaster( battleData.energyPatternDataList[ii], 0 );
			}
		}


		//ライン用コールバック
		BattleTouch.LineFunc	func = new BattleTouch.LineFunc();
		// Touch events reach this class only through these callbacks: starting, completing,
		// failing, being hit, or cancelling a line.
		func.funcLineStart = OnLineStart;
		func.funcLineNext = OnLineNext;
		func.funcLineOK = OnLineOK;
		func.funcLineNG = OnLineNG;
		func.funcLineHit = OnLineHit;
		func.funcLineCancel = OnLineCancel;
		m_BattleTouch.SetData( func );

    	// Resume path: restores what SetComebackData captured. The time display is set straight to
    	// m_TimeLeft in either count direction, and each subsystem receives its own saved block.
    	if( comebackData != null && comebackData.m_ComebackEnable )
    	{
    		m_Round = comebackData.m_Round;
    		m_NextStopTimer = comebackData.m_NextStopTimer;

			if( m_CountType == BattleType.ECountType.eDown )
			{
				m_Header.TimeDisp.SetCount( comebackData.m_TimeLeft, CmnTimer.ECountType.eDown, false, false );
			}
			else
			{
				m_Header.TimeDisp.SetCount( comebackData.m_TimeLeft, CmnTimer.ECountType.eUp, false, false );
			}
			m_Footer.MoneyDisp.SetItemNum( comebackData.m_MoneyValue );
			m_Footer.ItemDisp.SetItemNum( comebackData.m_ItemValue );
			m_Footer.EventShortDisp.SetItemNum( comebackData.m_ShortPointValue );
			m_Footer.EventItemDisp.SetItemNum( comebackData.m_PointValue );

			m_Territory.SetResumeData( energyDatas, energyMasterList, OnNewEnergyData, comebackData, this );
    		m_PlayerManager.SetData( this, playerAttackList, playerSkillList, OnPlayerArrival );
    		m_PlayerManager.SetComeback( comebackData.m_PlayerData );
			m_LastRound = m_EnemyManager.SetData( this, m_BulletManager, enemyDatas, enemyAttacks, enemyAttackSpecials, m_AIEnemyCtrl, comebackData.m_EnemyData );

			m_Field.SetData( this, fieldItemDatas, m_ScrollSpeedField, comebackData.m_FieldData );

			// Refreshes the HP bar from the restored player state with zero damage and zero
			// animation time, so no damage flash appears on resume.
			SetPlayerHp( m_PlayerManager.m_Present.m_Hp, m_PlayerManager.m_Present.m_HpMax, 0, 0.0f );

			// 再開データ再生成
			string strDataResult = JsonMapper.ToJson(comebackData.m_ResultData);
			m_ResultData = JsonMapper.ToObject(strDataResult, typeof(BattleResultData)) as BattleResultData;

			// A restored combo above zero reopens the combo popup so the display matches the saved
			// count.
			if( m_ResultData.combo_count > 0 ) {
			    m_BattleScene.OpenComboPopup(m_ResultData.combo_count);
            }
        }
        else
		{
            // Fresh start: the tutorial flag is passed to the territory, and enemy and field get
            // null in place of resume data.
            m_Round = 0;
            m_Territory.SetData(energyDatas, energyMasterList, OnNewEnergyData, m_BattleScene.tutorialEnable, this);
            m_PlayerManager.SetData( this, playerAttackList, playerSkillList, OnPlayerArrival );
			m_LastRound = m_EnemyManager.SetData( this, m_BulletManager, enemyDatas, enemyAttacks, enemyAttackSpecials, m_AIEnemyCtrl, null );

			m_Field.SetData( this, fieldItemDatas, m_ScrollSpeedField, null );
		}

		// Creates the HP screen window and a placeholder round window; BattleStart replaces the
		// round window with real stage and enemy names.
		m_BattleScene.CreateScreenHpWindow( m_ParentUIGame.transform );
		m_BattleScene.CreateRoundWindow( string.Empty, string.Empty, 1, 1, false );

		// アドベンチャーバトルリソース等のALLロード フルオートシステムで使用
		yield return AdvManager.Load();

		// These constants replace the 0.8 and 1.2 defaults of the damage random range.
		m_CalcRandomMax = MasterDataManager.GetConstantMaster<float>("battle_calc_random_max");
		m_CalcRandomMin = MasterDataManager.GetConstantMaster<float>("battle_calc_random_min");

		// The scroll-speed button follows the scene setting and is disabled during the tutorial.
		m_Footer.SetPressScrollButton( battleScene.scrollButtonEnable );
		m_Footer.PressScrollButtonFunc = OnScrollPressButton;
		if( m_BattleScene.tutorialEnable )
		{
			m_Footer.SetScrollButtonEnable( false );
		}

		if( m_SkillTraitController )
		{
			m_SkillTraitController.SetData( this );
		}

		// All setup is done; the battle now waits in eStartWait for BattleStart.
		m_BattleMode = EBattleMode.eStartWait;
	}

	/// <summary>
	/// Forwards the footer scroll button's pressed state to the scene; CalcScroll reads the same
	/// state every frame to choose the speed.
	/// </summary>
	private void OnScrollPressButton()
	{
		battleScene.SetScroll( m_Footer.IsPressScrollButton );
	}

	/// エナジーリソースの読み込み
	void LoadEnergy(string prefabName, BattleGrid.EnergyData energy )
	{
		// Incrementing before the request keeps the count balanced even if the callback runs
		// before Load returns. The other load helpers follow the same pattern.
		m_ReadCount++;
		DWResources.Load<GameObject>( prefabName, (_path, obj) => 
		{
			energy.SetAsset( obj );
			m_ReadCount--;
		}, true );
	}

	/// 敵リソースの読み込み
	void LoadEnemy(BattleEnemy.EnemyData enemyData)
	{
		//敵オーバーライドオブジェクトから読み込み
		m_ReadCount++;
		// The enemy prefab is attached to its EnemyData when the load completes.
		DWResources.Load<GameObject>( "Prefabs/Battle/Enemy/"+ enemyData.data.resource, (_path, obj) => 
		{
			enemyData.SetAsset( obj );
			m_ReadCount--;
		}, true );
	}

	/// スキルリソースの読み込み
	void LoadSkill(string prefabName, BattleSkillSequence[] skills, int no, int bullet_id, int trait_id )
	{
		//プレイヤー画像ファイルから読み込み
		m_ReadCount++;
		// On success the prefab is instantiated under the bullet manager, and its
		// BattleSkillSequence is stored at skills[no] and given the ids. On failure the slot stays
		// null and a warning is logged. The counter is decremented in both cases, so the wait in
		// BattleInit still ends.
		DWResources.Load<GameObject>( prefabName, (_path, obj) => 
		{
			if (obj != null)
			{
				GameObject skillObj = ObjectManager.Instantiate(obj);
				skillObj.transform.SetParent(m_BulletManager.transform, false);
				skills[no] = skillObj.GetComponent<BattleSkillSequence>();
				skills[no].SetData(this, bullet_id, trait_id);
			}
			else
			{
				DWDebug.LogWarning("スキルリソースが読めませんでした。 = " + prefabName);
			}
			m_ReadCount--;
		}, true );
	}

	/// フィールドアイテムリソースの読み込み
	void LoadFieldItem(string prefabName, BattleField.FieldItemAssetData fieldItemData )
	{
		// Stores the loaded field item prefab on its asset data entry.
		m_ReadCount++;
		DWResources.Load<GameObject>( prefabName, (_path, obj) => 
		{
			fieldItemData.SetAsset( obj );
			m_ReadCount--;
		}, true );
	}

	/// AIの読み込み （AIがない場合はdefaultで動作させる）
	public void LoadAI( string resourceName )
	{
		// nullの場合はデフォールトで動作させる
		if ( resourceName == null )
		{
			DWDebug.LogWarning( "AIファイルが指定されていません、defaultで動作させます。" );
			return;
		}

		//敵AI用のファイルを読み込み
		m_ReadCount++;
		// A null name returns before m_ReadCount is touched. Otherwise AIReader parses the text
		// asset's bytes. A null result, a missing asset, or a NullReferenceException while reading
		// only logs a warning and leaves m_AIEnemyCtrl null.
		DWResources.Load<TextAsset>( resourceName, (_path, txt) => 
		{
			if ( txt != null )
			{
				AIReader			reader = new AIReader( );
				try
				{
					AIInfo				info = reader.ReadAI( txt.bytes );

					if ( info == null )
					{
						DWDebug.LogWarning( "AIファイルではありません。 : " + resourceName );
					}
					else
					{
						//独自AIクラス作成 ここでAIファイルを含んでいるクラスになる。
						m_AIEnemyCtrl = new AIControl( info );
					}
				}
				catch( NullReferenceException )
				{
					DWDebug.LogWarning( "AIファイルの解凍に失敗しました。zip形式のファイルではありません。 : " + resourceName );
				}
			}
			else
			{
				DWDebug.LogWarning( "AIファイルがありません、defaultで動作させます。 : " + resourceName );
			}
			m_ReadCount--;
		}, true );
	}

	/// アイテムドロップ設定があるか
	bool CheckDropItem( BattleDrop[] drops, int order_no )
	{
		// True when any drop for this order_no has a positive item_id; null drops give false.
		if ( drops != null )
		{
			foreach( BattleDrop drop in drops )
			{
				if( drop.enemy_order_no == order_no && drop.item_id > 0 )
				{
					return true;
				}
			}
		}
		return false;
	}

	/// ドロップ設定のレアリティを返す
	int CheckDropItemRarity( BattleDrop[] drops, int order_no )
	{
		// Highest drop_rarity among drops for this order_no that have a positive item_id, or 0
		// when there are none; rarities 2 and 4 give 4.
		int result = 0;
		if ( drops != null )
		{
			foreach( BattleDrop drop in drops )
			{
				if( drop.enemy_order_no == order_no && drop.item_id > 0 )
				{
					if ( result < drop.drop_rarity )
					{
						result = drop.drop_rarity;
					}
				}
			}
		}
		return result;
	}

	// ドロップアイテムを返す
	public BattleDrop[] GetObtainDropItem( BattleDrop[] drops )
	{
		// Keeps drops with a positive item_id whose enemy order_no the enemy manager reports as
		// dead. Null input gives an empty array.
		List<BattleDrop>		results = new List<BattleDrop>();
		if ( drops != null )
		{
			foreach( BattleDrop drop in drops )
			{
				if ( drop.item_id > 0 && m_EnemyManager.CheckDeathEnemyOrderNo( drop.enemy_order_no ) )
				{
					results.Add( drop );
				}
			}
		}

		return results.ToArray( );
	}
	
	//属性から補正値を返す。
	float GetGridAttributeRate( BattleEnergySetMaster[] setDatas, BattleType.EGridAttribute gridAttribute )
	{
		// Returns the rate of the first entry with this attribute, or 0 when none matches, so set
		// entries that share an attribute all use the first entry's rate.
		foreach( BattleEnergySetMaster setData in setDatas )
		{
			if( setData.attribute == (int)gridAttribute )
			{
				return setData.rate;
			}
		}
		return 0;
	}

	//エナジー属性と能力属性チェック検証
	public bool CheckAttribute( BattleType.EGridAttribute gridAttribute, int attribute )
	{
		// Blank, recovery and all four debris kinds never match any character. Every other grid
		// attribute matches only when its numeric value equals the character's attribute.
		if( gridAttribute == BattleType.EGridAttribute.eBlank )
		{ //空
			return false;
		}

		if( gridAttribute == BattleType.EGridAttribute.eRecovery )
		{ //回復
			return false;
		}

		if (gridAttribute == BattleType.EGridAttribute.eDebris1)
		{ // 障害物
			return false;
		}

		if (gridAttribute == BattleType.EGridAttribute.eDebris2)
		{ // 障害物２
			return false;
		}

		if (gridAttribute == BattleType.EGridAttribute.eDebrisMine)
		{ // 機雷
			return false;
		}

		if (gridAttribute == BattleType.EGridAttribute.eDebrisRotaryBlade)
		{ // 回転刃
			return false;
		}

		// 同じ属性
		if ((int)gridAttribute == attribute)
		{
			return true;
		}
		return false;
	}

	// Debrisの検索
	BattleDebrisData SearchDebrisID(BattleDebrisData[] debrisList, int id )
	{
		// Linear search for the first non-null debris whose debris_id equals id; a null list or no
		// match gives null.
		if (debrisList != null)
		{
			for (int ii = debrisList.Length, ii2 = 0; ii2 < ii; ++ii2)
			{
				if(debrisList[ii2] != null && debrisList[ii2].debris_id == id)
				{
					return debrisList[ii2];
				}
			}
		}
		return null;
	}

	/// コンティニューの場合はこの情報をセットする
	public void SetComebackData( SDBattleData.BattleComeback comeback )
	{
		// Snapshots round, pending time-stop, time left, the four footer counters and a reference
		// to the live result data. It also marks the record enabled so that BattleInit takes the
		// resume path.
		comeback.m_ComebackEnable = true;
		comeback.m_Round = m_Round;
		comeback.m_NextStopTimer = m_NextStopTimer;
		comeback.m_TimeLeft = timeLeft;
		comeback.m_MoneyValue = m_Footer.MoneyDisp.Value;
		comeback.m_ItemValue = m_Footer.ItemDisp.Value;
		comeback.m_ShortPointValue = m_Footer.EventShortDisp.Value;
		comeback.m_PointValue = m_Footer.EventItemDisp.Value;
		comeback.m_ResultData = m_ResultData;
	}

	/// バトル開始前に実行
	public void BattleReady( )
	{
		// The background list is collected here. SetBGData, SetScrollEnable and SetScrollSpeed
		// skip the backgrounds until this has run.
		m_BGList = GetComponentsInChildren<BattleBG>();

		//パラメータの設定
		SetBGData();

		// 最初は手前に配置するため、即切り替えで最初の設定を行う
		SetScrollEnable( true, true, true );
		// Enabling and then disabling with the absolute flags makes backgrounds and field apply
		// both states at once, leaving everything stopped in its start position.
		SetScrollEnable( false, true, false );
	}

	/// １回目のバトル開始後に実行
	public void BattleStart( )
	{
		// ラウンド開始
		SetScrollEnable( false, true, false );
		// The timer is started and immediately paused, so the clock is frozen during the round
		// window; ResumeCount in UpdateEnemyAppearScene starts it running.
		StartCount();
		PauseCount();
		m_SkillEnable = false;

		m_RealStartTime = Time.realtimeSinceStartup;

		// The character and the touch line's end point are both placed at the territory's top
		// cell, so the first line starts from the character.
		int topNo = m_Territory.GetTerritoryTopGridNo();
		Vector2 pos = m_Territory.battleGrid.GetGridPos( topNo );
		m_PlayerManager.GetSDPlayer().SetPosition( pos );
		m_BattleTouch.SetLineEndPosition( pos );
		m_BattleScene.CreateRoundWindow( m_BattleData.stageName, m_EnemyManager.GetEnemy( 0 ).data.data.name, m_Round+1, m_LastRound, (m_Round+1 == m_LastRound) );

		resultData.round = m_Round + 1;
		resultData.last_round = m_LastRound;

		// 11 slots indexed by grid attribute value, matching the etcCounts arrays that
		// OnPlayerArrival adds into.
		resultData.total_attr_energy_counts = new int[11];
		resultData.total_attr_fielditem_counts = null;

		if (m_PlayerManager.unitList != null)
		{
			resultData.attack_chara_counts = new int[m_PlayerManager.unitList.Length];
			resultData.skill_chara_counts = new int[m_PlayerManager.unitList.Length];
		}

		// Starts at Int32.MaxValue so that the first recorded damage replaces it.
		resultData.min_damage = Int32.MaxValue;

		m_BattleMode = EBattleMode.eReady;
	}

	/// バトルのリスタート
	public void BattleRestart( BattleData battleData )
	{
		//BGM切り替え
		m_BattleScene.ChangeBGM( m_EnemyManager.appearNo );

		// Continue after a loss. The time warning is reset, the timer goes back to battle_time or
		// to zero, the player is rebuilt with traits cleared, and the current enemy's special
		// attack interval restarts.
		m_BattleScene.CloseScreenTimeOver();
		m_FirstScreenTimeOverEnable = false;
		if( m_CountType == BattleType.ECountType.eDown )
		{
			m_Header.TimeDisp.SetCount( battleData.battleData.battle_time, CmnTimer.ECountType.eDown, false, false );
		}
		else
		{
			m_Header.TimeDisp.SetCount( 0.0f, CmnTimer.ECountType.eUp, false, false );
		}

		// 主人公のデータをコンティニュー用のデータにする
		InitPlayerData( battleData );

		BattleEnemy enemy = m_EnemyManager.GetEnemy( 0 );
		if( enemy != null )
		{
			enemy.ResetAttackSpecialInterval();
		}

		// ラウンドは最初からにする
		StartCount();
		PauseCount();
		m_SkillEnable = false;

		m_RealStartTime = Time.realtimeSinceStartup;

		// Per-continue statistics are reset while continue_count keeps growing;
		// one_coin_min_damage starts at int.MaxValue so the next damage replaces it.
		m_ResultData.continue_count ++;
		m_ResultData.combo_count = 0;	// コンティニュー時にコンボリセット
        m_ResultData.one_coin_damage_count = 0;
        m_ResultData.one_coin_max_damage = 0;
        m_ResultData.one_coin_min_damage = int.MaxValue;
        m_ResultData.one_coin_attack_count = 0;
        m_ResultData.one_coin_heal_count = 0;

        // Makes UpdateReady skip the appear scene after the round window closes.
        m_ContinueEnable = true;
		SetScrollEnable( false, true, false );
		m_BattleMode = EBattleMode.eReady;
	}

	/// プレイヤーのコンティニュー初期化
	public void InitPlayerData( BattleData battleData )
	{
		// 主人公のデータをコンティニュー用のデータにする
		m_PlayerManager.Init( battleData.unitList, battleData.friendUnit, battleData.unitList[0].Attribute ); //見た目上の１体目のキャラクターを先頭にする。
		// Full HP is shown with an animation time of 2.0, and the character's gauge is hidden.
		SetPlayerHp( m_PlayerManager.m_Present.m_Hp, m_PlayerManager.m_Present.m_HpMax, 0, 2.0f );
		m_PlayerManager.GetSDPlayer().SetActiveGauge(false);

		m_PlayerManager.traitManager.Clear( );

		m_SkillTraitController.Reset();
	}

	/// レディ処理
	void UpdateReady()
	{
		// Waits until the round window closes. After a continue it unpauses, reapplies any pending
		// time-stop and enters eMain directly; otherwise it decides whether the first enemy's
		// appear scene plays.
		if( !m_BattleScene.IsRoundWindow() )
		{
			//BGM切り替え
			m_BattleScene.ChangeBGM( m_EnemyManager.appearNo );

			if( m_ContinueEnable )
			{
				//コンティニュー復活時はプレイシーンを再生しない
				SetMainStart();

				m_ContinueEnable = false;

				//ポーズ解除
				m_BattleScene.OnPauseClose();

				m_NothingTime = 0.0f;
				SetNextStopTimer();
				m_BattleMode = EBattleMode.eMain;
			}
			else
			{
				// プレイするシーンの有無。
				bool isPlayScene = true;
				var FirstEnemy = m_EnemyManager.GetEnemy( 0 );
				// For the first appearance (appearNo 0) the quest story check decides; later waves
				// use the clear-story check. The scene plays only when appear_scene is 1 and that
				// check passed.
				if ( m_EnemyManager.appearNo == 0 )
				{
					// クエストバトルの場合は、クエストのストーリーを見る。
					isPlayScene = m_BattleScene.CheckPlayStory();
				}
				else
				{
					// フルオートバトルの場合は、バトル毎のストーリー紐付けを見て、次のステージのストーリー
					isPlayScene = m_BattleScene.CheckClearStory();
				}

				if ( FirstEnemy != null && FirstEnemy.data.data.appear_scene == 1 && isPlayScene != false )
				{
					// アドベンチャー起動
					AdvManager		mng = DWBehaviour<AdvManager>.Instance;
					StartCoroutine( mng.Play( FirstEnemy.data.data.appear_scene_name, true ) );
					m_BattleMode = EBattleMode.eReadyScene;
				}
				else
				{
					// バトル開始
					SetMainStart();
				}
			}
		}
	}

	/// アドベンチャー再生待ち
	void UpdateReadyScene()
	{
		// Without an adventure manager there is nothing to wait for, so the battle starts at once;
		// otherwise it starts when playback ends.
		AdvManager		mng = DWBehaviour<AdvManager>.Instance;
		if ( mng == null )
		{
			SetMainStart();
			return;
		}

		if ( mng.isPlaying == false )
		{
			// バトル開始
			SetMainStart();
		}
	}

	/// ネクスト終了処理
	void UpdateNextScene()
	{
		// Leaves for eNext when there is no adventure manager or the dead-enemy scene has
		// finished.
		AdvManager		mng = DWBehaviour<AdvManager>.Instance;
		if ( mng == null )
		{
			m_BattleMode = EBattleMode.eNext;
			return;
		}

		if ( mng.isPlaying == false )
		{
			m_BattleMode = EBattleMode.eNext;
		}
	}

	// エネミー出現シーン
	void UpdateEnemyAppearScene()
	{
		// Stays in eEnemyAppear until the enemy manager reports that the appearance finished, then
		// resumes the countdown and resets the idle timer. Tutorial battles with an adventure
		// manager move to eTutorial with input off; all others reapply any pending time-stop,
		// enable input and enter eMain.
		if( !m_EnemyManager.IsAppear() )
		{
			return;
		}

		ResumeCount();
		m_NothingTime = 0.0f;

		// 敵出現とともにチュートリアルが開始するのはこの場所のみ。
		if( m_BattleScene.tutorialEnable && DWBehaviour<AdvManager>.Instance != null )
		{
			m_BattleTouch.SetInputEnable( false );
			m_BattleMode = EBattleMode.eTutorial;
		}
		else
		{
			SetNextStopTimer();
			m_BattleTouch.SetInputEnable( true );
			m_BattleMode = EBattleMode.eMain;
		}
	}

	/// メイン
	void UpdateMain()
	{
		// Checks in order: the time warning, player death (ignored in the tutorial), time out, and
		// enemy defeat. Each ending path calls SetMainEnd first, so statistics, input and lines
		// are frozen before the mode changes.
		if( isPause )
		{
			return;
		}

		// Runs every frame while 10 seconds or less remain on a finite timer; the second argument
		// is true only on the first call since the start or the last restart.
		if( m_Header.TimeDisp.TimeLeft <= 10.0f && !m_Header.TimeDisp.IsInfinity )
		{
			m_BattleScene.CreateScreenTimeOver( m_ParentUIGame.transform, !m_FirstScreenTimeOverEnable );
			m_FirstScreenTimeOverEnable = true;
		}

		// 負け
		if( !m_BattleScene.tutorialEnable && m_PlayerManager.m_Present.m_Hp <= 0 )
		{
			SetMainEnd();
			m_Result = BattleType.EResult.eLose;
			m_BattleMode = EBattleMode.eLoseEnd;
			m_NextGameTimer = m_BattleGameTime + m_PlayerLoseNextTime;
			return;
		}

		// 時間切れ
		if( m_Header.TimeDisp.TimeLeft <= 0.0f && !m_Header.TimeDisp.IsInfinity )
		{
			SetMainEnd();
			m_Result = BattleType.EResult.eLose;
			m_BattleMode = EBattleMode.eLoseEnd;
			m_NextGameTimer = m_BattleGameTime + m_PlayerLoseNextTime;
			return;
		}

		// 敵倒した
		if( m_EnemyManager.CheckNext() )
		{
			// CheckEnd means the last enemy fell, so the result is set to win and the result is
			// requested here. The mode still passes through eNextWait or eNext, and UpdateNext's
			// own CheckEnd branch then enters eEnd.
			SetMainEnd();

			if( m_EnemyManager.CheckEnd() )
			{
				m_Result = BattleType.EResult.eWin;
				battleScene.RequestResult();
			}

			BattleEnemy enemy = m_EnemyManager.GetEnemy( 0 );
			if ( enemy != null && enemy.data.data.dead_scene > 0 )
			{
				m_DeadSceneName = enemy.data.data.dead_scene_name;
				// An enemy with a dead scene waits m_EnemyDeadNextSceneTime plus the extra time
				// from SetEnemyDeadWaitTime; 1.0 plus 0.5 gives 1.5 seconds of game time.
				m_NextGameTimer = m_BattleGameTime + m_EnemyDeadNextSceneTime + m_EnemyDeadWaitTime;
				m_BattleMode = EBattleMode.eNextWait;
			}
			else
			{
				m_DeadSceneName = null;
				m_NextGameTimer = m_BattleGameTime + m_EnemyDeadNextTime + m_EnemyDeadWaitTime;
				m_BattleMode = EBattleMode.eNext;
			}
			return;
		}

		//何もしていない時間
		if( m_BattleTouch.nothingEnable )
		{
			// Idle time grows while the touch input reports nothing happening, and any activity
			// resets the current stretch. The total is kept for nothing_time in the results.
			m_NothingTime += m_DeltaTime;
			m_TotalNothingTime += m_DeltaTime;
		}
		else
		{
			m_NothingTime = 0.0f;
		}

		// Once idle time exceeds m_NothingOverTime the hint opens once. Its side comes from topNo
		// % 7: 0 gives left, 3 gives right, and anything else gives center; topNo 10 gives 3, so
		// right.
		if( m_NothingTime > m_NothingOverTime )
		{
			if( !m_NothingEnable )
			{
				int topNo = m_Territory.GetTerritoryTopGridNo();
				BattleType.LR lr = BattleType.LR.eCenter;
				if( (topNo % 7) == 0 )
				{
					lr = BattleType.LR.eLeft;
				}
				else if( (topNo % 7) == 3 )
				{
					lr = BattleType.LR.eRight;
				}
				m_BattleScene.CreateStartTapWindow( m_Territory.battleGrid.GetGridPos( topNo ), lr );
				m_NothingEnable = true;
			}
		}
		else
		{
			m_BattleScene.HideStartTapWindow();
			m_NothingEnable = false;
		}
	}

	/// ウェイト終わりの待ち
	void UpdateNextWait()
	{
		// Waits for m_NextGameTimer, then either plays the dead-enemy scene or moves on to eNext.
		if ( isPause )
		{
			m_NextGameTimer += m_DeltaTime;
			return;
		}

		if( m_NextGameTimer > m_BattleGameTime )
		{
			return;
		}

		// The scene plays only when a name was stored and the clear-story check allows it;
		// scrolling is forced off while it plays.
		if ( !string.IsNullOrEmpty( m_DeadSceneName ) && battleScene.CheckClearStory() )
		{
			// アドベンチャー起動
			AdvManager		mng = DWBehaviour<AdvManager>.Instance;
			StartCoroutine( mng.Play( m_DeadSceneName, true ) );
			SetScrollEnable( false, true, false );
			m_BattleMode = EBattleMode.eNextScene;
		}
		else
		{
			m_BattleMode = EBattleMode.eNext;
		}
	}

	/// ネクスト
	void UpdateNext()
	{
		// After the deadline, an empty enemy list ends the battle as a win. Otherwise the next
		// enemy is brought in and the round window shown; bosses (enemy_type 1 or more) stop the
		// BGM and sound the siren. The battle is then saved and eReady starts the next cycle.
		if ( isPause )
		{
			m_NextGameTimer += m_DeltaTime;
			return;
		}

		if( m_NextGameTimer > m_BattleGameTime )
		{
			return;
		}

		//全滅時
		if( m_EnemyManager.CheckEnd() )
		{
			SetMainEnd();
			m_Result = BattleType.EResult.eWin;
			m_BattleMode = EBattleMode.eEnd;
			return;
		}

		//次のウェーブ
		SetScrollEnable( false, true, false );
		m_EnemyManager.NextAppearNo();
		m_BattleScene.PlayLeaderVoice( 82 );
		// The round counter is increased before the window is built, so the window already shows
		// the new wave number.
		m_Round++;
		m_BattleScene.CreateRoundWindow( m_BattleData.stageName, m_EnemyManager.GetEnemy( 0 ).data.data.name, m_Round+1, m_LastRound, (m_Round+1 == m_LastRound) );
		if (m_EnemyManager.GetEnemy(0).data.data.enemy_type >= 1)
		{
			//演出直前にBGMを消す
			m_BattleScene.StopBGM();
			//ボスの時だけサイレン
			PlaySiren();
		}
        // Saving happens here, after round and enemy have advanced, so a resumed battle starts at
        // the new wave.
        m_BattleScene.BattleSave();
		m_BattleMode = EBattleMode.eReady;
	}

	private void PlaySiren()
	{
		StartCoroutine(yieldPlaySiren());
	}

	/// <summary>
	/// Plays the same sound twice, 0.2 and then 1.2 seconds later, using WaitForSeconds rather than
	/// BattleWaitForSeconds, so the battle pause state does not hold it back.
	/// </summary>
	private IEnumerator yieldPlaySiren()
	{
		//最初のサイレン再生を早める
		yield return new WaitForSeconds(0.2f);
		SEPlayer.Play("SE_SE_0067", 1.0f, 1.0f, null);
		//ちょっと長めに間隔をあける
		yield return new WaitForSeconds(1.2f);
		SEPlayer.Play("SE_SE_0067", 1.0f, 1.0f, null);
	}

	/// 終了処理
	void UpdateLoseEnd()
	{
		// After m_PlayerLoseNextTime, pauses the whole battle and enters eEnd; UpdateMain has
		// already set the result to lose.
		if ( isPause )
		{
			m_NextGameTimer += m_DeltaTime;
			return;
		}

		if( m_NextGameTimer > m_BattleGameTime )
		{
			return;
		}
		Pause();
		m_BattleMode = EBattleMode.eEnd;
	}

	//バトルチュートリアル
	bool UpdateTutorial()
	{
		// Runs one step of the tutorial and returns false only when it has just left eWait;
		// LateUpdate's do-while then calls it again so the next step begins in the same frame.
		// Most steps either wait for a counter to pass m_TutorialMarkParam or call
		// SetTutorialPlay, which parks the machine in eWait.
		bool	loop = true;
		AdvManager		mng = DWBehaviour<AdvManager>.Instance;
		BattleEnemy enemy = m_EnemyManager.GetEnemy( 0 );
		switch( m_TutorialNo )
		{
		// The first step blocks input, stops the enemy's opening attack and makes the energy four
		// cells after the top cell blink while the first script plays.
		case TUTORIAL.e01:	//最初
			m_BattleTouch.SetInputEnable( false );
			SetTutorialPlay( "tu_battle_explain01", TUTORIAL.e02, true );

			if( enemy != null )
			{ //敵の最初の攻撃をしないように。
				enemy.bulletEnable = false;
			}
			OpenTutorialEnergyBlink();
			break;
		case TUTORIAL.e02:
			m_BattleTouch.SetInputEnable( false );
			CloseTutorialEnergyBlink();
			SetTutorialPlay( "tu_battle_explain02", TUTORIAL.e03, false );

			// The forced path visits the top cell plus offsets 0, +4, +11, +14, +10, +3 and -4.
			// fixDatas restricts touch input to these cells, and lastGridPos holds the screen
			// positions of path entries 1 to 4 and 6 for the guide arrow.
			int topNo = m_Territory.GetTerritoryTopGridNo();
			Vector2 pos = m_Territory.battleGrid.GetGridPosToScreen( m_Territory.battleGrid.GetGridPos( topNo ) );
			int[] fixDatas = new int[7]{ topNo, topNo + 4, topNo + 4 + 7, topNo + 4 + 7 + 3, topNo + 4 + 7 + 3 - 4, topNo + 3, topNo - 4 };
			Vector2[] gridPos = new Vector2[7];
			Vector2[] lastGridPos = new Vector2[5];
			gridPos[0] = m_Territory.battleGrid.GetGridPos( fixDatas[0] );
			gridPos[1] = m_Territory.battleGrid.GetGridPos( fixDatas[1] );
			gridPos[2] = m_Territory.battleGrid.GetGridPos( fixDatas[2] );
			gridPos[3] = m_Territory.battleGrid.GetGridPos( fixDatas[3] );
			gridPos[4] = m_Territory.battleGrid.GetGridPos( fixDatas[4] );
			gridPos[5] = m_Territory.battleGrid.GetGridPos( fixDatas[5] );
			gridPos[6] = m_Territory.battleGrid.GetGridPos( fixDatas[6] );
			lastGridPos[0] = m_Territory.battleGrid.GetGridPosToScreen( gridPos[1] );
			lastGridPos[1] = m_Territory.battleGrid.GetGridPosToScreen( gridPos[2] );
			lastGridPos[2] = m_Territory.battleGrid.GetGridPosToScreen( gridPos[3] );
			lastGridPos[3] = m_Territory.battleGrid.GetGridPosToScreen( gridPos[4] );
			lastGridPos[4] = m_Territory.battleGrid.GetGridPosToScreen( gridPos[6] );
			m_BattleTouch.SetFixData( fixDatas );
			m_BattleScene.OpenPointArrow( pos, lastGridPos );
			m_BattleScene.OpenLineTutorial( gridPos );
			break;
		case TUTORIAL.e03: //「％」の説明
			m_BattleTouch.SetInputEnable( false );
			SetTutorialPlay( "tu_battle_explain03", TUTORIAL.e04, true );
			// Snapshots the completed-line count so that e04 can detect the next completed line.
			m_TutorialMarkParam = resultData.line_ok_count;
			break;

		case TUTORIAL.e04:
			m_BattleTouch.SetInputEnable( true );
			// Input stays open until another line completes. Then e04a waits for
			// chara_boxed_count, which OnPlayerArrival increments once the character has finished
			// walking the line.
			if( resultData.line_ok_count <= m_TutorialMarkParam )
			{ //次へ行くのを押すまで止めておく。
				break;
			}
			m_BattleTouch.SetInputEnable( false );
			m_TutorialMarkParam = resultData.chara_boxed_count;
			m_TutorialNo = TUTORIAL.e04a;
			break;
		case TUTORIAL.e04a:
			m_BattleTouch.SetInputEnable( false );
			if( resultData.chara_boxed_count <= m_TutorialMarkParam )
			{
				break;
			}

			m_BattleTouch.ClearFixData();
			m_BattleScene.ClosePointArrow();
			m_BattleScene.CloseLineTutorial();

			// The script starts 0.37 seconds later; progress continues to e05.
			SetTutorialPlay( "tu_battle_explain04", TUTORIAL.e05, true, 0.37f );
			break;

		case TUTORIAL.e05:	//アレンジボックス
			m_BattleTouch.SetInputEnable( false );
			// Waits until the footer item counter is above zero before the next script plays.
			if( m_Footer.ItemDisp.Value <= 0 )
			{
				break;
			}

			SetTutorialPlay( "tu_battle_explain05", TUTORIAL.e05a, true );
			break;

		case TUTORIAL.e05a:	//次のウェーブへ
			m_BattleTouch.SetInputEnable( false );
			// Ends this wave 2.5 seconds later through eNext. e06 takes over when eTutorial is
			// entered again after the next enemy appears.
			SetMainEnd();
			m_NextGameTimer = m_BattleGameTime + 2.5f;
			m_BattleMode = EBattleMode.eNext;
			m_TutorialNo = TUTORIAL.e06;
			break;

		case TUTORIAL.e06: //使用の説明
			m_BattleTouch.SetInputEnable( false );
			if( enemy != null )
			{ //敵の最初の攻撃をしないように。
				enemy.bulletEnable = false;
			}

			// Waits until scrolling has stopped, so the guide is drawn on cells that stay in
			// place.
			if( m_ScrollEnable ) break;

			SetTutorialPlay( "tu_battle_explain06", TUTORIAL.e06a, true );

			// Same path shape as e02, but based three cells before the top cell, with six points
			// and no return point; the arrow uses entries 1 to 5.
			topNo = m_Territory.GetTerritoryTopGridNo() - 3;
			pos = m_Territory.battleGrid.GetGridPosToScreen( m_Territory.battleGrid.GetGridPos( topNo ) );
			fixDatas = new int[6]{ topNo, topNo + 4, topNo + 4 + 7, topNo + 4 + 7 + 3, topNo + 4 + 7 + 3 - 4, topNo + 3 };
			gridPos = new Vector2[6];
			lastGridPos = new Vector2[5];
			gridPos[0] = m_Territory.battleGrid.GetGridPos( fixDatas[0] );
			gridPos[1] = m_Territory.battleGrid.GetGridPos( fixDatas[1] );
			gridPos[2] = m_Territory.battleGrid.GetGridPos( fixDatas[2] );
			gridPos[3] = m_Territory.battleGrid.GetGridPos( fixDatas[3] );
			gridPos[4] = m_Territory.battleGrid.GetGridPos( fixDatas[4] );
			gridPos[5] = m_Territory.battleGrid.GetGridPos( fixDatas[5] );
			lastGridPos[0] = m_Territory.battleGrid.GetGridPosToScreen( gridPos[1] );
			lastGridPos[1] = m_Territory.battleGrid.GetGridPosToScreen( gridPos[2] );
			lastGridPos[2] = m_Territory.battleGrid.GetGridPosToScreen( gridPos[3] );
			lastGridPos[3] = m_Territory.battleGrid.GetGridPosToScreen( gridPos[4] );
			lastGridPos[4] = m_Territory.battleGrid.GetGridPosToScreen( gridPos[5] );
			m_BattleTouch.SetFixData( fixDatas );
			m_BattleScene.OpenPointArrow( pos, lastGridPos );
			m_BattleScene.OpenLineTutorial( gridPos );

			break;
		case TUTORIAL.e06a:	//敵の攻撃チュートリアル
			m_BattleTouch.SetInputEnable( true );
			// Waits until the character stands on the fourth forced cell (index 3). It then keeps
			// the character shown and locked and makes the enemy attack, and the hit-count
			// snapshot lets e07 detect the resulting hit.
			if( m_PlayerManager.GetSDPlayer().GetMyGridNo() != m_BattleTouch.GetFixData()[3] )
			{ //外す
				break;
			}
			m_TutorialMarkParam = m_PlayerManager.m_Present.m_HitCount;
			m_PlayerManager.GetSDPlayer().SetView( true );
			m_PlayerManager.GetSDPlayer().SetLock( true );

			enemy.SetAttack( 1, true );
			SetTutorialPlay( "tu_battle_explain06a", TUTORIAL.e07, true );

			m_BattleTouch.SetInputEnable( false );
			m_BattleScene.ClosePointArrow();

			break;
		case TUTORIAL.e07: //四角の魔法陣説明
			m_BattleTouch.SetInputEnable( false );
			// Proceeds once the character has been hit, then clears the forced path and unlocks
			// the character before the next script.
			if( m_PlayerManager.m_Present.m_HitCount <= m_TutorialMarkParam )
			{
				break;
			}

			m_BattleTouch.ClearFixData();
			m_BattleScene.CloseLineTutorial();
			m_PlayerManager.GetSDPlayer().SetLock( false );
			m_PlayerManager.GetSDPlayer().SetView( false );
			SetTutorialPlay( "tu_battle_explain07", TUTORIAL.e07a, true );
			break;
		case TUTORIAL.e07a:
			m_BattleTouch.SetInputEnable( false );
			// Rebuilds the same six-cell guide as e06 without a script, then waits in e08 for the
			// line to complete.
			topNo = m_Territory.GetTerritoryTopGridNo() - 3;
			pos = m_Territory.battleGrid.GetGridPosToScreen( m_Territory.battleGrid.GetGridPos( topNo ) );
			fixDatas = new int[6]{ topNo, topNo + 4, topNo + 4 + 7, topNo + 4 + 7 + 3, topNo + 4 + 7 + 3 - 4, topNo + 3 };
			gridPos = new Vector2[6];
			lastGridPos = new Vector2[5];
			gridPos[0] = m_Territory.battleGrid.GetGridPos( fixDatas[0] );
			gridPos[1] = m_Territory.battleGrid.GetGridPos( fixDatas[1] );
			gridPos[2] = m_Territory.battleGrid.GetGridPos( fixDatas[2] );
			gridPos[3] = m_Territory.battleGrid.GetGridPos( fixDatas[3] );
			gridPos[4] = m_Territory.battleGrid.GetGridPos( fixDatas[4] );
			gridPos[5] = m_Territory.battleGrid.GetGridPos( fixDatas[5] );
			lastGridPos[0] = m_Territory.battleGrid.GetGridPosToScreen( gridPos[1] );
			lastGridPos[1] = m_Territory.battleGrid.GetGridPosToScreen( gridPos[2] );
			lastGridPos[2] = m_Territory.battleGrid.GetGridPosToScreen( gridPos[3] );
			lastGridPos[3] = m_Territory.battleGrid.GetGridPosToScreen( gridPos[4] );
			lastGridPos[4] = m_Territory.battleGrid.GetGridPosToScreen( gridPos[5] );
			m_BattleTouch.SetFixData( fixDatas );
			m_BattleScene.OpenPointArrow( pos, lastGridPos );
			m_BattleScene.OpenLineTutorial( gridPos );

			//後の処理
			m_TutorialMarkParam = resultData.line_ok_count; 
			m_TutorialNo = TUTORIAL.e08;
			break;
		case TUTORIAL.e08:	//攻撃
			m_BattleTouch.SetInputEnable( true );
			// Waits for the guided line to complete, then snapshots the heal count for e08a.
			if( resultData.line_ok_count <= m_TutorialMarkParam )
			{ //ラインが完成するまで待つ
				break;
			}
			m_TutorialMarkParam = m_PlayerManager.m_Present.m_HealCount;
			m_TutorialNo = TUTORIAL.e08a;
			break;
		case TUTORIAL.e08a:	//回復
			m_BattleTouch.SetInputEnable( false );
			// Waits until the player has healed, then removes the guide and starts a 0.5-second
			// pause on game time.
			if( m_PlayerManager.m_Present.m_HealCount <= m_TutorialMarkParam )
			{
				break;
			}
			m_BattleTouch.ClearFixData();
			m_BattleScene.ClosePointArrow();
			m_BattleScene.CloseLineTutorial();
			// The wait deadline is on m_BattleGameTime, so the wait does not advance while the
			// battle is paused.
			m_TutorialWait = m_BattleGameTime + 0.5f;
			m_TutorialNo = TUTORIAL.e08b;
			break;
		case TUTORIAL.e08b:	//ウエイト
			m_BattleTouch.SetInputEnable( false );
			if( m_TutorialWait > m_BattleGameTime )
			{
				break;
			}

			SetTutorialPlay( "tu_battle_explain08", TUTORIAL.e09, true );
			break;

		case TUTORIAL.e09:	//終了
			m_BattleTouch.SetInputEnable( true );
			// Input stays open until the enemy manager reports the enemy as defeated.
			if( !m_EnemyManager.CheckNext() )
			{ //敵が倒れていない場合は待つ
				break;
			}
			m_BattleTouch.SetInputEnable( false );
			m_TutorialWait = m_BattleGameTime + 0.5f;
			m_TutorialNo = TUTORIAL.e09a;
			break;

		case TUTORIAL.e09a:
			m_BattleTouch.SetInputEnable( false );
			if( m_TutorialWait > m_BattleGameTime )
			{
				break;
			}

			SetTutorialPlay( "tu_battle_explain09", TUTORIAL.e09b, true );
			break;

		case TUTORIAL.e09b: //敵を倒しきるまで
			// Ends the wave through eNext after m_EnemyDeadNextTime and queues e10 for the next
			// time eTutorial is entered.
			SetMainEnd();
			m_NextGameTimer = m_BattleGameTime + m_EnemyDeadNextTime;
			m_BattleMode = EBattleMode.eNext;

			m_TutorialNo = TUTORIAL.e10;
			break;

		case TUTORIAL.e10:	// ボス登場
			m_BattleTouch.SetInputEnable( false );
			SetTutorialPlay( "tu_battle_explain10", TUTORIAL.e11, true );

			m_BattleScene.OpenTutorialObject();
			// Enables the enemy's fixed-damage mode with value 20 (e11b turns it off) and
			// snapshots the player's attack count for e11.
			m_EnemyManager.GetEnemy( 0 ).SetFixDamage( true, 20 );
			m_TutorialMarkParam = m_PlayerManager.m_Present.m_AttackCount;
			break;

		case TUTORIAL.e11:
			{
				m_BattleScene.CloseTutorialObject();
				if ( m_PlayerManager.m_Present.m_AttackCount <= m_TutorialMarkParam )
				{
					break;
				}

				m_BattleTouch.SetInputEnable(false);

				m_TutorialNo = TUTORIAL.e11a;
				m_TutorialMarkParam = m_EnemyManager.GetEnemy( 0 ).m_Present.m_HitCount;
			}
			break;

		case TUTORIAL.e11a:
			{
				m_BattleTouch.SetInputEnable(false);

				if (m_EnemyManager.GetEnemy(0).m_Present.m_HitCount <= m_TutorialMarkParam)
				{
					break;
				}

				m_TutorialWait = m_BattleGameTime + 1.0f;
				m_TutorialNo = TUTORIAL.e11b;
			}
			break;

		case TUTORIAL.e11b:
			{
				m_BattleTouch.SetInputEnable(false);

				if (m_TutorialWait > m_BattleGameTime)
				{
					break;
				}

				// Turns fixed damage off and calls AddSkillShotPointValue with 9999 for unit index
				// 0 before the skill explanation script.
				m_EnemyManager.GetEnemy(0).SetFixDamage(false, 0);
				m_PlayerManager.AddSkillShotPointValue(0, 9999, 0);

				SetTutorialPlay( "tu_battle_explain11", TUTORIAL.e11c, true );
			}
			break;

		case TUTORIAL.e11c:
			m_BattleTouch.SetInputEnable( false );
			// Repeats UpdateMain's defeat handling without m_EnemyDeadWaitTime and marks the
			// tutorial as finished.
			if ( m_EnemyManager.CheckNext() == false )
			{
				break;
			}

			SetMainEnd();

			if ( m_EnemyManager.CheckEnd() )
			{
				m_Result = BattleType.EResult.eWin;
				battleScene.RequestResult();
			}
			m_TutorialNo = TUTORIAL.eEnd;

			if ( enemy != null && enemy.data.data.dead_scene > 0 )
			{
				m_DeadSceneName = enemy.data.data.dead_scene_name;
				m_NextGameTimer = m_BattleGameTime + m_EnemyDeadNextSceneTime;
				m_BattleMode = EBattleMode.eNextWait;
			}
			else
			{
				m_DeadSceneName = null;
				m_NextGameTimer = m_BattleGameTime + m_EnemyDeadNextTime;
				m_BattleMode = EBattleMode.eNext;
			}
			break;

		case TUTORIAL.eWait:	//アドベンチャー終了待ち
			// Leaves eWait only when the script has stopped playing and progress is allowed; it
			// then resumes the battle and returns false so the new step runs at once.
			if( !mng.isPlaying && m_TutorialNextEnable )
			{
				m_TutorialNo = m_TutorialNextNo;
				Resume();
				loop = false;
			}
			break;
		}

		return loop;
	}

	/// エナジーまばたき再生
	void OpenTutorialEnergyBlink()
	{
		// Adds a tutorial blink clip to one child of the energy object four cells after the top
		// cell; the loop runs once because the array has a single slot.
		int topNo = m_Territory.GetTerritoryTopGridNo();
		m_TutorialBlinkAnims = new Animation[]{ null };
		for( int ii = 0; ii < 1; ++ii )
		{
			BattleGrid.EnergyObject		energyObj = null;
			if( ii == 0 )		energyObj = m_Territory.battleGrid.GetEnergyObject( topNo + 4 ); //下

			Animation anim = null;
			GameObject child = null;
			// After the loop, child is the last child transform other than the first one that
			// carries an Animation, so that child's own animation is left untouched.
			foreach( Transform tran in energyObj.obj.transform )
			{
				if( anim == null )
				{
					anim = tran.GetComponent<Animation>();
					if( anim == null )
					{
						child = tran.gameObject;
					}
				}
				else
				{
					child = tran.gameObject;
				}
			}

			Animation tutorialAnim = child.AddComponent<Animation>();
			tutorialAnim.AddClip( battleScene.GetTutorialEnergyAnim(), "tutorialAnim" );
			tutorialAnim.Play( "tutorialAnim" );
			m_TutorialBlinkAnims[ii] = tutorialAnim;
		}
	}

	/// エナジーまばたき削除
	void CloseTutorialEnergyBlink()
	{
		// Stops each blink, restores the sprite's color and scale if the object has one, and
		// destroys only the added Animation component, not the object.
		foreach( Animation tutorialAnim in m_TutorialBlinkAnims )
		{
			tutorialAnim.Stop();
			UISprite sprite = tutorialAnim.GetComponent<UISprite>();
			if( sprite != null )
			{
				sprite.color = Color.white;
				sprite.transform.localScale = Vector3.one;
			}
			Destroy( tutorialAnim );
		}
	}

	/// チュートリアル次モード設定
	void SetTutorialPlay( string advName, TUTORIAL nextNo, bool nextEnable, float delayTime = 0.0f )
	{
		// Parks the machine in eWait with progress blocked until the coroutine runs. The coroutine
		// plays the script after the optional delay, sets m_TutorialNextEnable to nextEnable and
		// pauses the battle; with nextEnable false, only SetTutorialNext allows progress.
		m_TutorialNo = TUTORIAL.eWait;	//ウエイト
		m_TutorialNextEnable = false;	//ウエイト

		m_TutorialNextNo = nextNo;
		StartCoroutine( yieldSetTutorialPlay( advName, nextEnable, delayTime ) );
	}
	
	IEnumerator yieldSetTutorialPlay( string advName, bool nextEnable, float delayTime )
	{
		// A positive delay uses WaitForSeconds, so the script starts after that many seconds
		// regardless of the battle clocks.
		if( delayTime > 0.0f )
		{ //少し（音声の余白）開始を遅らせてから再生するタイプ
			yield return new WaitForSeconds( delayTime );
		}

		AdvManager		mng = DWBehaviour<AdvManager>.Instance;
		StartCoroutine( mng.Play( advName, false ) );
		m_TutorialNextEnable = nextEnable;
		Pause();
	}

	/// チュートリアルの次へ設定
	public void SetTutorialNext()
	{
		m_TutorialNextEnable = true;
	}

	/// 敵の倒した後の待ち時間をセット
	public void SetEnemyDeadWaitTime( float tm )
	{
		// Extra seconds added to the post-defeat delay in UpdateMain; the value stays in effect
		// for later waves until it is set again.
		m_EnemyDeadWaitTime = tm;
	}

	/// バトル開始設定
	void SetMainStart()
	{
		// Moves to eEnemyAppear and forces scrolling on for both backgrounds and field.
		m_BattleMode = EBattleMode.eEnemyAppear;
		SetScrollEnable( true, true, true );
	}

	/// バトル終了設定
	void SetMainEnd()
	{
		// Records end-of-phase statistics in milliseconds, so 12.345 seconds becomes 12345.
		// play_time uses real time since the start or restart, game_play_time uses m_BattleTime.
		// Then it resets scroll speed, pauses the clock, disables input, stores any remaining
		// time-stop, and cancels every queued line.
		resultData.round = m_Round + 1;
		resultData.play_time = (int)((Time.realtimeSinceStartup - m_RealStartTime) * 1000.0f);
		resultData.game_play_time = (int)(battleTime * 1000.0f);
		resultData.nothing_time = (int)(totalNothingTime * 1000.0f);
		resultData.tap_count = m_BattleTouch.tapCount;
		resultData.boxed_count = m_BattleTouch.boxedCount;
		resultData.line_cancel_count = m_BattleTouch.cancelCount;

		SetScrollSpeed( m_ScrollSpeedDefault, m_ScrollSpeedDefault );

		PauseCount();

		m_BattleTouch.SetInputEnable( false );
		ResetStopTimer();
		m_BattleTouch.CancelLine();
		DeleteAllSelectLine();
		m_PlayerManager.SetView( false );
	}

	/// 敵の出現待ち中か
	public bool IsEnemyAppear()
	{
		if( m_BattleMode == EBattleMode.eEnemyAppear )
		{
			return true;
		}
		return false;
	}

	/// バトルが動いているか
	public bool IsPlayBattle()
	{
		if( m_BattleMode == EBattleMode.eMain || m_BattleMode == EBattleMode.eTutorial  )
		{
			return true;
		}
		return false;
	}

	/// 背景のスクロールを設定する
	public void SetBGData()
	{
		if( m_BGList != null )
		{
			foreach( BattleBG bg in m_BGList )
			{
				bg.SetData(this);
			}
		}
	}

	/// スクロールをするか
	public void SetScrollEnable( bool enable, bool absoluteEnable, bool bgAbsoluteEnable )
	{
		// Backgrounds are updated only when the state changes or absoluteEnable is set, and
		// bgAbsoluteEnable is passed through to them. The field is updated, paused or resumed only
		// with absoluteEnable, so CalcScroll's per-frame calls affect the backgrounds alone.
		if( m_ScrollEnable != enable || absoluteEnable )
		{
			if( m_BGList != null )
			{
				foreach( BattleBG bg in m_BGList )
				{
					bg.SetScrollEnable( enable, bgAbsoluteEnable );
				}
			}
		}

		if( absoluteEnable )
		{
			m_Field.SetScrollEnable( enable, absoluteEnable );
			if( enable ) m_Field.Resume();
			else m_Field.Pause();
		}

		m_ScrollEnable = enable;
	}

	/// スクロールをするか
	public void SetScrollSpeed( float speed, float fieldSpeed )
	{
		// Backgrounds and field are updated only when speed differs from m_ScrollSpeed, and each
		// receives its value times m_BaseSpeed; a change in fieldSpeed alone is not passed on.
		if( m_ScrollSpeed != speed )
		{
			if( m_BGList != null )
			{
				foreach( BattleBG bg in m_BGList )
				{
					bg.SetSpeed( speed * m_BaseSpeed );
				}
			}

			m_Field.SetSpeed( fieldSpeed * m_BaseSpeed );
		}
		m_ScrollSpeed = speed * m_BaseSpeed;
	}

	public void DeleteAllSelectLine()
	{
		// Removes every queued line from BattleTouch and then empties the queue, so no line is
		// left waiting for OnPlayerArrival.
		foreach( LineSelect ls in m_LineSelect )
		{
			m_BattleTouch.DeleteLine( ls.lineList );
		}
		m_LineSelect.Clear();
	}

	/// 固定ダメージ表示位置を返す
	public Vector3 GetDamagePosition()
	{
		// Divides the target's world position by UIRoot's local scale on each axis to get UI-root
		// coordinates; x 0.5 with scale 0.0025 gives 200. The other position getters below use the
		// same conversion on their own targets.
		Vector3 defPos = m_ObjTargetDamage.transform.position;
		return new Vector3(defPos.x * (1/m_BattleScene.UIRoot.transform.localScale.x), m_ObjTargetDamage.transform.position.y * (1/m_BattleScene.UIRoot.transform.localScale.y), m_ObjTargetDamage.transform.position.z * (1/m_BattleScene.UIRoot.transform.localScale.z));
	}
	/// 回復エナジー表示位置を返す
	public Vector3 GetHealPosition()
	{
		Vector3 defPos = m_ObjTargetHeal.transform.position;
		return new Vector3(defPos.x * (1/m_BattleScene.UIRoot.transform.localScale.x), m_ObjTargetHeal.transform.position.y * (1/m_BattleScene.UIRoot.transform.localScale.y), m_ObjTargetHeal.transform.position.z * (1/m_BattleScene.UIRoot.transform.localScale.z));
	}
	/// 回復エナジー表示位置を返す
	public Vector3 GetHealParentPosition()
	{
		// Uses the parent of the heal target instead of the target itself.
		Vector3 defPos = m_ObjTargetHeal.transform.parent.position;
		return new Vector3(defPos.x * (1/m_BattleScene.UIRoot.transform.localScale.x), m_ObjTargetHeal.transform.parent.position.y * (1/m_BattleScene.UIRoot.transform.localScale.y), m_ObjTargetHeal.transform.parent.position.z * (1/m_BattleScene.UIRoot.transform.localScale.z));
	}
	/// 敵体力表示位置を返す
	public Vector3 GetEnemyBarPosition()
	{
		Vector3 defPos = m_ObjTargetEnemyBar.transform.position;
		return new Vector3(defPos.x * (1/m_BattleScene.UIRoot.transform.localScale.x), m_ObjTargetEnemyBar.transform.position.y * (1/m_BattleScene.UIRoot.transform.localScale.y), m_ObjTargetEnemyBar.transform.position.z * (1/m_BattleScene.UIRoot.transform.localScale.z));
	}
	/// タイムアイテム表示位置を返す
	public Vector3 GetTimePosition()
	{
		Vector3 defPos = m_ObjTargetTime.transform.position;
		return new Vector3(defPos.x * (1/m_BattleScene.UIRoot.transform.localScale.x), m_ObjTargetTime.transform.position.y * (1/m_BattleScene.UIRoot.transform.localScale.y), m_ObjTargetTime.transform.position.z * (1/m_BattleScene.UIRoot.transform.localScale.z));
	}
	/// コインアイテム表示位置を返す
	public Vector3 GetCoinPosition()
	{
		Vector3 defPos = m_ObjTargetCoin.transform.position;
		return new Vector3(defPos.x * (1/m_BattleScene.UIRoot.transform.localScale.x), m_ObjTargetCoin.transform.position.y * (1/m_BattleScene.UIRoot.transform.localScale.y), m_ObjTargetCoin.transform.position.z * (1/m_BattleScene.UIRoot.transform.localScale.z));
	}
	/// 敵アイテム表示位置を返す
	public Vector3 GetEnemyDropPosition()
	{
		Vector3 defPos = m_ObjTargetEnemyDrop.transform.position;
		return new Vector3(defPos.x * (1/m_BattleScene.UIRoot.transform.localScale.x), m_ObjTargetEnemyDrop.transform.position.y * (1/m_BattleScene.UIRoot.transform.localScale.y), m_ObjTargetEnemyDrop.transform.position.z * (1/m_BattleScene.UIRoot.transform.localScale.z));
	}

	/// プレイヤーのHPを設定

	public void SetPlayerHp( int hp, int hpMax, int damage, float sptime = 2.0f )
	{
		// Updates the footer, the character and the HP screen window if it exists. The rate is hp
		// / hpMax as floats, so 300 / 1200 gives 0.25, and the damage flash plays only for
		// positive damage.
		m_Footer.SetHp( hp, hpMax, sptime );
		m_PlayerManager.GetSDPlayer().SetHp( hp, hpMax, sptime );
		if ( m_BattleScene.m_ControllerScreenHp != null )
		{
			m_BattleScene.m_ControllerScreenHp.SetHpRate( (float)hp / (float)hpMax );
			if ( damage > 0 )
			{
				m_BattleScene.m_ControllerScreenHp.SetDamage();
			}
		}
	}

	public void SetEnemyHp( BattleEnemy enemy, int hp, int hpMax, float sptime = 2.0f )
	{
		// The header gauge always updates; the enemy object updates only when one is given.
		m_Header.EnemyHpGauge.SetTarget( hp, hpMax, sptime );
		if( enemy != null )
		{
			enemy.SetHp( hp, hpMax, sptime );
		}
	}

	/// コンボれるようにする
    public void AddCombo( int energyNum )
    {
        // Adds energyNum and clamps the total, so 99995 plus 10 becomes 99999; a negative input
        // cannot take it below 0. max_combo_count only ever increases.
        m_ResultData.combo_count += energyNum;   // 加算
        if(  m_ResultData.combo_count  >  COMBO_LIMIT_MAX ) {	// MAX値はここで調整
            m_ResultData.combo_count = COMBO_LIMIT_MAX;
        }
        else if(  m_ResultData.combo_count  <  COMBO_LIMIT_MIN ) {
            m_ResultData.combo_count = COMBO_LIMIT_MIN;
        }

        if( m_ResultData.combo_count > m_ResultData.max_combo_count ) {
            m_ResultData.max_combo_count = m_ResultData.combo_count;  // コンボの記録
        }
		
		m_BattleScene.OpenComboPopup(m_ResultData.combo_count);
    }

    public void SetCombo( int energyNum ) {
        // Sets rather than adds, with the same clamp and maximum tracking, and reopens the popup
        // with the new value.
        m_ResultData.combo_count = energyNum;   // 数値書き換え
        if(  m_ResultData.combo_count  >  COMBO_LIMIT_MAX ) {	// MAX値はここで調整
            m_ResultData.combo_count = COMBO_LIMIT_MAX;
        }
        else if(  m_ResultData.combo_count  <  COMBO_LIMIT_MIN ) {
            m_ResultData.combo_count = COMBO_LIMIT_MIN;
        }

        if( m_ResultData.combo_count > m_ResultData.max_combo_count ) {
            m_ResultData.max_combo_count = m_ResultData.combo_count;  // コンボの記録
        }

		m_BattleScene.OpenComboPopup(m_ResultData.combo_count);
    }

    public int GetCombo() {
        return m_ResultData.combo_count;
    }

    public void ClearCombo() {
        // Resets only the current combo; max_combo_count keeps its record.
        m_ResultData.combo_count = 0;
		m_BattleScene.CloseComboPopup();
    }

	//----------------------------------------
	// メインループ
	//----------------------------------------
	/// 更新
	public void Update()
	{
		// Owns the clocks for each frame. A paused frame contributes zero delta to every clock and
		// to the time-stop countdown, which is also how BattleWaitForSeconds waits through a
		// pause.
		if( isPause )
		{ //ポーズ中はDeltaTimeを止める
			m_DeltaTime = 0.0f;
		}
		else
		{
			m_DeltaTime = Time.deltaTime;
		}

		// バトル時間はメインとチュートリアル中のみ進める
		if( m_BattleMode == EBattleMode.eMain || m_BattleMode == EBattleMode.eTutorial )
		{
			m_BattleTime += m_DeltaTime;
		}
		m_BattleGameTime += m_DeltaTime;

		//時間停止の場合は止める
		if( m_StopTimer > 0.0f )
		{
			// When the stop time runs out, enemy bullets resume, the effect closes, the countdown
			// resumes and the disappear animation plays. While time remains, enemy bullets are
			// paused again every frame.
			m_StopTimer -= m_DeltaTime;
			m_TotalStopTime += m_DeltaTime;
			if( m_StopTimer <= 0.0f )
			{
				m_StopTimer = 0.0f;
				m_BulletManager.Resume( BattleType.EUnitType.eEnemy );
				CloseStopEffect();
				ResumeCount();
				m_Header.timeAnimation.Play( "Battle_SkillStopDisappear_01" );
			}
			else 
			{
				m_BulletManager.Pause( BattleType.EUnitType.eEnemy );
			}
		}

		//敵の時間はこの時間で計算する
		m_BattleEnemyTime = m_BattleTime - m_TotalStopTime;

		// Trait view updates and the Escape key are skipped while paused.
		if( isPause )
		{
			return;
		}

		if( m_SkillTraitController )
		{
			m_SkillTraitController.CalcView( m_PlayerManager.traitManager, m_EnemyManager.m_TraitManager );
		}

		// ポーズ
		if (DWInput.IsInputLock == false && Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape goes through OnClickPause, so the same refusals apply as for the on-screen
			// button.
			OnClickPause();
		}
	}

	///	LateUpdate
	public void LateUpdate()
	{
		// モード別
		switch( m_BattleMode )
		{
		// Dispatches on the mode. Scroll is recalculated only in eEnemyAppear, eMain, eTutorial
		// and eEnd, and eStartWait waits for BattleStart.
		case EBattleMode.eStartWait:
			break;

		case EBattleMode.eReady:
			UpdateReady( );
			break;

		case EBattleMode.eReadyScene:
			UpdateReadyScene( );
			break;

		case EBattleMode.eEnemyAppear:
			CalcScroll();
			UpdateEnemyAppearScene( );
			break;

		case EBattleMode.eMain:
			CalcScroll();
			UpdateMain( );
			break;

		case EBattleMode.eNextWait:
			UpdateNextWait( );
			break;

		case EBattleMode.eNextScene:
			UpdateNextScene( );
			break;

		case EBattleMode.eNext:
			UpdateNext( );
			break;

		case EBattleMode.eTutorial:
			CalcScroll();
			// Calls UpdateTutorial repeatedly while it returns false, so a step that leaves eWait
			// and the step after it run in the same frame.
			do{}while( !UpdateTutorial() );
			break;

		case EBattleMode.eLoseEnd:
			UpdateLoseEnd();
			break;

		case EBattleMode.eEnd:
			CalcScroll();
			break;
		}
	}

	void CalcScroll()
	{
		// The footer button switches to m_ScrollSpeedTwo only in eEnemyAppear and eMain, and the
		// field always uses the default speed. Scrolling then stops or starts by comparing the
		// territory top with the underline.
		if( isPause )
		{
			return;
		}

		//スクロールの計算　ボタンを押していたらスクロールを第二段階速度にして
		//ボタンが押されていなかったら通常のスクロールにする
		if(m_BattleMode == EBattleMode.eEnemyAppear || m_BattleMode == EBattleMode.eMain)
		{
			if(	m_Footer.IsPressScrollButton  )
			{
				SetScrollSpeed( m_ScrollSpeedTwo, m_ScrollSpeedDefault );
			}
			else
			{
				SetScrollSpeed( m_ScrollSpeedDefault, m_ScrollSpeedDefault );
			}
		}
		else
		{
			SetScrollSpeed( m_ScrollSpeedDefault, m_ScrollSpeedDefault );
		}

		Vector2 territoryPos = m_Territory.GetTerritoryTopPotision();
		// Scrolling stops while the underline is above the territory top's y; an underline of 100
		// with the top at 80 stops, and the top at 120 keeps scrolling.
		if ( m_Territory.GetUnderLine() > territoryPos.y )
		{
			SetScrollEnable( false, false , false );
		}
		else
		{
			SetScrollEnable( true, false , false );
		}
	}

	#region ポーズ
	/// ポーズ中にする
	void Pause()
	{
		// Sets the pause flag first, which also zeroes the next frame's delta time. It then
		// disables input, stops the clock, forces scrolling off, and freezes territory, effects,
		// particles and animations under the BG and UI parents, and iTweenBattle.
		m_PauseEnable = true;

		m_BattleTouch.SetInputEnable( false );
		PauseCount();
		SetScrollEnable( false, true , true );

		m_Territory.SetPause( true );
		m_EffectManager.PauseEffect();
		
		PauseAnimation( m_ParentBG );
		PauseAnimation( m_ParentUIGame );
        iTweenBattle.Pause();
    }

	public void CallPause() {
		// Goes through OnClickPause, so tutorial, skill scenes and modes other than eMain refuse
		// the pause.
		OnClickPause();
	}

	/// 再開する
	public void Resume()
	{
		// Has no effect unless paused. It re-enables input and forces scrolling on, and CalcScroll
		// later stops scrolling again if the territory is below the underline.
		if( m_PauseEnable )
		{
			m_PauseEnable = false;

			m_BattleTouch.SetInputEnable( true );
			ResumeCount();
			SetScrollEnable( true, true , true );

			m_Territory.SetPause( false );
			m_EffectManager.ResumeEffect();

			ResumeAnimation( m_ParentBG );
			ResumeAnimation( m_ParentUIGame );
        
			iTweenBattle.Resume();
		}
	}
    
	void PauseAnimation( GameObject obj )
	{
		// Pauses every active particle system and sets every animation state's normalizedSpeed to
		// 0 under obj, including obj itself; ResumeAnimation reverses this with Play and speed 1.
		ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>();
		foreach( ParticleSystem _particle in particles )
		{
			if( _particle != null )
			{
				_particle.Pause();
			}
		}

		Animation[] anims = obj.GetComponentsInChildren<Animation>();
		foreach( Animation _anim in anims )
		{
			foreach( AnimationState state in _anim )
			{
				if( state != null )
				{
					state.normalizedSpeed = 0.0f;
				}
			}
		}
	}

	void ResumeAnimation( GameObject obj )
	{
		ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>();
		foreach( ParticleSystem _particle in particles )
		{
			if( _particle != null )
			{
				_particle.Play();
			}
		}

		Animation[] anims = obj.GetComponentsInChildren<Animation>();
		foreach( Animation _anim in anims )
		{
			foreach( AnimationState state in _anim )
			{
				if( state != null )
				{
					state.normalizedSpeed = 1.0f;
				}
			}
		}
	}
	#endregion

	/// タイマー開始
	void StartCount()
	{
		// The clock is not started during a time-stop; the expiry branch in Update calls
		// ResumeCount once the stop ends.
		if( m_StopTimer <= 0.0f )
		{
			m_Header.TimeDisp.StartCount();
		}
	}

	/// タイマー停止
	void PauseCount()
	{
		m_Header.TimeDisp.PauseCount();
	}

	/// タイマー再開
	void ResumeCount()
	{
		if( m_StopTimer <= 0.0f )
		{
			m_Header.TimeDisp.ResumeCount();
		}
	}

	/// 次に再開の場合のタイマー設定
	public void SetNextStopTimer()
	{
		// Reapplies a carried-over time-stop, so 2.5 seconds left at the end of a wave start a new
		// 2.5-second stop; the carry is then cleared so it is used only once.
		if( m_NextStopTimer > 0 )
		{
			SetStopTimer( m_NextStopTimer );
		}
		m_NextStopTimer = 0.0f;
	}

	/// 時間が停止しているかの処理
	public void SetStopTimer( float tm )
	{
		// Replaces any remaining stop time instead of adding to it, pauses the clock and opens the
		// background stop effect.
		PauseCount();
		m_StopTimer = tm;
		m_Header.timeAnimation.Play( "Battle_SkillStopAppear_01" );
		if( m_StageBG != null)
		{
			if( m_StopTimerCtrl == null )
			{
				m_StopTimerCtrl = m_StageBG.AddComponent<BattleStopTimerController>();
			}

			if( m_StopTimerCtrl != null )
			{
				m_StopTimerCtrl.Open();
			}
		}
	}

	/// 時間停止中か
	/// trueなら時間停止中
	public bool IsStopTimer()
	{
		return m_StopTimer > 0.0f ? true : false;
	}

	/// 時間が停止しているかの処理
	public void ResetStopTimer()
	{
		// Moves the remaining stop time into m_NextStopTimer (zero when no stop is running). It
		// plays the disappear animation only if a stop was active, then closes the effect.
		m_NextStopTimer = m_StopTimer;
		if( m_StopTimer > 0.0f )
		{
			m_Header.timeAnimation.Play( "Battle_SkillStopDisappear_01" );
		}
		m_StopTimer = 0.0f;
		CloseStopEffect();
	}

	/// 時間停止の終了処理
	public void CloseStopEffect()
	{
		if( m_StopTimerCtrl != null )
		{
			m_StopTimerCtrl.Close();
		}
	}

	/// ポーズボタンを押したとき
	void OnClickPause()
	{
		// Refuses during the tutorial, during a skill scene, and outside eMain; otherwise it
		// pauses and opens the pause window.
		if( battleScene.tutorialEnable )
		{ //チュートリアル中はポーズさせません。
			return;
		}

		if( m_SkillEnable )
		{ //スキル演出中はポーズ押せないようにする
			return;
		}

		if( m_BattleMode != EBattleMode.eMain )
		{
			return;
		}
		
		Pause();
		SEPlayer.Play("SE_SE_0016", 1.0f, 1.0f);
		m_BattleScene.CreatePauseWindow();
	}

	/// スキル
	void OnClickUnitSkill(int unitIndex)
	{
		// A skill fires only for a valid unit index, while not paused, in eMain, and when the
		// player manager reports the skill ready.
		if (0 <= unitIndex && m_PlayerManager.unitList.Length > unitIndex && m_PauseEnable == false && m_BattleMode == EBattleMode.eMain)
		{
			if (m_PlayerManager.CheckSkillShot(unitIndex))
			{
				RunSkill(unitIndex);
			}
		}
	}

	public void RunSkill(int unitIndex)
	{
		// With cut-ins on, effect, point reset, voice, sound and pause happen only if the scene
		// window was created, and the window later calls OnSkillSceneEnd. Without cut-ins the end
		// callback runs at once. The effect's x position is UNIT_POS_X + unitIndex *
		// UNIT_POS_X_SPACE.
		m_SkillEnable = true;

		if ( m_BattleScene.useCutInEnable )
		{ //カットイン有り
			if( m_BattleScene.CreateSkillSceneWindow( m_PlayerManager.unitList[unitIndex], unitIndex, OnSkillSceneEnd ) )
			{
				m_EffectManager.CreateEffect( "ef_btl_PlayerSkillStart_01", m_EffectManager.ui2DParent.transform, new Vector3( BattleType.UI.UNIT_POS_X + unitIndex * BattleType.UI.UNIT_POS_X_SPACE, BattleType.UI.UNIT_POS_Y, 0 ) );
				m_PlayerManager.ClearSkillShotPointValue( unitIndex );
				m_BattleScene.PlayVoice( unitIndex, m_PlayerManager.unitList[unitIndex].NormalSkillData.SkillVoiceId );
				SEPlayer.Play("SE_SE_0013", 1.0f, 1.0f);
				Pause();
			}
		}
		else
		{ //カットイン無し
			m_EffectManager.CreateEffect( "ef_btl_PlayerSkillStart_01", m_EffectManager.ui2DParent.transform, new Vector3( BattleType.UI.UNIT_POS_X + unitIndex * BattleType.UI.UNIT_POS_X_SPACE, BattleType.UI.UNIT_POS_Y, 0 ) );
			m_PlayerManager.ClearSkillShotPointValue( unitIndex );
			m_BattleScene.PlayVoice( unitIndex, m_PlayerManager.unitList[unitIndex].NormalSkillData.SkillVoiceId );
			SEPlayer.Play("SE_SE_0013", 1.0f, 1.0f);
			OnSkillSceneEnd( unitIndex );
		}
	}

	void OnSkillSceneEnd( int unitIndex )
	{
		// Clears the skill flag, resumes, and starts the skill with the current frame count.
		m_SkillEnable = false;
		Resume();
		m_PlayerManager.SetSkill( Time.frameCount, 0, unitIndex );
	}

	////////////////////////////////////////////////////////////

	/// スキル押した
	void OnPressUnitSkill(int unitIndex)
	{
		// While paused, the skill detail opens only if the pause window is showing; otherwise the
		// normal skill window opens. The release handler below closes whichever of the two
		// applies.
		if ( 0 <= unitIndex && m_PlayerManager.unitList.Length > unitIndex )
		{
			if ( m_PauseEnable )
			{
				if ( m_BattleScene.IsPauseWindow() )
				{
					m_BattleScene.OpenPauseSkillWindow( m_PlayerManager.unitList[unitIndex], null );
				}
			}
			else
			{
				m_BattleScene.OpenSkillWindow( m_PlayerManager.unitList[unitIndex], null );
			}
		}
	}

	/// スキル離した
	void OnReleaseUnitSkill(int unitIndex)
	{
		if ( 0 <= unitIndex && m_PlayerManager.unitList.Length > unitIndex )
		{
			if ( m_PauseEnable )
			{
				if ( m_BattleScene.IsPauseWindow() )
				{
					m_BattleScene.ClosePauseSkillWindow();
				}
			}
			else
			{
				m_BattleScene.CloseSkillWindow();
			}
		}
	}

	/// 線スタート
	void OnLineStart(List<BattleTouch.LineObject> list)
	{
		// The first queued line goes to the player manager at once with an appear effect; later
		// lines wait until OnPlayerArrival removes the one in front of them.
		m_LineSelect.Add(new LineSelect(list, false) );
		if( m_LineSelect.Count == 1 )
		{
			m_PlayerManager.SetLineList( list );
			m_EffectManager.CreateEffect( "ef_btl_Appear_01", m_EffectManager.scrollParent.transform, m_PlayerManager.GetSDPlayer().transform.localPosition );
		}
	}

	/// 線次
	void OnLineNext(List<BattleTouch.LineObject> list)
	{
	}

	/// ライン完了
	void OnLineOK(List<BattleTouch.LineObject> list)
	{
		// Marks the newest line complete. Any earlier entry still unmarked is forced to true with
		// a warning, so every queued line counts as complete.
		int lsCount = m_LineSelect.Count-1;
		m_LineSelect[lsCount].lineEnable = true;

		//エラーチェック
		foreach( LineSelect ls in m_LineSelect )
		{
			if( !ls.lineEnable )
			{
				DWDebug.LogWarning( "error : ラインOKエラー = ラインOKになっていないデータがあります。強制的に有効にしました。" );
				ls.lineEnable = true;
			}
		}

		resultData.line_ok_count++;
	}

	/// ライン未完了
	void OnLineNG()
	{
		// Removes the newest line only if it never completed. If the queue is then empty, the
		// character is hidden with a vanish effect.
		int lsCount = m_LineSelect.Count-1;
		if( !m_LineSelect[lsCount].lineEnable ) //ラインOKになっていないなら
		{
			m_LineSelect.RemoveAt( lsCount );
			if( m_LineSelect.Count <= 0 )
			{
				m_PlayerManager.SetView( false );
				m_EffectManager.CreateEffect( "ef_btl_Vanish_01", m_EffectManager.scrollParent.transform, m_PlayerManager.GetSDPlayer().transform.localPosition );
			}
		}
	}

	/// ラインに当たった
	void OnLineHit(Collider other, BattleLine line)
	{
		// Ignored during a time-stop and for the line currently being drawn. Bullet hits deal
		// damage only under damage rule 1; enemy unit hits deal damage unless the unit's attribute
		// is in the player's non-line-damage set. Both kinds are skipped while the avoidance timer
		// covers the attacker's attribute.
		bool hitEnable = false;

		if( IsStopTimer() ) {
			return;
		}

		//タッチ中のラインには当たり判定しない
		if( m_BattleTouch.CheckTouchLine() == line )
		{
			return;
		}

		//中心位置を計算して表示
		Vector3 pos = other.ClosestPointOnBounds( line.GetCollider().transform.position );
		// The contact point is divided by UIRoot's scale and converted to grid space, so popups
		// and effects line up with the grid.
		pos = m_Territory.battleGrid.GetScreenToGridPos( new Vector3( pos.x * (1/m_BattleScene.UIRoot.transform.localScale.x), pos.y * (1/m_BattleScene.UIRoot.transform.localScale.y), pos.z * (1/m_BattleScene.UIRoot.transform.localScale.z) ) );

		BattleBullet bullet = SearchBattleBullet( other.gameObject );
		if( bullet != null )
		{ //BattleBullet指定
			if( m_DamageRule == 1 )
			{ //ダメージ判定がある場合

				//回避特性チェック
				if( m_PlayerManager.IsNonDamage() &&
					m_PlayerManager.CheckNonDamageTimerAttr( bullet.status.attribute ) )
				{ //回避状態ならダメージ無し
					return;
				}

				// Damage is truncated to int and compared with (int)(HpMax *
				// m_BattleBigDamageRate); with HpMax 1000 and 0.4, a hit of 400 or more gets the
				// large popup.
				int damage = (int)CalcDamageLine( bullet );
				float scale = 1.0f;
				if( damage >= (int)(m_PlayerManager.m_Present.m_HpMax * m_BattleBigDamageRate) )
				{
					scale = m_BattleBigDamageViewSize;
				}
				m_BattleScene.CreateDamagePlayerPopup( damage, m_Territory.battleGrid.GetGridPosToScreen( pos ), scale, m_ParentUIGame.transform );

				m_PlayerManager.SetDamage( damage );
				SetPlayerHp( m_PlayerManager.m_Present.m_Hp, m_PlayerManager.m_Present.m_HpMax, damage, 2.0f );
				hitEnable = true;
			}
			// Bullet hits are counted even when damage rule 1 is not in effect.
			resultData.line_bullet_hit_count++;
		}
		else
		{ //BattleUnit指定
			BattleUnit unit = SearchBattleUnit( other.gameObject );
			if( unit != null )
			{
				//敵の属性が無効の属性かチェック
				if( BattleParamTimeData.CheckParamAttr( m_PlayerManager.m_Present.m_NonLineDamageData, unit.m_Present.m_Attribute ) )
				{
					return;	//無効になっている場合は処理しない
				}

				//回避ターンチェック
				if( m_PlayerManager.IsNonDamage() &&
					m_PlayerManager.CheckNonDamageTimerAttr( unit.m_Present.m_Attribute ) )
				{ //回避状態ならダメージ無し
					return;
				}

				int damage = (int)CalcDamageLine( unit );
				float scale = 1.0f;
				if( damage >= (int)(m_PlayerManager.m_Present.m_HpMax * m_BattleBigDamageRate) )
				{
					scale = m_BattleBigDamageViewSize;
				}
				m_BattleScene.CreateDamagePlayerPopup( damage, m_Territory.battleGrid.GetGridPosToScreen( pos ), scale, m_ParentUIGame.transform );

				m_PlayerManager.SetDamage( damage );
				SetPlayerHp( m_PlayerManager.m_Present.m_Hp, m_PlayerManager.m_Present.m_HpMax, damage, 2.0f );
				m_PlayerManager.m_Present.m_HitLineCount++;
				m_PlayerManager.m_Present.m_DamageValue += damage;
				// Hit rate is this hit's share of maximum HP, so 150 damage against 1000 gives
				// 0.15; attribute and category are cleared to 0.
				m_PlayerManager.m_Present.m_HitRate = (float)damage / (float)m_PlayerManager.m_Present.m_HpMax;
				m_PlayerManager.m_Present.m_HitAttribute = 0;
				m_PlayerManager.m_Present.m_HitCategory = 0;
				hitEnable = true;
				resultData.line_enemy_hit_count++;
			}
		}
		
		//ラインに当たったらエフェクトを出す
		if( hitEnable )
		{
			m_EffectManager.CreateEffect( "ef_btl_Hit_Line_01", m_EffectManager.scrollParent.transform, pos );

			//先頭のラインのアニメーションを再生する
			int index = 0;
			// The animation plays on the first point of the first queued line, not on the line
			// that was hit.
			if( m_LineSelect.Count > 0 && m_LineSelect[index].lineList.Count > 0 )
		 	{
				m_LineSelect[index].lineList[0].line.StartAnim();
		 		m_LineSelect[index].lineList[0].lineChara.StartAnim();
		 	}

			//ラインに当たった回数
			m_PlayerManager.m_Present.m_LineHitCount ++;
		}

		//直接入力で、当たったら獲得済みラインを消す
		if( m_DamageRule == 1 && line.type == BattleLine.LineType.Hand )
		{
			//弾の場合は弾も消す
			if ( bullet != null ) {
				// Under rule 1, a hit on a hand-drawn line also destroys the bullet if there is
				// one, cancels the touch line and clears every queued line.
				Destroy( other.gameObject );
			}
			m_BattleTouch.CancelLine();
			DeleteAllSelectLine();
			m_PlayerManager.SetView( false );
			m_EffectManager.CreateEffect( "ef_btl_Vanish_01", m_EffectManager.scrollParent.transform, m_PlayerManager.GetSDPlayer().transform.localPosition );
		}
	}

	/// ラインタッチキャンセル
	void OnLineCancel()
	{
		// Counts a cancel only while lines were queued, then drops them all and hides the
		// character.
		if( m_LineSelect.Count > 0 ) {
			resultData.line_double_cancel_count++;	// 指押してから２重線が出るか取得
		}

		m_BattleTouch.CancelLine();
		DeleteAllSelectLine();
		m_PlayerManager.SetView( false );
	}

	/// プレイヤーの到着
	void OnPlayerArrival()
	{
		//線が有効でない場合はエナジー処理はしない
		int				lsCount = 0;
		// Runs when the character reaches the end of the first queued line. If that line is
		// complete, it collects the enclosed cells, runs attacks, heals and mine damage, and
		// updates combo and statistics. It then removes the line and starts the next one or hides
		// the character.
		if( !m_LineSelect[lsCount].lineEnable )
		{
			return;
		}
		
		//エナジー判定
		int				energyNum = 0;
		int				energyAttackNum = 0;
		int				energyMineNum = 0;

		BattleDebris	debris = null;

		//キャラクターの属性攻撃数
		int[]			counts = new int[m_PlayerManager.unitList.Length];
		// Number of enclosed energies that match each unit's attribute, indexed like unitList.
		for( int ii = 0; ii < m_PlayerManager.unitList.Length; ++ii ) { counts[ii] = 0; }

		int					ii_num = 11;
		//エナジーで獲得した補正値
		int[]				etcCounts = new int[ii_num];
		// etcCounts has 11 slots indexed by grid attribute value and counts every enclosed cell by
		// attribute, including debris.
		for( int ii = 0; ii < ii_num; ++ii ) { etcCounts[ii] = 0; }

		//ＳＥ用チェック
		bool			seEnable = false;

		//範囲セット
		int					magic = m_Territory.GetMagicNum();
		// Each Vector3i returned here holds three grid numbers, and CheckTerritoryTarget checks
		// all three of them.
		Vector3i[]			territoryList = m_BattleTouch.CreateTerritory( m_LineSelect[lsCount].lineList );

		// 四角エナジー数保存
		m_Territory.GetMagicSizeNum( ref m_PlayerManager.m_Present.m_MagicCounts, magic );

		m_PlayerManager.m_Present.m_SDCharaLineTime = m_PlayerManager.GetSDPlayer().GetLineTime();
		//エナジー係数ハンドラ
		int[]				coefficientEnergyCounts = new int[ii_num];
		float[]				coefficientEnergyList = new float[ii_num];
		for( int ii = 0; ii < ii_num; ++ii )
		{
			coefficientEnergyCounts[ii] = 0;
			coefficientEnergyList[ii] = 1.0f;
		}
		// Line coefficients are computed before CheckTerritoryTarget because that call deactivates
		// the cells, and the line pass skips inactive cells.
		CalcEnergyCoefficientLine( ref coefficientEnergyList, ref coefficientEnergyCounts );

		List<int>			nonLineGridNos = new List<int>( );
		// Fills every count by reference and marks the collected cells inactive, so cells shared
		// by several entries are counted only once.
		CheckTerritoryTarget( territoryList, ref energyNum, ref energyAttackNum, ref counts, ref etcCounts, ref energyMineNum, ref debris, nonLineGridNos );
		
		// フィールドアイテム取得処理
		List<BattleField.FieldEntryObject>		fieldEntries = CheckFieldItem( territoryList );

		//エナジーを吸い込むスキルがあったら
		if( m_EnergyGetEnable )
		{
			//吸い込む数
			foreach( BattleGrid.EnergyObject energyObj in m_Territory.battleGrid.GetEnergyObjectList() )
			{
				// The energy-pull item adds matching cells anywhere on the grid, through the same
				// single-cell check, before the flag is cleared.
				if( energyObj.enable )
				{
					if( m_EnergyGetNo == 0 || (int)energyObj.data.gridAttribute == m_EnergyGetNo )
					{
						CheckTerritoryTarget( energyObj.gridNo, ref energyNum, ref energyAttackNum, ref counts, ref etcCounts, ref energyMineNum, ref debris, nonLineGridNos );
					}
				}
			}
			m_EnergyGetEnable = false;
		}
		//エナジー計算
		CalcEnergyCoefficient( energyNum, etcCounts, ref coefficientEnergyList, ref coefficientEnergyCounts );

		//攻撃に無い属性用のカウント表示
		foreach( int no in nonLineGridNos )
		{
			// Cells enclosed but not on the line get a count popup showing energyNum at their
			// screen position.
			m_BattleScene.CreateEnergyNumberPopup( 0, energyNum, m_Territory.battleGrid.GetGridPosToScreen( m_Territory.battleGrid.GetGridPos( no ) ), m_ParentUIGame.transform );
		}

		//攻撃ボイスを出力する代表キャラ決める
		int attackPlayerIndex = GetAttackVoiceCharaIndex( counts, m_PlayerManager.unitList );

		//プレイヤー攻撃ダメージ
		for (int ii = 0; ii < m_PlayerManager.unitList.Length; ii++)
		{
			// attributeCoefficient is 0.25 plus 0.15 per attribute step, so attribute 2 gives
			// 0.55. The energy coefficient is taken from the slot for the unit's attribute.
			if (counts[ii] > 0 && m_PlayerManager.unitList[ii] != null )
			{
				//属性カウント値の計算
				float attributeCoefficient = 0.25f + (m_PlayerManager.unitList[ii].Attribute * 0.15f);

                m_PlayerManager.SetAttack(resultData.chara_boxed_count, attributeCoefficient, ii, counts[ii], etcCounts, energyAttackNum, territoryList.Length, coefficientEnergyList[m_PlayerManager.unitList[ii].Attribute], m_LineSelect[lsCount].lineList, attackPlayerIndex == ii);
                seEnable = true;
			}

			if( !m_BattleScene.tutorialEnable )
			{ //通常
				// Outside the tutorial every unit gains skill points, even one with no matches,
				// from its own count and from the rest of the enclosed energy; 5 matches out of 8
				// passes 5 and 3.
				m_PlayerManager.AddSkillShotPointValue( ii, counts[ii], (energyNum - counts[ii]) );
			}
		}

		//回復エナジー、機雷
		bool mineEnable = false;
		// Walks the attribute slots for recovery and mine cells; other attributes were already
		// handled by the attack loop above.
		for( int ii = 0; ii < ii_num; ++ii )
		{
			if( etcCounts[ii] > 0 )
			{
				switch( (BattleType.EGridAttribute)ii )
				{
				case BattleType.EGridAttribute.eRecovery:
					m_PlayerManager.SetHeal( resultData.chara_boxed_count, 0.5f, etcCounts[ii], etcCounts, energyAttackNum, territoryList.Length, coefficientEnergyList[ii], m_LineSelect[lsCount].lineList );
					seEnable = true;
					break;
				case BattleType.EGridAttribute.eDebrisMine:
					if (mineEnable == false)
					{	// 機雷のダメージ
						// Mine damage is created once per arrival, using the last debris found and
						// the total mine count.
						debris.CreateMineDamege(0.5f, energyMineNum);
					}
					mineEnable = true;
					break;
				}
			}
		}

		// Every collected energy adds to the combo, and AddCombo clamps the total and updates the
		// record.
		AddCombo(energyNum);

        if (resultData.one_max_energy_count < energyNum)
        {
            resultData.one_max_energy_count = energyNum;
		    DWDebug.Log("一度に囲った最大エナジー数更新 : " + resultData.one_max_energy_count);
        }

        if(resultData.one_max_territory_count < territoryList.Length)  {
             resultData.one_max_territory_count = territoryList.Length;
        }
        resultData.total_energy_count += energyNum;
        resultData.total_territory_count += territoryList.Length;
        resultData.total_fielditem_count += fieldEntries.Count;

		// Adds this arrival's per-attribute counts to the 11-slot totals created in BattleStart.
		for( int ii = 0; ii < ii_num; ++ii )
		{
			resultData.total_attr_energy_counts[ii] += etcCounts[ii];
		}

        // フィールドアイテム獲得数 カウント
        foreach(BattleField.FieldEntryObject ety in fieldEntries)  {
            // The dictionary accumulates over the whole battle, and the result array is rebuilt
            // from it on every arrival.
            if(m_FieldItemDic.ContainsKey(ety.data.data.field_item_id))  {
                m_FieldItemDic[ety.data.data.field_item_id] += 1;
            }
            else  {
                m_FieldItemDic[ety.data.data.field_item_id] = 1;
            }
        }

        // 周回用 別の形でリザルトにもっていくためにいったんListで
        List<FieldItemData> lst = new List<FieldItemData>();
        foreach( var item in m_FieldItemDic ) {
            FieldItemData data = new FieldItemData();
            data.field_item_id = item.Key;
            data.count = item.Value;
            lst.Add(data);
        }
        resultData.total_attr_fielditem_counts = lst.ToArray();

		// SE出力
		if (seEnable)
		{
			SEPlayer.Play("SE_SE_0006", 1.0f, 1.0f);
		}

		//もうつかわれないラインを消す
		m_BattleTouch.DeleteLine( m_LineSelect[lsCount].lineList );

		m_BattleTouch.ReCheck();
		// Removes the processed line, which is always index 0; the next queued line, if any,
		// becomes the character's new path.
		m_LineSelect.RemoveAt( lsCount );
		if( m_LineSelect.Count > 0 )
		{
			m_PlayerManager.SetLineList( m_LineSelect[0].lineList );
			m_EffectManager.CreateEffect( "ef_btl_Appear_01", m_EffectManager.scrollParent.transform, m_PlayerManager.GetSDPlayer().transform.localPosition );
		}
		else
		{
			m_PlayerManager.SetView( false );
			m_EffectManager.CreateEffect( "ef_btl_Vanish_01", m_EffectManager.scrollParent.transform, m_PlayerManager.GetSDPlayer().transform.localPosition );
		}

		//コンティニュー時のデータ保存
		m_PlayerManager.m_Present.m_AttrEnergyNums = etcCounts;
		// m_AttackId receives the boxed count before it is incremented, so the first arrival uses
		// id 0.
		m_PlayerManager.m_Present.m_AttackId = resultData.chara_boxed_count;
		resultData.chara_boxed_count++;
	}

	/// エナジーが新しく創られた場合の処理
	void OnNewEnergyData( BattleGrid.EnergyObject energyObj, bool newDataEnable, bool enemyEnable )
	{
		//テリトリーの削除
		int num = energyObj.gridNo - m_Territory.battleGrid.GridNum();
		if( num >= 0 )
		{
			BattleTerritory.GridTerritoryData ter = m_Territory.GetGridTerritoryData( num );
			ter.enable = false;
		}

		if( !newDataEnable )
		{
			if( enemyEnable )
			{
				m_EffectManager.CreateEffect( "ef_btl_PlayerEnergyChange_Enemy", m_EffectManager.bgScrollParent.transform, m_Territory.battleGrid.GetGridPos( energyObj.gridNo ), Quaternion.identity, null, 0,  LayerMask.NameToLayer( "BG" ) ); //敵に当たるまで
			}
			else
			{
				// The five element attributes select effects by their own number and recovery
				// selects 11; any other attribute plays no effect.
				int num2 = -1;
				switch( energyObj.data.gridAttribute )
				{
				case BattleType.EGridAttribute.eFire: 		num2 = (int)energyObj.data.gridAttribute; break;
				case BattleType.EGridAttribute.eWater: 		num2 = (int)energyObj.data.gridAttribute; break;
				case BattleType.EGridAttribute.eGrass: 		num2 = (int)energyObj.data.gridAttribute; break;
				case BattleType.EGridAttribute.eLight: 		num2 = (int)energyObj.data.gridAttribute; break;
				case BattleType.EGridAttribute.eDarkness:	num2 = (int)energyObj.data.gridAttribute; break;
				case BattleType.EGridAttribute.eRecovery:	num2 = 11; break;
				}

				if( num2 >= 0 )
				{
					m_EffectManager.CreateEffect( "ef_btl_PlayerEnergyChange_" + num2.ToString("00"), m_EffectManager.bgScrollParent.transform, m_Territory.battleGrid.GetGridPos( energyObj.gridNo ), Quaternion.identity, null, 0,  LayerMask.NameToLayer( "BG" ) );
				}
			}
		}
	}

	// 攻撃時に攻撃ボイスを再生するキャラクターを抽選して返す。
	public int GetAttackVoiceCharaIndex( int[] counts, UnitData[] unitList )
	{
		// おともを含めて、攻撃に使用しているキャラクターの数を調べる。
		int usedCharaNum = 0;
		// Counts units with a positive count, draws a value with BattleRandom.BattleRange(0,
		// used), and returns the unit at that position among the users. With counts {0, 3, 2}, a
		// draw of 1 returns index 2; when no position matches, 0 is returned.
		for ( int idx = 0; idx < unitList.Length; idx ++ )
		{
			if ( counts[idx] > 0 && unitList[idx] != null )
			{
				usedCharaNum ++;
			}
		}

		// 攻撃に使用しているキャラクターの数をランダムで取得する。
		int rndValue = BattleRandom.BattleRange( 0, usedCharaNum );

		// 攻撃に使っているキャラクターの数を数えて、引いた乱数の数字に一致するキャラクターインデックスを返す。
		int count = 0;
		for ( int idx = 0; idx < unitList.Length; idx ++ )
		{
			if ( counts[idx] > 0 )
			{
				if ( count == rndValue )
				{
					return idx;
				}
				count ++;
			}
		}

		return 0;
	}

	void CheckTerritoryTarget( Vector3i[] terList, ref int energyCount, ref int energyAttackCount, ref int[] counts, ref int[] etcCounts, ref int minecount, ref BattleDebris debris, List<int> nonLineGridNos )
	{
		// Checks all three grid numbers of every entry; a cell shared by several entries counts
		// once because the first visit makes it inactive.
		for( int ii = 0; ii < terList.Length; ++ii )
		{
			for( int jj = 0; jj < 3; ++jj )
			{
				int gridNo = 0;
				if( jj == 0 ) gridNo = terList[ii].x;
				else if( jj == 1 ) gridNo = terList[ii].y;
				else if( jj == 2 ) gridNo = terList[ii].z;
				CheckTerritoryTarget( gridNo, ref energyCount, ref energyAttackCount, ref counts, ref etcCounts, ref minecount, ref debris, nonLineGridNos );
			}
		}
	}

	bool CheckTerritoryTarget( int gridNo, ref int energyCount, ref int energyAttackCount, ref int[] counts, ref int[] etcCounts, ref int minecount, ref BattleDebris debris, List<int> nonLineGridNos )
	{
		// Returns false for inactive cells. Each active cell is disabled and counted in etcCounts
		// before the switch, so debris cells are counted even when nothing else happens to them.
		if ( m_Territory.battleGrid.GetGridActive( gridNo ) == false )		return false;

		BattleType.EGridAttribute attribute	= m_Territory.battleGrid.GetGridAttribute( gridNo );
		m_Territory.battleGrid.SetGridEnable( gridNo, false );

		etcCounts[(int)attribute]++;
		switch( attribute )
		{
		case BattleType.EGridAttribute.eRecovery: //回復
			// A recovery cell is consumed, flies toward the heal position and adds to the energy
			// total, but not to the attack total.
			m_Territory.battleGrid.SetGridActive( gridNo, false );

			//回復エナジー吸い込み
			CreateGainEnergy( gridNo, GetHealPosition(), BattleType.Energy.AGAIN_TIME_HEAL );

			energyCount++;
			break;

		case BattleType.EGridAttribute.eDebris1: //障害物
			//囲んでも発動しない
			break;

		case BattleType.EGridAttribute.eDebris2: //障害物2
			//囲んでも発動しない
			break;

		case BattleType.EGridAttribute.eDebrisMine://機雷
			m_Territory.battleGrid.SetGridActive( gridNo, false );

			//回復エナジー吸い込み
			CreateGainEnergy( gridNo, GetHealPosition(), BattleType.Energy.AGAIN_TIME_HEAL );

			// A mine cell is consumed and counted, and its BattleDebris is kept; when several
			// mines are enclosed, the last one found is used for the damage.
			minecount++;

			//デブリを攻撃する
			debris = m_Territory.battleGrid.GetEnergyObject( gridNo ).obj.GetComponent<BattleDebris>();
			break;

		case BattleType.EGridAttribute.eDebrisRotaryBlade: //回転刃
			//囲んでも発動しない
			break;

		default: //通常属性、エナジーを壊すタイプ
			// An attribute cell is consumed and adds to both totals. Each unit whose attribute
			// matches gets a flying energy toward its icon slot, a chain effect and one count.
			// Only this branch returns true.
			m_Territory.battleGrid.SetGridActive( gridNo, false );
			energyCount++;
			energyAttackCount++;

			//キャラクターの属性に一致するエナジーだけ吸い込む
			for( int ii = 0; ii < m_PlayerManager.unitList.Length; ++ii )
			{
				UnitData chara = m_PlayerManager.unitList[ii];
				if( chara == null )					continue;
				if(!CheckAttribute( attribute, chara.Attribute ))	continue;

				//属性カウント値の計算
				float attributeCoefficient = 0.25f + ((int)attribute * 0.15f);

				//スキル用に吸い込まれエナジーを作ります
				BattleGrid.EnergyObject energyObj = CreateGainEnergy( gridNo, new Vector3( BattleType.Energy.AGAIN_POS_X + ii * BattleType.Energy.AGAIN_POS_X_SPACE, BattleType.Energy.AGAIN_POS_Y, 0 ), attributeCoefficient );

				//キャラ攻撃の光
				m_EffectManager.CreateEffect( "ef_btl_chain_01", m_EffectManager.scrollParent.transform, energyObj.obj.transform.localPosition );

				counts[ii] ++;
			}
			// Cells off the first queued line are collected for the count popup in
			// OnPlayerArrival.
			if( !CheckLineGridNo( gridNo ) ) nonLineGridNos.Add( gridNo );
			return true;
		}
		return false;
	}

	List<BattleField.FieldEntryObject> CheckFieldItem( Vector3i[] terList )
	{
		// Applies each collected item by field_no: 0 money, 1 added time, 2 time-stop, 3 speed
		// timer, 4 field heal, 5 energy pull, 6 non-damage timer, 7 attack timer, 8 defense timer.
		// Time parameters are in 1/10000 seconds, so a param1 of 30000 adds 3 seconds, and added
		// times are summed into one popup.
		float 								addTime = 0;
		List<BattleField.FieldEntryObject>	hitList = m_Field.HitItem( terList );
		foreach( BattleField.FieldEntryObject entry in hitList )
		{
			switch( entry.data.data.field_no )
			{
			case 0:
				m_Field.MoveGainItem( entry, GetCoinPosition(), 0.6f, m_EffectManager.ui2DParent.transform );
				m_Footer.MoneyDisp.AddTargetItemNum( entry.data.data.param1, 0.5f );
				break;

			case 1:
				m_Field.MoveGainItem( entry, GetTimePosition(), 0.6f, m_EffectManager.ui2DParent.transform );
				float addt = entry.data.data.param1 / 10000.0f;
				addTime += addt;
				AddTime( addt );
				break;

			case 2:
				m_Field.MoveGainItem( entry, GetTimePosition(), 0.6f, m_EffectManager.ui2DParent.transform );
				float stopt = entry.data.data.param1 / 10000.0f;
				// The item's duration replaces any time-stop still running rather than adding to
				// it.
				SetStopTimer( stopt );
				break;

			case 3:
				m_Field.MoveGainItem( entry, GetHealPosition(), 0.6f, m_EffectManager.ui2DParent.transform );
				float mrt = entry.data.data.param1 / 10000.0f;
				float spt = entry.data.data.param2 / 10000.0f;
				m_PlayerManager.SetSpeedTimer( mrt, spt );
				break;

			case 4:
				m_Field.MoveGainItem( entry, GetHealPosition(), 0.6f, m_EffectManager.ui2DParent.transform );
				m_PlayerManager.AddHealValueField( entry.data.data.param1 );
				break;

			case 5:
				m_Field.MoveGainItem( entry, GetHealPosition(), 0.6f, m_EffectManager.ui2DParent.transform );
				SetEnergyGetNo( entry.data.data.param1 );
				break;

			case 6:
				m_Field.MoveGainItem( entry, GetHealPosition(), 0.6f, m_EffectManager.ui2DParent.transform );
				float ndt = entry.data.data.param1 / 10000.0f;
				m_PlayerManager.SetNonDamageTimer( -1, ndt );
				break;

			case 7:
				m_Field.MoveGainItem( entry, GetHealPosition(), 0.6f, m_EffectManager.ui2DParent.transform );
				float attt = entry.data.data.param1 / 10000.0f;
				m_PlayerManager.SetAttackTimer( attt, entry.data.data.param2 );
				break;

			case 8:
				m_Field.MoveGainItem( entry, GetHealPosition(), 0.6f, m_EffectManager.ui2DParent.transform );
				float deft = entry.data.data.param1 / 10000.0f;
				m_PlayerManager.SetDefenseTimer( deft, entry.data.data.param2 );
				break;

			default:
				m_Field.MoveGainItem( entry, GetHealPosition(), 0.6f, m_EffectManager.ui2DParent.transform );
				break;
			}
		}

		if( addTime > 0 )
		{
			m_BattleScene.CreateTimePlusPopup( addTime, m_ObjTargetTime.transform );
		}

		return hitList;
	}

	/// <summary>
	/// A countdown gains the time and a count-up loses it, so 40 seconds elapsed minus 5 gives 35.
	/// If the display is not paused after SetCount, it is restarted; during a time-stop it is
	/// started and immediately paused again.
	/// </summary>
	public void AddTime( float addTime )
	{
		// 時間増減
		if( m_CountType == BattleType.ECountType.eDown )
		{
			m_Header.TimeDisp.SetCount( m_Header.TimeDisp.TimeLeft + addTime, CmnTimer.ECountType.eDown, false, false );
		}
		else
		{
			m_Header.TimeDisp.SetCount( m_Header.TimeDisp.TimeLeft - addTime, CmnTimer.ECountType.eUp, false, false );
		}
		if( !m_Header.TimeDisp.IsPause )
		{
			if( m_StopTimer > 0.0f )
			{
				m_Header.TimeDisp.StartCount();
				PauseCount();
			}
			else
			{
				StartCount();
			}
		}
	}

	/// <summary>
	/// The curve runs from the cell's screen position through a control point 150 to the right of
	/// and 10 below the target, so a target of (100, 50) gives (250, 40), and timeCount is passed
	/// along with the points.
	/// </summary>
	BattleGrid.EnergyObject CreateGainEnergy( int gridNo, Vector3 targetPos, float timeCount )
	{
		//回復エナジー吸い込み
		BattleGrid.EnergyObject energyObj = m_Territory.battleGrid.CreateGainEnergy( gridNo, "gainEnergy", m_EffectManager.ui2DParent.transform );

		//ベジエ曲線を作る
		CurveBezier bezier = energyObj.obj.AddComponent<CurveBezier>();
		//エナジーの位置を画面座標に変換する
		Vector3 originPos = m_Territory.battleGrid.GetGridPosToScreen( energyObj.obj.transform.localPosition );

		Vector3 tangentPos = new Vector3( targetPos.x + 150, targetPos.y - 10, targetPos.z );

		Vector3[] posList = new Vector3[] { originPos, tangentPos, targetPos };
		bezier.SetCurveInfo( posList, timeCount, OnGainEnergyUpdate, OnGainEnergyEnd );

		return energyObj;
	}

	void OnGainEnergyUpdate( CurveBezier bezier )
	{
		// Called by the curve every frame; it mirrors the battle pause onto the flying energy. The
		// drop and ranking point callbacks below do the same.
		if( m_PauseEnable )
		{
			bezier.Pause();
		}
		else
		{
			bezier.Resume();
		}
	}

	void OnGainEnergyEnd( GameObject obj )
	{
		Destroy( obj );
	}

	void SetEnergyGetNo( int no )
	{
		m_EnergyGetNo = no;
		m_EnergyGetEnable = true;
	}

	/// 敵のドロップアイテム生成(指定したタイミングから出現、到着して1ボーナス、ドロップUIのポップ開始する)
	public void CreateEnemyDropItem( Vector3 pos, Vector3 targetPos, float waitTime, int rarity)
	{
		// The coroutine waits waitTime of pause-aware game time, spawns the drop, waits one more
		// second, and adds 1 to the item counter. If the drop object exists, it then flies to
		// targetPos along a curve with a control point 200 right and 20 down, with 0.4 as the
		// curve time.
		StartCoroutine(yieldCreateEnemyDropItem(pos, targetPos, waitTime, rarity));
	}

	// 敵のドロップアイテム生成の中身（指定したタイミングから出現、到着して1ボーナス、ドロップUIのポップ開始する）
	public IEnumerator yieldCreateEnemyDropItem( Vector3 pos, Vector3 targetPos, float waitTime, int rarity )
	{
		//待ち
		yield return BattleWaitForSeconds( waitTime );

		//敵の死骸の上に生成
		GameObject obj = m_BattleScene.CreateEnemyDropItem( pos, rarity );

		//要１秒待ち
		yield return BattleWaitForSeconds( 1.0f );

		//ボーナスはやっとここから撒くように, 
		m_Footer.ItemDisp.AddTargetItemNum( 1, 1.0f );

		//ベジエ曲線を作る
		if( obj != null )
		{
			CurveBezier bezier = obj.AddComponent<CurveBezier>();
			Vector3 tangentPos = new Vector3( targetPos.x + 200, targetPos.y - 20, targetPos.z );
			bezier.SetCurveInfo( new Vector3[]{ pos, tangentPos, targetPos }, 0.4f, OnEnemyDropItemUpdate, OnEnemyDropItemEnd );
			SEPlayer.Play( "SE_SE_0015", 1.0f, 1.0f );
		}
	}

	void OnEnemyDropItemUpdate( CurveBezier bezier )
	{
		if( m_PauseEnable )
		{
			bezier.Pause();
		}
		else
		{
			bezier.Resume();
		}
	}

	void OnEnemyDropItemEnd( GameObject obj )
	{
		Destroy( obj );
	}

	/// 何か起こった時のポイント増加表示
	public void CreateEventRankingPoint( int eventPoint , Vector3 pos, Vector3 targetPos, float waitTime)
	{
		// Same flow for the ranking point counter: a popup at pos, eventPoint added after one
		// second, then the flight. If no popup is created, nothing happens after the first wait.
		StartCoroutine( yieldCreateEventRankingPoint( eventPoint, pos, targetPos, waitTime) );
	}

	// 何か起こった時のポイント増加表示の中身（指定したタイミングから出現、到着して1ボーナス、ドロップUIのポップ開始する）
	public IEnumerator yieldCreateEventRankingPoint( int eventPoint, Vector3 pos, Vector3 targetPos, float waitTime )
	{
		//待ち
		yield return BattleWaitForSeconds( waitTime );
        BattleValuePopup objPopup = m_BattleScene.CreateEventRankingPoint( pos, eventPoint );
        if ( objPopup != null )
        {
            GameObject obj = objPopup.gameObject;

            //要１秒待ち
            yield return BattleWaitForSeconds(1.0f);

            //ボーナスはやっとここから撒くように,
            DWDebug.Log("ランキングイベントポイント:" + eventPoint);
            m_Footer.EventItemDisp.AddTargetItemNum(eventPoint, 1.0f);

            //ベジエ曲線を作る
            CurveBezier bezier = obj.AddComponent<CurveBezier>();
            Vector3 tangentPos = new Vector3(targetPos.x + 200, targetPos.y - 20, targetPos.z);
            bezier.SetCurveInfo(new Vector3[] { pos, tangentPos, targetPos }, 0.4f, OnRankingPointUpdate, OnRankingPointEnd);
            SEPlayer.Play("SE_SE_0015", 1.0f, 1.0f);
        }
        
	}

	/// 何か起こった時のポイント増加表示
	public void Create30RankingPoint( int eventPoint , Vector3 pos, Vector3 targetPos, float waitTime)
	{
		// Same as the ranking point flow above, but the points go to the short point counter.
		StartCoroutine( yieldCreate30RankingPoint( eventPoint, pos, targetPos, waitTime) );
	}

	// 何か起こった時のポイント増加表示の中身（指定したタイミングから出現、到着して1ボーナス、ドロップUIのポップ開始する）
	public IEnumerator yieldCreate30RankingPoint( int eventPoint, Vector3 pos, Vector3 targetPos, float waitTime )
	{
		//待ち
		yield return BattleWaitForSeconds( waitTime );
        BattleValuePopup objPopup = m_BattleScene.Create30RankingPoint( pos, eventPoint );
        if ( objPopup != null )
        {
            GameObject obj = objPopup.gameObject;

            //要１秒待ち
            yield return BattleWaitForSeconds(1.0f);

            //ボーナスはやっとここから撒くように,
            DWDebug.Log("ランキングイベントポイント:" + eventPoint);
            m_Footer.EventShortDisp.AddTargetItemNum(eventPoint, 1.0f);

            //ベジエ曲線を作る
            CurveBezier bezier = obj.AddComponent<CurveBezier>();
            Vector3 tangentPos = new Vector3(targetPos.x + 200, targetPos.y - 20, targetPos.z);
            bezier.SetCurveInfo(new Vector3[] { pos, tangentPos, targetPos }, 0.4f, OnRankingPointUpdate, OnRankingPointEnd);
            SEPlayer.Play("SE_SE_0015", 1.0f, 1.0f);
        }
	}


	void OnRankingPointUpdate( CurveBezier bezier )
	{
		if( m_PauseEnable )
		{
			bezier.Pause();
		}
		else
		{
			bezier.Resume();
		}
	}

	void OnRankingPointEnd( GameObject obj )
	{
		Destroy( obj );
	}

	///通常のWaitForSecondsはポーズ中に経過するのでポーズ中に経過しないWaitForSeconds
	public Coroutine BattleWaitForSeconds(float sec)
	{
		// Waits on m_BattleGameTime, which does not advance while paused, so a 1-second wait with
		// 0.5 seconds of pause in the middle ends after 1.5 seconds of real time.
		return StartCoroutine( yieldBattleWaitForSeconds(sec) );
	}

	/// BattleWaitForSeconds内容物
	public IEnumerator yieldBattleWaitForSeconds( float sec )
	{
		float  tm = battleGameTime + sec;

		while( tm > battleGameTime )
		{
			yield return 0;
		}
	}

	/// 親をさかのぼってBattleBulletを探す
	public BattleBullet SearchBattleBullet( GameObject checkObj )
	{
		// Searches the object and its ancestors, including inactive ones, and returns the closest
		// BattleBullet or null.
		BattleBullet[] cmp =  checkObj.GetComponentsInParent<BattleBullet>(true);
		if( cmp.Length > 0)
		{
			return cmp[0];
		}
		return null;
	}

	/// 親をさかのぼってBattleUnitを探す
	public BattleUnit SearchBattleUnit( GameObject checkObj )
	{
		BattleUnit[] cmp =  checkObj.GetComponentsInParent<BattleUnit>(true);
		if( cmp.Length > 0)
		{
			return cmp[0];
		}
		return null;
	}

	//ラインの中にあるエナジーカウント数
	public int GetLineEnergyNum( int linePos, bool linePosEnable )
	{
		// Counts distinct active energy cells (the five elements and recovery) on the first queued
		// line. A non-negative linePos stops the scan before that index, and cells before
		// linePos-1 are remembered to skip repeats. With linePosEnable false, the result is zeroed
		// if the cell at linePos-1 is inactive or was already counted.
		int allEnergyCount = 0;
		int					lsCount = 0;

		//グリッド判定保存リスト
		List<int>	passEnergies = new List<int>( );

		//ラインの中にあるエナジーのカウント数
		if( m_LineSelect[lsCount].lineList.Count > 0 )
		{
			for( int ii = 0; ii < m_LineSelect[lsCount].lineList.Count; ii++ )
			{
				if( linePos >= 0 && ii >= linePos ) break; //処理するライン情報がなくなった。

				BattleTouch.LineObject lineObj = m_LineSelect[lsCount].lineList[ii];
				if( !m_Territory.battleGrid.GetGridActive( lineObj.gridNo ) ) continue; //エナジーではない
				if( SearchGrid( passEnergies, lineObj.gridNo ) ) continue;
				if( ii < (linePos - 1) )
				{
					passEnergies.Add( lineObj.gridNo );
				}

				BattleType.EGridAttribute gridAttribute= m_Territory.battleGrid.GetGridAttribute( lineObj.gridNo );
				switch( gridAttribute )
				{
					case BattleType.EGridAttribute.eFire:
					case BattleType.EGridAttribute.eWater:
					case BattleType.EGridAttribute.eGrass:
					case BattleType.EGridAttribute.eLight:
					case BattleType.EGridAttribute.eDarkness:
					case BattleType.EGridAttribute.eRecovery:
						allEnergyCount++;
						break;

					case BattleType.EGridAttribute.eBlank:		 break;
					case BattleType.EGridAttribute.eDebris1:
					case BattleType.EGridAttribute.eDebris2:
					case BattleType.EGridAttribute.eDebrisMine:
					case BattleType.EGridAttribute.eDebrisRotaryBlade: break;//障害物はカウントしない
				}
			}
		}

		if( linePosEnable == false && linePos >= 1 )
		{
			//指定した位置の直前のエナジーが有効かを確認する。
			BattleTouch.LineObject lineObj = m_LineSelect[lsCount].lineList[linePos-1];
			if( !m_Territory.battleGrid.GetGridActive( lineObj.gridNo ) )
			{
				allEnergyCount = 0;
			}						
			if( SearchGrid( passEnergies, lineObj.gridNo ))
			{
				allEnergyCount = 0;
			}
		}

		return allEnergyCount;
	}

	/// 指定したＧＲＩＤの値が有効な線上にあるか
	public bool CheckLineGridNo( int gridNo )
	{
		// True when any point of the first queued line lies on gridNo; this reads index 0 of
		// m_LineSelect directly.
		int						lsCount = 0;
		if( m_LineSelect[lsCount].lineList.Count > 0 )
		{
			foreach( var data in m_LineSelect[lsCount].lineList )
			{
				if( data.gridNo == gridNo )
				{
					return true;
				}
			}
		}
		return false;
	}

	/// 属性値の倍率を返す
	public void CalcEnergyCoefficientLine( ref float[] coefficients, ref int[] counts )
	{
		// Walks the first queued line without its first and last points and visits each distinct
		// active energy once. The n-th energy found adds GetAttrEnergyCoefficient(n) - 1 to its
		// attribute slot; if the table gives 1.2 from 3, the third energy adds 0.2.
		int						energyNum = 0;
		int						lsCount = 0;
		List<int>	passEnergies = new List<int>( );

		//ラインの中にあるエナジーのカウント数
		if( m_LineSelect[lsCount].lineList.Count > 0 )
		{
			//最初と最後の点は除く
			for( int ii = 1; ii < m_LineSelect[lsCount].lineList.Count - 1; ii++ )
			{
				BattleTouch.LineObject lineObj = m_LineSelect[lsCount].lineList[ii];
				if( !m_Territory.battleGrid.GetGridActive( lineObj.gridNo ) ) continue; //エナジーではない
				if( SearchGrid( passEnergies, lineObj.gridNo ) ) continue;
					passEnergies.Add( lineObj.gridNo );

				BattleType.EGridAttribute gridAttribute = m_Territory.battleGrid.GetGridAttribute( lineObj.gridNo );
				switch( gridAttribute )
				{
					case BattleType.EGridAttribute.eFire:
					case BattleType.EGridAttribute.eWater:
					case BattleType.EGridAttribute.eGrass:
					case BattleType.EGridAttribute.eLight:
					case BattleType.EGridAttribute.eDarkness:
					case BattleType.EGridAttribute.eRecovery:
						energyNum++;
						counts[((int)gridAttribute)]++;
						coefficients[((int)gridAttribute)] += GetAttrEnergyCoefficient( energyNum )-1;
						break;

					case BattleType.EGridAttribute.eBlank:		 break;
					case BattleType.EGridAttribute.eDebris1:
					case BattleType.EGridAttribute.eDebris2:
					case BattleType.EGridAttribute.eDebrisMine:
					case BattleType.EGridAttribute.eDebrisRotaryBlade: break;//障害物はカウントしない
				}
			}
		}
	}

	/// 重複取得済みGrid番号を二重処理しない為 
	public bool SearchGrid( List<int> gridList, int gridNo )
	{
		// Linear membership test used to skip cells already counted.
		foreach( int	fetchGridNo in gridList)
		{
			if( fetchGridNo == gridNo )
			{
				return true;
			}
		}
		return false;
	}

	/// 属性値の倍率を返す
	public void CalcEnergyCoefficient( int energyTotalNum, int[] energyNums, ref float[] coefficients, ref int[] counts)
	{
		//属性エナジースキル時の総倍数判定
		for( int ii = 0; ii < energyNums.Length; ++ii )
		{
			// Enclosed cells beyond those already counted on the line each add coefficient(total)
			// - 1 to their attribute; a total of 10 with coefficient 1.5 and 4 extra fire cells
			// adds 2.0 to fire.
			int num = energyNums[ii] - counts[ii];
			if( num > 0 )
			{
				coefficients[ii] += (GetAttrEnergyCoefficient(energyTotalNum)-1) * num;
			}
		}
	}

	public Vector3 GetTargetPosition( BattleType.ETargetPosNo no )
	{
		// Center gives the origin. An unknown value, or eFirstPos with no enemy, also gives the
		// origin.
		Vector3 pos = Vector3.zero;
		switch( no )
		{
		case BattleType.ETargetPosNo.eFirstPos:
			{
				BattleEnemy enemy = m_EnemyManager.GetEnemy( 0 );
				if( enemy != null )
				{
					pos = enemy.GetFirstPos( );
				}
			}
			break;

		case BattleType.ETargetPosNo.eCenter:
			pos = Vector3.zero;
			break;

		case BattleType.ETargetPosNo.eGrid:
			int grid = m_Territory.GetTerritoryTopGridNo();
			pos = m_Territory.battleGrid.GetGridPosToScreen( m_Territory.battleGrid.GetGridPos( grid ) );
			break;

		case BattleType.ETargetPosNo.eSDPlayer:
			Transform tran = m_PlayerManager.GetSDPlayerTransform();
			pos = m_Territory.battleGrid.GetGridPosToScreen( tran.localPosition );
			break;

		case BattleType.ETargetPosNo.eLine:
			pos = m_Territory.battleGrid.GetGridPosToScreen( m_BattleTouch.GetLineEndPosition() );
			break;
		}
		return pos;
	}

	public float GetComboCoefficient( int num )
	{
		// Scans the whole table and keeps the last row whose combo_from is at most num, divided by
		// 10000. With rows (0, 10000) and (10, 12000), a num of 15 gives 1.2; a null table gives
		// 1.
		float result = 1.0f;
		if( m_BattleData.coefficientComboMaster != null )
		{
			for( int ii = m_BattleData.coefficientComboMaster.Count, ii2 = 0; ii2 < ii; ++ii2 )
			{
				if( m_BattleData.coefficientComboMaster[ ii2 ].combo_from <= num )
				{
					result = (float)m_BattleData.coefficientComboMaster[ ii2 ].combo_value / 10000.0f;
				}
			}
		}
		return result;
	}

	public int GetAttributeWeak( int attr1, int attr2, int weak_point )
	{
		// Returns 1 when attr1 is strong against attr2, -1 when weak, and 0 otherwise: fire beats
		// grass, grass beats water, water beats fire. Light and darkness give 1 against each other
		// when weak_point is 0 and -1 otherwise; all other pairs give 0.
		int result = 0;

		switch ( attr1 )
		{
			case (int)BattleType.EGridAttribute.eFire:
				if ( attr2 == (int)BattleType.EGridAttribute.eGrass )
				{
					result = 1;
				}
				else if ( attr2 == (int)BattleType.EGridAttribute.eWater )
				{
					result = -1;
				}
				break;
			case (int)BattleType.EGridAttribute.eWater:
				if ( attr2 == (int)BattleType.EGridAttribute.eFire )
				{
					result = 1;
				}
				else if ( attr2 == (int)BattleType.EGridAttribute.eGrass )
				{
					result = -1;
				}
				break;
			case (int)BattleType.EGridAttribute.eGrass:
				if ( attr2 == (int)BattleType.EGridAttribute.eWater )
				{
					result = 1;
				}
				else if ( attr2 == (int)BattleType.EGridAttribute.eFire )
				{
					result = -1;
				}
				break;
			case (int)BattleType.EGridAttribute.eLight:
				if ( weak_point != 0 )
				{
					if ( attr2 == (int)BattleType.EGridAttribute.eDarkness )
					{
						result = -1;
					}
				}
				else
				{
					if ( attr2 == (int)BattleType.EGridAttribute.eDarkness )
					{
						result = 1;
					}
				}
				break;
			case (int)BattleType.EGridAttribute.eDarkness:
				if ( weak_point != 0 )
				{
					if ( attr2 == (int)BattleType.EGridAttribute.eLight )
					{
						result = -1;
					}
				}
				else
				{
					if ( attr2 == (int)BattleType.EGridAttribute.eLight )
					{
						result = 1;
					}
				}
				break;
		}

		return result;
	}

	/// 属性係数
	public float GetAttributeCoefficient( int attr1, int attr2)
	{
		// Always passes weak_point 0, so light and darkness are advantaged against each other
		// here. Each outcome reads its multiplier from a constant master key.
		float result = 1.0f;
		int adv = GetAttributeWeak(attr1, attr2, 0);
		if( adv == 1 )
		{
			result = MasterDataManager.GetConstantMaster<float>("battle_attr_judge_advantage");
		}
		else if( adv == 0 )
		{
			result = MasterDataManager.GetConstantMaster<float>("battle_attr_judge_normal");
		}
		else if( adv == -1 )
		{
			result = MasterDataManager.GetConstantMaster<float>("battle_attr_judge_disadvantage");
		}
		return result;
	}

	/// エナジー数係数
	public float GetAttrEnergyCoefficient( int num )
	{
		// Same last-matching-row lookup as the combo table, over energy_from and energy_value,
		// scaled by 1/10000.
		float result = 1.0f;

		if( m_BattleData.coefficientEnergyMaster != null )
		{
			for( int ii = m_BattleData.coefficientEnergyMaster.Count, ii2 = 0; ii2 < ii; ++ii2 )
			{
				if( m_BattleData.coefficientEnergyMaster[ ii2 ].energy_from <= num )
				{
					result = (float)m_BattleData.coefficientEnergyMaster[ ii2 ].energy_value / 10000.0f;
				}
			}
		}
		return result;
	}

	public float GetAttackEnergyCoefficient( int num )
	{
		// Same lookup over the attack energy table; CalcAttackPlayer applies it with the bullet's
		// attack energy count.
		float result = 1.0f;

		if( m_BattleData.coefficientEnergyAttack != null )
		{
			for( int ii = m_BattleData.coefficientEnergyAttack.Count, ii2 = 0; ii2 < ii; ++ii2 )
			{
				if( m_BattleData.coefficientEnergyAttack[ ii2 ].energy_from <= num )
				{
					result = (float)m_BattleData.coefficientEnergyAttack[ ii2 ].energy_value / 10000.0f;
				}
			}
		}
		return result;
	}

	/// 回復エナジー数による係数
	public float GetHealEnergyCoefficient( int num )
	{
		float result = 1.0f;

		if( m_BattleData.coefficientHealEnergy != null )
		{
			for( int ii = m_BattleData.coefficientHealEnergy.Count, ii2 = 0; ii2 < ii; ++ii2 )
			{
				if( m_BattleData.coefficientHealEnergy[ ii2 ].energy_from <= num )
				{
					result = (float)m_BattleData.coefficientHealEnergy[ ii2 ].energy_value / 10000.0f;
				}
			}
		}
		return result;
	}

	/// コンボボーナス適用による回復係数
	public float GetHealComboCoefficient(int num)
	{
		// Same lookup over the combo heal table; a negative result is clamped to 0 so heals cannot
		// turn into damage.
		float result = 1.0f;

		if (m_BattleData.coefficientHealCombo != null)
		{
			for (int i = m_BattleData.coefficientHealCombo.Count, j = 0; j < i; ++j)
			{
				if (m_BattleData.coefficientHealCombo[j].combo_from <= num)
				{
					result = (float)m_BattleData.coefficientHealCombo[j].combo_value / 10000.0f;
				}
			}
		}

		float res = result;
		if (res < 0f)
		{
			return 0f;
		}

		return res;
	}

	/// プレイヤーのダメージを計算
	public float CalcAttackPlayer( BattleBullet bullet )
	{
		// Starts from the character's attack for slot no and applies, in order: direct, buff and
		// debuff multipliers; buff and debuff additions; the field rate; the bullet coefficient
		// times the energy buff; then the combo and energy-count factors. 100 with a 1.2 buff and
		// +10 gives 130 before those factors. A fixed-damage trait replaces the total, and the
		// minimum is 1.
		int					no = bullet.status.m_No;
		BattleType.PresentData present = bullet.status.m_Unit.m_Present;

		float				attack = present.m_AttackChara[no];

		//直接ダメージ効果Attack
		attack *= present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eDirectDamage, BattleTraitManager.EKind.eMulAttack, no );
		//バフAttack
		attack *= present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eMulAttack, no );
		//デバフAttack
		attack *= present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eMulAttack, no );
		attack += present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eAddAttack, no );
		attack += present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eAddAttack, no );

		attack *= present.m_atkFieldRate;

		//属性増幅
		float bufe = present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eMulEnergy, no );

		attack *= bullet.status.m_Coefficient * bufe;

		//コンボボーナス
		attack *= GetComboCoefficient( m_ResultData.combo_count );

		//取得エナジー数による増幅
		attack *= GetAttackEnergyCoefficient( bullet.status.m_AttackEnergyNum );

		//固定表示
		if( present.m_TraitResult.CheckFixDamage( no ) )
		{
			attack = present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eDirectDamage, BattleTraitManager.EKind.eFixAttack, no );
		}

		if( attack < 1 ) attack = 1;

		return attack;
	}

	/// プレイヤーのダメージを計算
	public float CalcAttackPlayerDirect( BattleBullet bullet )
	{
		// Same as CalcAttackPlayer but without the buff and debuff multipliers and additions.
		int					no = bullet.status.m_No;
		BattleType.PresentData present = bullet.status.m_Unit.m_Present;

		float				attack = present.m_AttackChara[no];

		attack *= present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eDirectDamage, BattleTraitManager.EKind.eMulAttack, no );

		attack *= present.m_atkFieldRate;

		//属性増幅
		float bufe = present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eMulEnergy, no );

		attack *= bullet.status.m_Coefficient * bufe;

		//コンボボーナス
		attack *= GetComboCoefficient( m_ResultData.combo_count );

		//取得エナジー数による増幅
		attack *= GetAttackEnergyCoefficient( bullet.status.m_AttackEnergyNum );

		//固定表示
		if( present.m_TraitResult.CheckFixDamage( no ) )
		{
			attack = present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eDirectDamage, BattleTraitManager.EKind.eFixAttack, no );
		}

		if( attack < 1 ) attack = 1;

		return attack;
	}

	/// 敵の攻撃力を計算
	public float CalcAttackEnemy( BattleUnit unit )
	{
		// Enemy attack with trait slot 0 multipliers first, then additions.
		BattleType.PresentData present = unit.m_Present;

		float attack = present.m_Attack;

		attack *= present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eMulAttack, 0 );
		attack *= present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eMulAttack, 0 );
		attack += present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eAddAttack, 0 );
		attack += present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eAddAttack, 0 );

		return attack;
	}

	/// 攻撃力を計算
	public float CalcMagicAttackEnemy( BattleUnit unit )
	{
		// Same as CalcAttackEnemy but starting from m_MagicAttack.
		BattleType.PresentData present = unit.m_Present;

		float attack = present.m_MagicAttack;
		attack *= present.m_TraitResult.GetParam(BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eMulAttack, 0);
		attack *= present.m_TraitResult.GetParam(BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eMulAttack, 0);
		attack += present.m_TraitResult.GetParam(BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eAddAttack, 0);
		attack += present.m_TraitResult.GetParam(BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eAddAttack, 0);

		return attack;
	}

	/// プレイヤーの防御力を計算
	public float CalcDefensePlayer( BattleUnit unit )
	{
		// diffBuff is the per-character weighted sum minus the base, which gives the extra defense
		// from multipliers. With m_Defense 150, characters 100 and 50, and multipliers 1.2 and
		// 1.0, it is 170 - 150 = 20. Additions are summed, and the field rate scales the total.
		BattleType.PresentData present = unit.m_Present;

		float def = present.m_Defense;
		float diffBuff = CalcMulDefense( present.m_DefenseChara, present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eMulDefense) ) - present.m_Defense;
		float diffDBuff = CalcMulDefense( present.m_DefenseChara, present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eMulDefense) ) - present.m_Defense;
		float buffAdd = CalcAddDefense( present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eAddDefense) );
		float dbuffAdd = CalcAddDefense( present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eAddDefense) );

		def += diffBuff;
		def += diffDBuff;
		def += buffAdd;
		def += dbuffAdd;

		def *= present.m_defFieldRate;

		return def;
	}

	/// 防御力を計算
	public float CalcMagicDefensePlayer( BattleUnit unit )
	{
		// Same shape as CalcDefensePlayer but built on luck values and luck traits.
		BattleType.PresentData present = unit.m_Present;

		float def = present.m_Luck;
		float diffBuff = CalcMulDefense( present.m_LuckChara, present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eMulLuck) ) - present.m_Luck;
		float diffDBuff = CalcMulDefense( present.m_LuckChara, present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eMulLuck) ) - present.m_Luck;
		float buffAdd = CalcAddDefense( present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eAddLuck) );
		float dbuffAdd = CalcAddDefense( present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eAddLuck) );

		def += diffBuff;
		def += diffDBuff;
		def += buffAdd;
		def += dbuffAdd;

		def *= present.m_defFieldRate;

		return def;
	}

	/// 防御力の乗算計算
	float CalcMulDefense( int[] defenseCharaList, float[] paramList )
	{
		// Sums each character value times its multiplier, walking defenseCharaList's length; heal
		// and speed formulas use it as well.
		float result = 0;

		for( int ii = 0; ii < defenseCharaList.Length; ii++ )
		{
			result += defenseCharaList[ii] * paramList[ii];
		}

		return result;
	}	

	/// 防御力の加算計算
	float CalcAddDefense( float[] paramList )
	{
		// Plain sum of the parameters; an empty list gives 0.
		float result = 0;

		for(  int ii = 0; ii < paramList.Length; ii++ )
		{
			result += paramList[ii];
		}

		return result;
	}

	/// 速度の乗算計算
	float CalcMulSpeed( float[] paramList )
	{
		// Product of all multipliers; an empty list gives 1.
		float result = 1;

		for( int ii = 0; ii < paramList.Length; ii++ )
		{
			result *= paramList[ii];
		}

		return result;
	}

	/// 敵の防御力を計算
	public float CalcDefenseEnemy( )
	{
		// Enemy defense with slot 0 traits, or 0 when there is no enemy.
		float defense = 0;
		BattleEnemy enemy = m_EnemyManager.GetEnemy( 0 );
		if( enemy != null )
		{
			BattleType.PresentData present = enemy.m_Present;

			defense = present.m_Defense;

			defense *= present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eMulDefense, 0 );
			defense *= present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eMulDefense, 0 );
			defense += present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eAddDefense, 0 );
			defense += present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eAddDefense, 0 );
		}
		return defense;
	}

	/// 敵の攻撃をプレイヤーに与えるダメージを計算
	public float CalcDamagePlayer( BattleBullet bullet, bool lineEnable = false )
	{
		// Debris bullets use the debris attack and leave the attribute multiplier out of the final
		// formula; other bullets use the firing unit. The result is (attack - defense) * attribute
		// * random, at least 1, so (300 - 100) * 1.25 * 1.0 = 250, and a defense above the attack
		// gives 1.
		float				attack = 0;

		if( bullet.present.m_Debris == null )
		{
			attack = CalcAttackEnemy( bullet.status.m_Unit );
		}
		else
		{
			attack = bullet.present.m_Debris.Attack;
		}

		float				defense = CalcDefensePlayer( m_PlayerManager );

		float				attribute = 0;

		if( bullet.present.m_Debris == null )
		{
			attribute = GetAttributeCoefficient( bullet.status.m_Unit.m_Present.m_Attribute, m_PlayerManager.m_Present.m_Attribute );
		}
		else
		{
			attribute = GetAttributeCoefficient( bullet.present.m_Debris.AttributeType, m_PlayerManager.m_Present.m_Attribute );
		}

        float random = BattleRandom.BattleRange(m_CalcRandomMin, m_CalcRandomMax); 		// 乱数  軽微な誤差が出ます。
		  
		float				result = 0;
		if( bullet.present.m_Debris == null )
		{
			result = (attack - defense) * attribute * random;
		}
		else
		{
			result = (attack - defense) * random;
		}
		if( result < 1 ) result = 1;
		return result;
	}

	public float CalcDamagePlayer( BattleUnit unit, bool lineEnable = false )
	{
		//敵の攻撃力と味方の防御力を参照して計算する
		float				attack = CalcAttackEnemy( unit );

		//プレイヤーが持つ防御力は全ての攻撃に対して発生する
		float				defense = CalcDefensePlayer( m_PlayerManager );

		// The attribute multiplier compares the current first enemy's attribute with the player's,
		// not the passed unit's, and stays 1 when there is no enemy.
		float				attribute = 1;
		//属性効果はドレインスキル以外の攻撃演出に対して発生する
		BattleEnemy enemy = m_EnemyManager.GetEnemy( 0 );
		if( enemy != null )
		{
			attribute = GetAttributeCoefficient( enemy.m_Present.m_Attribute, m_PlayerManager.m_Present.m_Attribute );
		}

        float random = BattleRandom.BattleRange(m_CalcRandomMin, m_CalcRandomMax); 		// 乱数   軽微な誤差が出ます。
		
		float				result = (attack - defense) * attribute * random;

		if( result < 1 ) result = 1;

		return result;
	}

	public float CalcMagicDamagePlayer(BattleUnit unit, bool lineEnable = false)
	{
		//敵の攻撃力と味方の防御力を参照して計算する
		float attack = CalcMagicAttackEnemy(unit);

		//プレイヤーが持つ防御力は全ての攻撃に対して発生する
		float defense = CalcMagicDefensePlayer(m_PlayerManager);

		float attribute = 1;
		//属性効果はドレインスキル以外の攻撃演出に対して発生する
		BattleEnemy enemy = m_EnemyManager.GetEnemy(0);
		if (enemy != null)
		{
			attribute = GetAttributeCoefficient(enemy.m_Present.m_Attribute, m_PlayerManager.m_Present.m_Attribute);
		}

        float random = BattleRandom.BattleRange(m_CalcRandomMin, m_CalcRandomMax);		// 乱数  軽微な誤差が出ます
		
		float result = (attack - defense) * attribute * random;

		if (result < 1) result = 1;

		return result;
	}

	/// プレイヤーの攻撃を敵に与えるダメージを計算
	public float CalcDamageEnemy( BattleBullet bullet, bool directEnable )
	{
		//プレイヤーの攻撃力とボスの防御力を参照して計算する

		//敵を直接指定するダメージ
		float				attack = 0;

		// directEnable chooses the reduced attack formula without buffs; defense comes from the
		// current enemy.
		if( directEnable )
		{
			attack = CalcAttackPlayerDirect( bullet );
		}
		else
		{
			attack = CalcAttackPlayer( bullet );
		}

		float				defense = CalcDefenseEnemy( );

		float				attribute = 1;
		BattleEnemy enemy = m_EnemyManager.GetEnemy( 0 );
		if( enemy != null )
		{
			// The attribute factor compares the firing character's attribute, looked up by bullet
			// slot, with the enemy's attribute.
			attribute = GetAttributeCoefficient( bullet.status.m_Unit.unitList[ bullet.status.m_No ].Attribute, enemy.m_Present.m_Attribute );
		}

        float random = BattleRandom.BattleRange(m_CalcRandomMin, m_CalcRandomMax);		// 乱数   軽微な誤差が出ます。

		float				result = (attack - defense) * attribute * random;
		if( result < 1 ) result = 1;
		return result;
	}

	/// 敵の弾からプレイヤーへのラインダメージ計算
	public float CalcDamageLine( BattleBullet bullet )
	{
		// Line damage is the normal bullet damage times the line damage constant, with a minimum
		// of 1.
		float				result = CalcDamagePlayer( bullet, true ) * MasterDataManager.GetConstantMaster<float>("battle_line_damage_coefficient");
		if( result < 1 ) result = 1;
		return result;
	}

	/// 敵からプレイヤーへのラインダメージ計算
	public float CalcDamageLine( BattleUnit unit )
	{
		float result = CalcDamagePlayer( unit, true ) * MasterDataManager.GetConstantMaster<float>("battle_line_damage_coefficient");
		if( result < 1 ) result = 1;
		return result;
	}

	public float CalcHealEnergyPlayer( BattleUnit unit, int no, int energyNum, float coefficient)
	{
		//全員参照
		if( no < 0 )
		{
			// A negative index computes a combined heal from all characters instead of one slot.
			return CalcHealEnergyPlayerAll( unit, no, energyNum, coefficient );
		}

		BattleType.PresentData present = unit.m_Present;

		// One character's heal: direct, buff and debuff multipliers, then additions, then the
		// caller's coefficient and the combo heal factor, which is never negative.
		float				heal = unit.m_Present.m_IntChara[no];

        heal *= present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eDirectHeal, BattleTraitManager.EKind.eMulHeal, no );
        heal *= present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eMulHeal, no );
        heal *= present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eMulHeal, no );
        heal += present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eDirectHeal, BattleTraitManager.EKind.eAddHeal, no );
        heal += present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eAddHeal, no );
        heal += present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eAddHeal, no );

		heal *= coefficient;

		heal *= GetHealComboCoefficient( m_ResultData.combo_count );

		return heal;
	}

	public float CalcHealEnergyPlayerAll( BattleUnit unit, int no, int energyNum, float coefficient )
	{
		BattleType.PresentData present = unit.m_Present;

		// Combined heal: each multiplier set adds its weighted sum minus the base, additions are
		// summed, and then the coefficient and combo factor apply.
		float				heal = unit.m_Present.m_Int;
		float				diffBuff = CalcMulDefense( present.m_IntChara, present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eDirectHeal, BattleTraitManager.EKind.eMulHeal) ) - present.m_Int;
		float				diffDBuff = CalcMulDefense( present.m_IntChara, present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eMulHeal) ) - present.m_Int;
		float				diffDBuff2 = CalcMulDefense( present.m_IntChara, present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eMulHeal) ) - present.m_Int;
		float				buffAdd = CalcAddDefense( present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eDirectHeal, BattleTraitManager.EKind.eAddHeal) );
		float				dbuffAdd = CalcAddDefense( present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eAddHeal) );
		float				dbuffAdd2 = CalcAddDefense( present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eAddHeal) );

		heal += diffBuff;
		heal += diffDBuff;
		heal += diffDBuff2;
		heal += buffAdd;
		heal += dbuffAdd;
		heal += dbuffAdd2;

		heal *= coefficient;

		heal *= GetHealComboCoefficient( m_ResultData.combo_count );
		return heal;
	}

	public float CalcHealDirect(BattleUnit unit, int no)
	{
		//全員参照
		if (no < 0)
		{
			return CalcHealDirectAll(unit, no);
		}

		BattleType.PresentData present = unit.m_Present;

		// Heal without buffs, debuffs, coefficient or combo factor; only the direct-heal trait
		// applies.
		float heal = unit.m_Present.m_IntChara[no];

		heal *= present.m_TraitResult.GetParam(BattleTraitManager.EEffect.eDirectHeal, BattleTraitManager.EKind.eMulHeal, no);
		heal += present.m_TraitResult.GetParam(BattleTraitManager.EEffect.eDirectHeal, BattleTraitManager.EKind.eAddHeal, no);

		return heal;
	}

	public float CalcHealDirectAll(BattleUnit unit, int no)
	{
		BattleType.PresentData present = unit.m_Present;

		float heal = unit.m_Present.m_Int;
		float diffBuff = CalcMulDefense(present.m_IntChara, present.m_TraitResult.GetParams(BattleTraitManager.EEffect.eDirectHeal, BattleTraitManager.EKind.eMulHeal)) - present.m_Int;
		float buffAdd = CalcAddDefense(present.m_TraitResult.GetParams(BattleTraitManager.EEffect.eDirectHeal, BattleTraitManager.EKind.eAddHeal));

		heal += diffBuff;
		heal += buffAdd;

		return heal;
	}

	public float CalcHealFieldPlayer( BattleUnit unit, int fieldParam)
	{
		//全員参照
		BattleType.PresentData present = unit.m_Present;
		// Field heal scales the combined m_Int by the energy table looked up with fieldParam;
		// traits are not applied.
		float				heal = unit.m_Present.m_Int;
		heal *=  GetAttrEnergyCoefficient( fieldParam );	// 直値倍率

		return heal;
	}

	//敵の回復
	public float CalcHealEnemy( )
	{
		// Enemy heal from m_Int with slot 0 direct-heal traits, or 0 when there is no enemy.
		float				heal = 0;
		BattleEnemy enemy = m_EnemyManager.GetEnemy( 0 );
		if ( enemy != null )
		{
			BattleType.PresentData present = enemy.m_Present;
			heal += present.m_Int;

			heal *= present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eDirectHeal, BattleTraitManager.EKind.eMulHeal, 0 );
			heal += present.m_TraitResult.GetParam( BattleTraitManager.EEffect.eDirectHeal, BattleTraitManager.EKind.eAddHeal, 0 );
		}

		return heal;
	}

	///プレイヤーが移動する速度を計算
	public float CalcSpeedPlayer(BattleUnit unit)
	{
		// After buffs and the field rate, the speed is mapped. If battle_speed_max is 0 it becomes
		// speed / unitNum truncated; otherwise it is min + speed * (max - min) / (paramMax -
		// paramMin), truncated and clamped. With min 2, max 10, a param range of 0 to 400 and
		// speed 200, the result is 2 + 200 * 8 / 400 = 6.
		BattleType.PresentData present = unit.m_Present;

		float				speed = unit.m_Present.m_Speed;
		float				diffBuff = CalcMulDefense( present.m_SpeedChara, present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eMulSpeed) ) - present.m_Speed;
		float				diffDBuff = CalcMulDefense( present.m_SpeedChara, present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eMulSpeed) ) - present.m_Speed;
		float				buffAdd = CalcAddDefense( present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eAddSpeed) );
		float				dbuffAdd = CalcAddDefense( present.m_TraitResult.GetParams( BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eAddSpeed) );
		
		speed += diffBuff;
		speed += diffDBuff;
		speed += buffAdd;
		speed += dbuffAdd;
		speed *= present.m_spdFieldRate;

		float				battle_speed_param_min = MasterDataManager.GetConstantMaster<float>( "battle_chara_speed_param_min" );
		float				battle_speed_param_max = MasterDataManager.GetConstantMaster<float>( "battle_chara_speed_param_max" );
		float				battle_speed_min = MasterDataManager.GetConstantMaster<float>( "battle_chara_speed_min" );
		float				battle_speed_max = MasterDataManager.GetConstantMaster<float>( "battle_chara_speed_max" );
		float result = 0;
		// battle_speed_maxが0なら、単純にcharのspeed / num　にする
		if( battle_speed_max == 0 )
		{
			result = (int)( speed / unit.unitNum );
		}
		else
		{
			result = (int)(battle_speed_min + speed * ((battle_speed_max - battle_speed_min) / (battle_speed_param_max - battle_speed_param_min))); 
			if( result < battle_speed_min )
			{ //最小速度制限
				result = (int)battle_speed_min;
			}
			else if( result > battle_speed_max )
			{ //最大速度制限
				result = (int)battle_speed_max;
			}
		}
		return result;
	}

	/// 敵の攻撃速度を計算
	public float CalcSpeedEnemy( int no )
	{
		// Product of the enemy's buff and debuff speed multipliers, using no as both the enemy
		// index and the trait slot; 1 when that enemy is absent.
		float speed = 1;
		BattleEnemy enemy = m_EnemyManager.GetEnemy( no );
		if ( enemy != null )
		{
			BattleType.PresentData present = enemy.m_Present;
			speed *= present.m_TraitResult.GetParam(BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eMulSpeed, no);
			speed *= present.m_TraitResult.GetParam(BattleTraitManager.EEffect.eDBuff, BattleTraitManager.EKind.eMulSpeed, no);
		}

		return speed;
	}
}
