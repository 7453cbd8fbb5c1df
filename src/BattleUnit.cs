/*
 * Keeps one battle side's roster and builds its runtime stat block m_Present, either from a player
 * party with an optional friend unit or from a single enemy record. One Init overload must run
 * first, because m_Present stays null until then and SetDamage and other readers dereference it.
 * The party overload sums each unit's stats into totals and also keeps per-slot copies. The enemy
 * overload copies one record and leaves the per-unit and debris data null.
 */
using UnityEngine;

/// <summary>
/// バトル中ユニット基本スクリプト.
/// </summary>
public class BattleUnit : DWBehaviour
{
	private int m_UnitNum;				//ユニット数
	private UnitData[] m_UnitList;

	protected BattleType.EUnitType m_UnitType;

	/// <summary>
	/// Being NonSerialized, the field is not saved by Unity, so its only value comes from Init at
	/// runtime.
	/// </summary>
	[System.NonSerialized]
	public BattleType.PresentData m_Present;		//プレゼント用構造体

	/// <summary>
	/// Counts the real units, friend included, while unitList can be longer and contain null gaps.
	/// </summary>
	public int unitNum						{ get{ return m_UnitNum; } }
	public UnitData[] unitList				{ get{ return m_UnitList; } }
	public BattleType.EUnitType unitType	{ get{ return m_UnitType; } }

	/// <summary>
	/// An empty virtual hook that subclasses can override.
	/// </summary>
	public virtual void Awake()
	{
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public virtual void Init( UnitData[] unitList, UnitData friendUnit, int at )
	{
		//データのコピー
		m_UnitNum = unitList.Length;
		// With a friend, the roster is always 6 slots: the party fills the front and the friend
		// goes in slot 5. For example, 3 party units plus a friend gives slots 0–2 party, 3–4 null
		// and 5 the friend, with m_UnitNum 4. The party must fit before slot 5.
		if(friendUnit != null)
		{
			m_UnitList = new UnitData[6];
			System.Array.Copy( unitList, 0, m_UnitList, 0, unitList.Length );
			m_UnitList[5] = friendUnit;
			m_UnitNum++;
		}
		else
		{
			// The caller's array is kept by reference, not copied, so later changes to it show
			// through unitList.
			m_UnitList = unitList;
		}

		//◇プレゼント用情報の初期化.
		m_Present = new BattleType.PresentData();
		m_Present.m_HpMax			= 0;
		m_Present.m_AttackMax		= 0;
		m_Present.m_DefenseMax		= 0;
		m_Present.m_SpeedMax		= 0;
		m_Present.m_IntMax			= 0;
		m_Present.m_LuckMax			= 0;
		m_Present.m_Hp				= 0;
		m_Present.m_Attack			= 0;
		m_Present.m_Defense			= 0;
		m_Present.m_Speed			= 0;
		m_Present.m_Int				= 0;
		m_Present.m_Luck			= 0;

		if( m_UnitList != null )
		{
			int		unitIndex = 0;
			// Sized by slot count rather than m_UnitNum, so each index matches a roster slot.
			m_Present.m_HpChara		= new int[ m_UnitList.Length ];
			m_Present.m_AttackChara = new int[ m_UnitList.Length ];
			m_Present.m_DefenseChara= new int[ m_UnitList.Length ];
			m_Present.m_SpeedChara	= new int[ m_UnitList.Length ];
			m_Present.m_IntChara	= new int[ m_UnitList.Length ];
			m_Present.m_LuckChara	= new int[ m_UnitList.Length ];

			foreach(UnitData unit in m_UnitList)
			{
				// Null slots add nothing to the totals and record zeros in their per-slot entries.
				if(unit != null)
				{
					// Example: two units with HP 100 and 150 give m_HpMax 250 and m_HpChara {100,
					// 150}.
					m_Present.m_HpMax			+= unit.Hp;
					m_Present.m_AttackMax		+= unit.Attack;
					m_Present.m_DefenseMax		+= unit.Defense;
					m_Present.m_SpeedMax		+= unit.Speed;
					m_Present.m_IntMax			+= unit.Intelligence;
					m_Present.m_LuckMax			+= unit.Luck;

					m_Present.m_HpChara[ unitIndex ]		= unit.Hp;
					m_Present.m_AttackChara[ unitIndex ]	= unit.Attack;
					m_Present.m_DefenseChara[ unitIndex ]	= unit.Defense;
					m_Present.m_SpeedChara[ unitIndex ]		= unit.Speed;
					m_Present.m_IntChara[ unitIndex ]		= unit.Intelligence;
					m_Present.m_LuckChara[ unitIndex ]		= unit.Luck;
				}
				else
				{
					m_Present.m_HpChara[ unitIndex ]		= 0;
					m_Present.m_AttackChara[ unitIndex ]	= 0;
					m_Present.m_DefenseChara[ unitIndex ]	= 0;
					m_Present.m_SpeedChara[ unitIndex ]		= 0;
					m_Present.m_IntChara[ unitIndex ]		= 0;
					m_Present.m_LuckChara[ unitIndex ]		= 0;
				}
				unitIndex++;
			}

			// Current stats start at full strength, equal to the summed totals.
			m_Present.m_Hp				= m_Present.m_HpMax;
			m_Present.m_Attack			= m_Present.m_AttackMax;
			m_Present.m_Defense			= m_Present.m_DefenseMax;
			m_Present.m_Speed			= m_Present.m_SpeedMax;
			m_Present.m_Int				= m_Present.m_IntMax;
			m_Present.m_Luck			= m_Present.m_LuckMax;
		}

		m_Present.m_Attribute		= at;
		m_Present.m_AttackId		= -1;
		m_Present.m_TraitResult		= new BattleTraitManager.TraitResult( m_UnitList.Length );

		// Field multipliers start at 1.0, which leaves stats unchanged.
		m_Present.m_atkFieldRate	= 1.0f;
		m_Present.m_defFieldRate	= 1.0f;
		m_Present.m_spdFieldRate	= 1.0f;

		m_Present.m_SpeedCalcEnable	= true;
		m_Present.m_NonDamageData	= BattleParamTimeData.Create( BattleType.BattlePresent.PARAM_TIME_NUM_MAX );
		m_Present.m_NonLineDamageData = BattleParamTimeData.Create( BattleType.BattlePresent.PARAM_TIME_NUM_MAX );

		//通過中の障害物数
		m_Present.m_DebrisPassData	= new BattleType.ParamTimeDataList[4];
		// Creates four debris lists. Only entry 0 of list 2 is then set, with float.MaxValue as
		// its time and false as its last argument.
		for( int i = 0; i < 4; ++i )
		{
			m_Present.m_DebrisPassData[i] = new BattleType.ParamTimeDataList();
			m_Present.m_DebrisPassData[i].m_Data = BattleParamTimeData.Create( BattleType.BattlePresent.PARAM_TIME_NUM_MAX );
		}
		BattleParamTimeData.SetEnable( 0, m_Present.m_DebrisPassData[2].m_Data, float.MaxValue, false );

		m_Present.m_MagicCounts	= new int[ BattleType.BattlePresent.MAGIC_NUM ];
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public virtual void Init( BattleEnemyData enemyData )
	{
		//データのコピー
		m_UnitList = null;

		//◇プレゼント用情報の初期化.
		m_Present = new BattleType.PresentData();
		// Speed and Luck are not assigned here and keep the default 0 of the new object.
		m_Present.m_HpMax			= 0;
		m_Present.m_AttackMax		= 0;
		m_Present.m_MagicAttackMax	= 0;
		m_Present.m_DefenseMax		= 0;
		m_Present.m_IntMax			= 0;
		m_Present.m_Hp				= 0;
		m_Present.m_Attack			= 0;
		m_Present.m_Defense			= 0;
		m_Present.m_Int				= 0;

		if(enemyData != null)
		{
			// These are null for enemies, so code indexing per-unit stats must check for null.
			m_Present.m_HpChara		= null;
			m_Present.m_AttackChara = null;
			m_Present.m_DefenseChara= null;
			m_Present.m_SpeedChara	= null;
			m_Present.m_IntChara	= null;
			m_Present.m_LuckChara	= null;

			m_Present.m_HpMax			= enemyData.hit_point;
			m_Present.m_AttackMax		= enemyData.attack;
			m_Present.m_MagicAttackMax	= enemyData.magic_attack;
			m_Present.m_DefenseMax		= enemyData.defense;
			// The Int stat is taken from the enemy's recovery value.
			m_Present.m_IntMax			= enemyData.recovery;
			m_Present.m_Hp				= m_Present.m_HpMax;
			m_Present.m_Attack			= m_Present.m_AttackMax;
			m_Present.m_MagicAttack		= m_Present.m_MagicAttackMax;
			m_Present.m_Defense			= m_Present.m_DefenseMax;
			m_Present.m_Int				= m_Present.m_IntMax;
		}

		// Attribute is read only when enemy data is present.
		if(enemyData != null) m_Present.m_Attribute = enemyData.attribute;
		m_Present.m_AttackId		= -1;
		// Trait results are sized for a single unit.
		m_Present.m_TraitResult		= new BattleTraitManager.TraitResult( 1 );

		m_Present.m_atkFieldRate	= 1.0f;
		m_Present.m_defFieldRate	= 1.0f;
		m_Present.m_spdFieldRate	= 1.0f;

		m_Present.m_SpeedCalcEnable	= true;
		m_Present.m_NonDamageData	= BattleParamTimeData.Create( BattleType.BattlePresent.PARAM_TIME_NUM_MAX );
		m_Present.m_NonLineDamageData = BattleParamTimeData.Create( BattleType.BattlePresent.PARAM_TIME_NUM_MAX );
		m_Present.m_DebrisPassData	= null;

		m_Present.m_MagicCounts	= new int[ 1 ];
	}

	public virtual void SetDamage( int damage )
	{
		// The value is not clamped: HP can fall below zero, and a negative damage raises it, even
		// past m_HpMax.
		m_Present.m_Hp -= damage;
	}

	/// <summary>
	/// 背景の描画タイミング調整の都合から、親の処理完了転後に処理を行う.
	/// </summary>
	public virtual void LateUpdate()
	{
	}

}
