//-------------------------------------------------------------------------------------------------------------------
//バトル用型定義
//-------------------------------------------------------------------------------------------------------------------
using System;

namespace BattleType
{
    /// <summary>
    /// デバッグログクラス.
    /// </summary>
    public class BattleDebug
    {
        /// <summary>
        /// ログ表示.
        /// </summary>
        /// <param name="message">Message.</param>
        public static void Log(string message)
        {
        }
    }

    /// <summary>
    /// ゲームのタグ名の定義
    /// </summary>
    public class TAG_NAME
    {
        /// <summary>
        /// These strings must match tags registered in the Unity project's tag settings for tag
        /// comparisons against them to succeed.
        /// </summary>
        public const string PLAYER              = "Player";
        public const string ENEMY               = "Enemy";
        public const string BULLET_PLAYER       = "BulletPlayer";
        public const string BULLET_ENEMY        = "BulletEnemy";
        public const string BUTTLE_DEBRIS       = "Debris";
    }

	/// <summary>
	/// Path prefixes ending in a slash, so a file name can be appended directly; BATTLE_ENERGY
	/// instead ends in a partial file name that a suffix completes.
	/// </summary>
	public class FOLDER
	{
		public const string BATTLE_UI		= "Prefabs/Battle/BattleUI/";
		public const string BATTLE_EFFECT	= "Prefabs/Battle/Effect/";
		public const string BATTLE_OBJECT	= "Prefabs/Battle/Object/";
		public const string BATTLE_MAP		= "Prefabs/BattleMap/";
		public const string BATTLE_ENERGY	= "Prefabs/Battle/Object/Battle_EnergyIcon_";
		public const string BATTLE_SKILL	= "Prefabs/Battle/Skill/";
		public const string BATTLE_AI		= "AI/";
		public const string BATTLE_TRAIT	= "Trait/";

		public static string GetBattleMapFolder( string fileName )
		{
			// The map name is used twice, once as a folder and once inside the file name: for
			// example, "Map01" gives "Prefabs/BattleMap/Map01/Battle_Map01".
			return BATTLE_MAP + fileName + "/Battle_" + fileName;
		}

		public static string GetBattleSkillFolder( string fileName )
		{
			// Plain concatenation with no separator added, so fileName must not begin with a
			// slash: for example, "Fire" gives "Prefabs/Battle/Skill/Fire".
			return BATTLE_SKILL + fileName;
		}
	}

	/// <summary>
	/// 位置.
	/// </summary>
	public class ScreenPosition
	{
		public const float HP_EFFECT_POS_X	= 000.0f;
		public const float HP_EFFECT_POS_Y	= 000.0f;
	}

	/// <summary>
	/// UI ノ情報.
	/// This is for battle UI info.
	/// </summary>
	public class UI
	{
		/// <summary>
		/// Player and enemy gauges use the same speed, so changing one side alone makes them
		/// differ.
		/// </summary>
		public const float PLAYER_GAUGE_SPEED	= 2.0f;
		public const float ENEMY_GAUGE_SPEED	= 2.0f;

		/// <summary>
		/// Energy.AGAIN_POS_X and AGAIN_POS_X_SPACE repeat the X start and spacing used here, while
		/// the Y values differ (-480 here, -500 there).
		/// </summary>
		public const float UNIT_POS_X			= -258.0f;
		public const float UNIT_POS_X_SPACE		=  104.0f;
		public const float UNIT_POS_Y			= -480.0f;

		/// <summary>
		/// A pair of animation clip names, one for showing the stop display and one for hiding it.
		/// </summary>
		public const string ANIM_STOP			= "Battle_SkillStopAppear_01";
		public const string ANIM_RESUME			= "Battle_SkillStopDisappear_01";
	}

	/// <summary>
	/// エネルギー情報.
	/// </summary>
	public class Energy
	{
		//エネルギー補助スキル.
		public const float AGAIN_POS_X			= -258.0f;
		public const float AGAIN_POS_X_SPACE	=  104.0f;
		public const float AGAIN_POS_Y			= -500.0f;
		public const float AGAIN_TIME_TOP		= 0.25f;
		public const float AGAIN_TIME_PLUS		= 0.15f;
		public const float AGAIN_TIME_HEAL		= 0.5f;
		public const string ANIM_BIG			= "Battle_EnergyExtension_01";
		public const string ANIM_RET			= "Battle_EnergyContraction_01";
	}

	/// <summary>
	/// アイテム別情報.
	/// </summary>
	public class Item
	{
		/// <summary>
		/// Times are in seconds. The player input time is longer than the enemy's (0.6 against
		/// 0.4).
		/// </summary>
		public const float AGAIN_TIME		= 0.6f;		//玉入力時間.
		public const float AGAIN_ENEMY_TIME	= 0.4f;		//玉入力時間(敵)
		public const float GET_ITEM_WAIT_TIME = 1.0f;     //取得時の表示時間
	}


	/// <summary>
	/// エフェクト名定義
	/// </summary>
	public class EffectName
	{
		/// <summary>
		/// Effect resource names. ENERGY_CHANGE ends in an underscore and is a prefix that needs a
		/// suffix, while ENERGY_CHANGE_ENEMY is a complete name.
		/// </summary>
		public const string LINE_HIT		= "ef_btl_Hit_Line_01";
		public const string SD_APPEAR		= "ef_btl_Appear_01";
		public const string SD_VANISH		= "ef_btl_Vanish_01";
		public const string SD_CHAIN		= "ef_btl_chain_01";
		public const string SD_HIT			= "ef_btl_Hit_01_01";
		public const string SD_ENERGY_NUMBER= "Battle_EnergyGetNumber_01";

		public const string PLAYER_SKILL_PUSH		= "ef_btl_PlayerSkillStart_01";
		public const string LEADER_SKILL_RUN		= "ef_btl_LeaderSkillReady";
		public const string ENEMY_DEATH		= "ef_btl_Death_01";
		public const string ENEMY_DEATH_M	= "ef_btl_EnemyExplosionMiddle_01";
		public const string ENEMY_DEATH_L	= "ef_btl_EnemyExplosionLarge_01";
		public const string ENEMY_SP_EFFECT			= "ef_btl_EnemyAttackReady_01";
		public const string ENEMY_CHANGE_AI	= "ef_btl_EnemyMoveChange_01";
		public const string ENERGY_CHANGE	= "ef_btl_PlayerEnergyChange_";
		public const string ENERGY_CHANGE_ENEMY = "ef_btl_PlayerEnergyChange_Enemy";
	}

    /// <summary>
    /// スキル名定義.
    /// </summary>
    public class SkillName
    {
        /// <summary>
        /// PLAYER_ATTACK ends in an underscore and is a prefix completed by a suffix, unlike the
        /// other complete skill names.
        /// </summary>
        public const string PLAYER_ATTACK       = "skill_player_attack_01_";
        public const string PLAYER_HEAL         = "skill_player_heal_01";
        public const string ENEMY_ATTACK_SPECIAL = "skill_enemy_slash";
		public const string DEBRIS_ATTACK		= "skill_enemy_slash_obstacle";
	}

	/// <summary>
	/// AIName Class Definition.
	/// </summary>
	public class AIName
	{
		public const string AI_ENEMY			= "ai_territory";
	}

	/// <summary>
	/// TraitName Class Definition.
	/// </summary>
	public class TraitName
	{
		public const string TRAIT_SKILL			= "trait_territory";
	}

	public class BattlePresent
	{
		/// <summary>
		/// PARAM_TIME_NUM_MAX sets the length of each ParamTimeData array that BattleUnit.Init
		/// creates. MAGIC_NUM sets the length of m_MagicCounts for player units only; the enemy
		/// Init uses a length of 1.
		/// </summary>
		public const int PARAM_TIME_NUM_MAX		= 16;
		public const int MAGIC_NUM				= 4;
	}

	/// <summary>
	/// A mutable stat block kept for each battle side. In BattleUnit.Init the *Max fields receive
	/// totals and the current fields start equal to them. Later changes such as SetDamage alter
	/// only the current values.
	/// </summary>
	public class PresentDataCore
	{
		public int		m_HpMax;		//HPの最大値
		public int		m_AttackMax;	//攻撃の最大値
		public int		m_DefenseMax;	//防御の最大値
		public int		m_SpeedMax;		//速さの最大値
		public int		m_IntMax;		//知性の最大値
		public int		m_LuckMax;		//運の最大値
		public int		m_MagicAttackMax;	//魔法攻撃の最大値
		public int		m_Hp;			//HP
		public int		m_Attack;		//攻撃
		public int		m_Defense;		//防御
		public int		m_Speed;		//速さ
		public int		m_Int;			//知性
		public int		m_Luck;			//運
		public int		m_MagicAttack;	//魔法攻撃
		public int		m_Attribute;	//属性
		public int		m_AttackCount;	//攻撃数
		public int		m_BulletCount;	//弾数
		public int		m_SkillCount;	//スキル発動数
		public int		m_HitCount;		//命中数
		public int		m_HitLineCount;	//ライン命中数
		public int		m_DamageValue;	//ダメージ値
		public float	m_HitRate;		//命中率
		public int		m_HitAttribute;	//相性
		public int		m_HitCategory;	//カテゴリ
		public float	m_AttackTime;	//攻撃までの待ち時間
		public int		m_LineHitCount;	//一列攻撃命中数
		public bool		m_HitEnable;	//ボール命中可能判定
		public int		m_HealCount;	//回復回数
		/// <summary>
		/// Length is MAGIC_NUM for player sides and 1 for enemies.
		/// </summary>
		public int[]	m_MagicCounts;	//魔法発動数
		public float	m_SDCharaLineTime;	//ミニキャラライン時間
		public float	m_atkFieldRate;	//フィールド効果攻撃倍率
		public float	m_defFieldRate;	//フィールド効果防御倍率
		public float	m_spdFieldRate;	//フィールド効果速度倍率
		public float	m_atkFieldTime;	//フィールド効果攻撃時間
		public float	m_defFieldTime;	//フィールド効果防御時間
		public float	m_spdFieldTime;	//フィールド効果速度時間
		/// <summary>
		/// Both arrays are allocated with PARAM_TIME_NUM_MAX entries on player and enemy sides.
		/// </summary>
		public BattleType.ParamTimeData[]	m_NonDamageData;	//ダメージ無効化データ
		public BattleType.ParamTimeData[]	m_NonLineDamageData;	//ボール飛翔ライン中のダメージ無効化データ
		/// <summary>
		/// Holds four lists on player sides and is left null on enemy sides, so readers must check
		/// for null.
		/// </summary>
		public BattleType.ParamTimeDataList[] m_DebrisPassData;	//障害物通過中の効果データ
		public int[]	m_AttrEnergyNums;		//属性別エネルギー入力数.
		public int		m_AttackId;				//攻撃ID
		/// <summary>
		/// These six per-unit arrays are indexed by roster slot, gaps included, on player sides and
		/// are null on enemy sides.
		/// </summary>
		public int[]	m_HpChara;	//ユニット別　Hp
		public int[]	m_AttackChara;	//ユニット別　攻撃力
		public int[]	m_DefenseChara;	//ユニット別　防御力
		public int[]	m_SpeedChara;	//ユニット別　速度
		public int[]	m_IntChara;	//ユニット別　知能
		public int[]	m_LuckChara;	//ユニット別　運
	}

	/// <summary>
	/// One timed entry in a fixed-size table; m_Time holds the remaining time.
	/// </summary>
	public class ParamTimeData
	{
		public int		m_AttackId;		//攻撃ID
		public bool		m_Enable;		//有効
		public float	m_Time;			//残り時間
		public int		m_Attribute;	//属性
		public bool		m_EffectEnable;	//エフェクト有効
	}

	public class ParamTimeDataList
	{
		public BattleType.ParamTimeData[]	m_Data;
	}

	/// <summary>
	/// Adds trait results and a speed flag; BattleUnit.m_Present is of this type.
	/// </summary>
	public class PresentData : PresentDataCore
	{
		public BattleTraitManager.TraitResult	m_TraitResult;		//特性結果
		public bool		m_SpeedCalcEnable;	//速度加算で使用するかの判別(ここだけを後で変えたいため)
	}
}
