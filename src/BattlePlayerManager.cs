using System.Collections.Generic;
using UnityEngine;
using VelveRix;

/// <summary>
/// The player's side of a battle: the party as one BattleUnit, its SD character walking the
/// drawn lines, the attacks, heals and skills it fires, the skill points each unit gathers, and
/// the timed effects on it (no-damage, obstacle pass, field attack/defense/speed).
/// </summary>
public class BattlePlayerManager : BattleUnit
{
	/// <summary>プレイヤースキル効果管理情報</summary>
	[DisplayName("プレイヤースキル効果管理情報")]
	public BattleTraitManager m_TraitManager = null;
	[SerializeField][DisplayName("SDキャラ")]
	private BattlePlayer m_SDPlayer = null;
	[SerializeField][DisplayName("自属性エナジーのスキルポイント")]
	private int m_SkillPointOwn = 2;
	[SerializeField][DisplayName("他属性エナジーのスキルポイント")]
	private int m_SkillPointOther = 1;

	/// <summary>攻撃プールで回復が使う番号</summary>
	private const int HEAL_SKILL_NO = 6;

	private BattleManager m_Battle = null;
	private BattleSkillSequence[] m_AttackList = null;
	private BattleSkillSequence[] m_SkillList = null;
	private int[] m_SkillPoints = null;
	private int m_HealFix = 0;
	private bool m_BarriorOpen = false;
	private bool m_DebrisPassOpen = false;
	private int m_SpeedUpView = -1;

	public BattleTraitManager traitManager { get { return m_TraitManager; } }

	public override void Awake()
	{
		m_UnitType = BattleType.EUnitType.ePlayer;
	}

	/// <summary>
	/// The skill points are kept across a continue, which runs Init again.
	/// </summary>
	public override void Init( UnitData[] unitList, UnitData friendUnit, int at )
	{
		base.Init( unitList, friendUnit, at );
		if( m_SkillPoints == null || m_SkillPoints.Length != this.unitList.Length )
		{
			m_SkillPoints = new int[ this.unitList.Length ];
		}
	}

	public void SetData( BattleManager battle, BattleSkillSequence[] attackList, BattleSkillSequence[] skillList, System.Action funcArrival )
	{
		m_Battle = battle;
		m_AttackList = attackList;
		m_SkillList = skillList;
		m_HealFix = 0;
		if( m_TraitManager != null )
		{
			m_TraitManager.SetData( battle, this, battle.battleData.traitDataList );
		}
		m_SDPlayer.SetData( battle, unitList[0].ResourceName, m_Present.m_Hp, m_Present.m_HpMax, funcArrival, null );
		m_Present.m_SpeedCalcEnable = true;
		for( int i = 0; i < m_SkillPoints.Length; i++ )
		{
			m_SkillPoints[i] = 0;
			UpdateSkillGauge( i );
		}
	}

	public PlayerComebackData CreateComebackData()
	{
		PlayerComebackData data = new PlayerComebackData();
		data.hp = m_Present.m_Hp;
		data.skillPoints = (int[])m_SkillPoints.Clone();
		return data;
	}

	public void SetComeback( PlayerComebackData data )
	{
		if( data == null )
		{
			return;
		}
		m_Present.m_Hp = data.hp;
		if( data.skillPoints != null )
		{
			for( int i = 0; i < m_SkillPoints.Length && i < data.skillPoints.Length; i++ )
			{
				m_SkillPoints[i] = data.skillPoints[i];
				UpdateSkillGauge( i );
			}
		}
	}

	#region SDキャラ
	public BattlePlayer GetSDPlayer()
	{
		return m_SDPlayer;
	}

	public Transform GetSDPlayerTransform()
	{
		return ( m_SDPlayer != null ) ? m_SDPlayer.transform : null;
	}

	public void SetLineList( List<BattleTouch.LineObject> lineList )
	{
		m_SDPlayer.SetLineList( lineList );
	}

	public void SetView( bool enable )
	{
		m_SDPlayer.SetView( enable );
	}

	public bool IsView()
	{
		return m_SDPlayer.IsView();
	}
	#endregion

	#region 攻撃・スキル
	/// <summary>
	/// Fires the unit's attack for the energies of its attribute taken in one enclosure; the
	/// damage follows the attribute coefficient, the count of those energies and the energy
	/// coefficient.
	/// </summary>
	public void SetAttack( int attackId, float attributeCoefficient, int unitIndex, int myEnergyNum, int[] attrEnergyNums, int attackEnergyNum, int territoryNum, float coefficientEnergy, List<BattleTouch.LineObject> lineList, bool voiceEnable )
	{
		UnitData unit = unitList[unitIndex];
		BattleBullet.StatusData status = new BattleBullet.StatusData( attackId, this, unitIndex, 0, m_Battle.m_BulletManager.playerParent, UnitPosition( unitIndex ),
			myEnergyNum, attrEnergyNums, attackEnergyNum, territoryNum, attributeCoefficient * myEnergyNum * coefficientEnergy, lineList, voiceEnable, Vector3.zero, false, false );

		m_Battle.battleScene.CreateAttackPlayerPopup( unit.Attribute, myEnergyNum, UnitPosition( unitIndex ), 1.0f, m_Battle.m_EffectManager.ui2DParent.transform );
		if( voiceEnable )
		{
			m_Battle.battleScene.PlayVoice( unitIndex, 68 );
		}
		PlaySequence( ( m_AttackList != null && unit.Attribute < m_AttackList.Length ) ? m_AttackList[unit.Attribute] : null, status, CallAttack );

		m_Present.m_AttackCount++;
		BattleResultData result = m_Battle.resultData;
		result.one_coin_attack_count++;
		if( result.attack_chara_counts != null && unitIndex < result.attack_chara_counts.Length )
		{
			result.attack_chara_counts[unitIndex]++;
		}
	}

	/// <summary>
	/// The leader skill is checked for each attack, so its effects meet the attack's bullets. The
	/// leader (member 0) activates it, so a repeat check of the same attack adds nothing.
	/// </summary>
	private void CallAttack( BattleBullet.StatusData status, BattleBullet.PresentData present )
	{
		m_Present.m_BulletCount++;
		SkillData leaderSkill = unitList[0].LeaderSkillData;
		if( m_TraitManager != null && leaderSkill != null && leaderSkill.LevelMaster != null )
		{
			m_TraitManager.Check( leaderSkill.LevelMaster.trait_id, BattleTraitManager.ESkillKind.eLeader, 0, status.m_AttackId, status.m_AttrEnergyNums );
		}
	}

	/// <summary>
	/// Fires the unit's skill (the friend's sits last in the skill list).
	/// </summary>
	public void SetSkill( int attackId, int bulletNo, int unitIndex )
	{
		BattleBullet.StatusData status = new BattleBullet.StatusData( attackId, this, unitIndex, bulletNo, m_Battle.m_BulletManager.playerParent, UnitPosition( unitIndex ),
			0, m_Present.m_AttrEnergyNums, 0, 0, 1.0f, null, false, Vector3.zero, false, true );
		BattleSkillSequence skill = null;
		if( m_SkillList != null && 0 < m_SkillList.Length )
		{
			skill = m_SkillList[ Mathf.Min( unitIndex, m_SkillList.Length - 1 ) ];
		}
		if( skill != null )
		{
			PlaySequence( skill, status, CallSkill );
		}
		else
		{
			CallSkill( status, null );
		}

		m_Present.m_SkillCount++;
		BattleResultData result = m_Battle.resultData;
		if( result.skill_chara_counts != null && unitIndex < result.skill_chara_counts.Length )
		{
			result.skill_chara_counts[unitIndex]++;
		}
	}

	private void CallSkill( BattleBullet.StatusData status, BattleBullet.PresentData present )
	{
		if( m_TraitManager == null )
		{
			return;
		}
		SkillData skill = unitList[status.m_No].NormalSkillData;
		int traitId = ( skill != null && skill.LevelMaster != null ) ? skill.LevelMaster.trait_id : 0;
		m_TraitManager.ClearSkill( BattleTraitManager.ESkillKind.eNormal, traitId );
		status.SetTrait( traitId, m_TraitManager.Check( traitId, BattleTraitManager.ESkillKind.eNormal, status.m_No, status.m_AttackId, status.m_AttrEnergyNums ) );
		m_TraitManager.ClearBuff( BattleTraitManager.ESkillKind.eNormal );
		m_TraitManager.CalcBuff( BattleTraitManager.ESkillKind.eNormal, false, false, this, status.m_No );
		m_TraitManager.CalcDirectHeal( status.m_AttackId );
	}

	/// <summary>
	/// Energies of the unit's own attribute give m_SkillPointOwn points each, the others
	/// m_SkillPointOther.
	/// </summary>
	public void AddSkillShotPointValue( int unitIndex, int myEnergyNum, int otherEnergyNum )
	{
		if( unitIndex < 0 || m_SkillPoints.Length <= unitIndex || unitList[unitIndex] == null )
		{
			return;
		}
		int max = SkillPointMax( unitIndex );
		m_SkillPoints[unitIndex] = Mathf.Min( m_SkillPoints[unitIndex] + myEnergyNum * m_SkillPointOwn + otherEnergyNum * m_SkillPointOther, Mathf.Max( max, 0 ) );
		UpdateSkillGauge( unitIndex );
	}

	public void ClearSkillShotPointValue( int unitIndex )
	{
		m_SkillPoints[unitIndex] = 0;
		UpdateSkillGauge( unitIndex );
	}

	public bool CheckSkillShot( int unitIndex )
	{
		if( unitIndex < 0 || m_SkillPoints.Length <= unitIndex || unitList[unitIndex] == null )
		{
			return false;
		}
		int max = SkillPointMax( unitIndex );
		return 0 < max && max <= m_SkillPoints[unitIndex];
	}

	private int SkillPointMax( int unitIndex )
	{
		SkillData skill = unitList[unitIndex].NormalSkillData;
		return ( skill != null && skill.LevelMaster != null ) ? skill.LevelMaster.require_point : 0;
	}

	private void UpdateSkillGauge( int unitIndex )
	{
		if( m_Battle != null && unitList[unitIndex] != null )
		{
			m_Battle.m_Footer.SetSkillData( unitIndex, m_SkillPoints[unitIndex], SkillPointMax( unitIndex ) );
		}
	}

	private void PlaySequence( BattleSkillSequence sequence, BattleBullet.StatusData status, System.Action<BattleBullet.StatusData, BattleBullet.PresentData> func )
	{
		if( sequence == null )
		{
			func( status, null );
			return;
		}
		int createID = sequence.Play( -1, BattleSkillSequence.ETimingType.eAria, status, 0, null, null, null );
		sequence.Play( createID, BattleSkillSequence.ETimingType.eFire, status, 0, func, null, null );
	}

	/// <summary>
	/// Where the unit's icon sits in the footer.
	/// </summary>
	private static Vector3 UnitPosition( int unitIndex )
	{
		return new Vector3( BattleType.UI.UNIT_POS_X + unitIndex * BattleType.UI.UNIT_POS_X_SPACE, BattleType.UI.UNIT_POS_Y, 0 );
	}
	#endregion

	#region 回復・ダメージ
	/// <summary>
	/// Heals the party for the recovery energies of one enclosure.
	/// </summary>
	public void SetHeal( int attackId, float coefficient, int healEnergyNum, int[] attrEnergyNums, int attackEnergyNum, int territoryNum, float coefficientEnergy, List<BattleTouch.LineObject> lineList )
	{
		BattleBullet.StatusData status = new BattleBullet.StatusData( attackId, this, 0, 0, m_Battle.m_BulletManager.playerParent, UnitPosition( 0 ),
			healEnergyNum, attrEnergyNums, attackEnergyNum, territoryNum, coefficient, lineList, false, Vector3.zero, false, false );
		int heal = (int)( m_Battle.CalcHealEnergyPlayer( this, -1, healEnergyNum, coefficient * coefficientEnergy ) * m_Battle.GetHealEnergyCoefficient( healEnergyNum ) ) + m_HealFix;
		PlaySequence( ( m_AttackList != null && HEAL_SKILL_NO < m_AttackList.Length ) ? m_AttackList[HEAL_SKILL_NO] : null, status, ( s, p ) => Heal( heal ) );
		m_Battle.resultData.one_coin_heal_count++;
	}

	public void AddHealFix( int heal )
	{
		Heal( heal );
	}

	public void AddHealValueSkill( int memberNo )
	{
		Heal( (int)m_Battle.CalcHealDirect( this, memberNo ) );
	}

	public void AddHealValueField( int fieldParam )
	{
		Heal( (int)m_Battle.CalcHealFieldPlayer( this, fieldParam ) );
	}

	/// <summary>
	/// A fixed amount added to every energy heal from now on.
	/// </summary>
	public void SetHealFix( int heal )
	{
		m_HealFix = heal;
	}

	private void Heal( int heal )
	{
		m_Battle.battleScene.CreateHitPlayerPopup( heal, BattleType.EHit.eHeal, m_Battle.GetHealParentPosition(), 1.0f, m_Battle.m_ParentUIGame.transform );
		m_Present.m_Hp = Mathf.Min( m_Present.m_Hp + heal, m_Present.m_HpMax );
		m_Present.m_HealCount++;
		m_Battle.SetPlayerHp( m_Present.m_Hp, m_Present.m_HpMax, 0, 2.0f );
	}

	/// <summary>
	/// Damage that reaches the player past lines and no-damage: a sure hit, or with traitDamage
	/// the damage a trait turns back.
	/// </summary>
	public void SetDamagePopup( int damage, bool traitDamage = false )
	{
		float scale = ( damage >= (int)( m_Present.m_HpMax * m_Battle.m_BattleBigDamageRate ) ) ? m_Battle.m_BattleBigDamageViewSize : 1.0f;
		if( traitDamage )
		{
			m_Battle.battleScene.CreateHitPlayerPopup( damage, BattleType.EHit.eDamage, m_Battle.GetDamagePosition(), scale, m_Battle.m_ParentUIGame.transform );
		}
		else
		{
			m_Battle.battleScene.CreateSpecialDamagePlayerPopup( damage, m_Battle.GetDamagePosition(), scale, m_Battle.m_ParentUIGame.transform );
		}
		SetDamage( damage );
		m_Battle.SetPlayerHp( m_Present.m_Hp, m_Present.m_HpMax, damage, 2.0f );
	}

	/// <summary>
	/// A mine went off under the player's line.
	/// </summary>
	public void OnMineHit( int damage, BattleDebris debris )
	{
		if( IsNonDamage() && CheckNonDamageTimerAttr( 0 ) )
		{
			return;
		}
		Vector3 pos = m_Battle.m_Territory.battleGrid.GetGridPosToScreen( debris.transform.localPosition );
		m_Battle.battleScene.CreateDamagePlayerPopup( damage, pos, 1.0f, m_Battle.m_ParentUIGame.transform );
		SetDamage( damage );
		m_Battle.SetPlayerHp( m_Present.m_Hp, m_Present.m_HpMax, damage, 2.0f );
	}
	#endregion

	#region 時間効果
	public void SetNonDamageTimer( int attackId, float time )
	{
		BattleParamTimeData.SetEnable( attackId, m_Present.m_NonDamageData, time, true );
		m_Battle.battleScene.CreateBarrior( BattleType.EGridAttribute.eBlank );
		m_BarriorOpen = true;
	}

	/// <summary>
	/// No damage from the given attribute only; its barrier shows the attribute's colour.
	/// </summary>
	public void SetNonDamageTimerAttr( int attackId, float time, int attr )
	{
		BattleParamTimeData.SetEnableAttr( attackId, m_Present.m_NonDamageData, time, attr, true );
		m_Battle.battleScene.CreateBarrior( (BattleType.EGridAttribute)attr );
		m_BarriorOpen = true;
	}

	public bool IsNonDamage()
	{
		return BattleParamTimeData.IsParam( m_Present.m_NonDamageData );
	}

	public bool CheckNonDamageTimerAttr( int attr )
	{
		return BattleParamTimeData.CheckParamAttr( m_Present.m_NonDamageData, attr );
	}

	/// <summary>
	/// Lets the SD character pass an obstacle attribute (eDebris1 to eDebrisRotaryBlade) for a time.
	/// </summary>
	public void SetDebrisPass( int attackId, BattleType.EGridAttribute attr, float time )
	{
		BattleType.ParamTimeDataList list = DebrisPassData( attr );
		if( list != null )
		{
			BattleParamTimeData.SetEnable( attackId, list.m_Data, time, true );
			m_Battle.battleScene.CreateDebrisPass();
			m_DebrisPassOpen = true;
		}
	}

	public bool IsDebrisPass( BattleType.EGridAttribute attr )
	{
		// An energy is no obstacle: it is always passed.
		if( attr < BattleType.EGridAttribute.eDebris1 )
		{
			return true;
		}
		BattleType.ParamTimeDataList list = DebrisPassData( attr );
		return list != null && BattleParamTimeData.IsParam( list.m_Data );
	}

	private BattleType.ParamTimeDataList DebrisPassData( BattleType.EGridAttribute attr )
	{
		int no = attr - BattleType.EGridAttribute.eDebris1;
		if( m_Present.m_DebrisPassData == null || no < 0 || m_Present.m_DebrisPassData.Length <= no )
		{
			return null;
		}
		return m_Present.m_DebrisPassData[no];
	}

	/// <summary>
	/// Field item: the SD character's speed times rate for time seconds.
	/// </summary>
	public void SetSpeedTimer( float time, float rate )
	{
		m_Present.m_spdFieldTime = time;
		m_Present.m_spdFieldRate = rate;
		m_Present.m_SpeedCalcEnable = true;
	}

	/// <summary>
	/// Field item: attack times rate/10000 for time seconds.
	/// </summary>
	public void SetAttackTimer( float time, int rate )
	{
		m_Present.m_atkFieldTime = time;
		m_Present.m_atkFieldRate = rate / BattleType.Fixed.RATE_FIXED;
	}

	/// <summary>
	/// Field item: defense times rate/10000 for time seconds.
	/// </summary>
	public void SetDefenseTimer( float time, int rate )
	{
		m_Present.m_defFieldTime = time;
		m_Present.m_defFieldRate = rate / BattleType.Fixed.RATE_FIXED;
	}

	public void Update()
	{
		if( m_Battle == null || m_Battle.isPause )
		{
			return;
		}
		float dt = m_Battle.deltaTime;
		BattleParamTimeData.CallUpdate( m_Present.m_NonDamageData, dt, true );
		BattleParamTimeData.CallUpdate( m_Present.m_NonLineDamageData, dt, true );
		bool debrisPass = false;
		foreach( BattleType.ParamTimeDataList list in m_Present.m_DebrisPassData )
		{
			BattleParamTimeData.CallUpdate( list.m_Data, dt, true );
			debrisPass |= BattleParamTimeData.IsParamEffect( list.m_Data );
		}
		if( m_BarriorOpen && !BattleParamTimeData.IsParamEffect( m_Present.m_NonDamageData ) )
		{
			m_BarriorOpen = false;
			m_Battle.battleScene.CloseBarrior();
		}
		if( m_DebrisPassOpen && !debrisPass )
		{
			m_DebrisPassOpen = false;
			m_Battle.battleScene.CloseDebrisPass();
		}

		if( 0 < m_Present.m_atkFieldTime && ( m_Present.m_atkFieldTime -= dt ) <= 0 )
		{
			m_Present.m_atkFieldRate = 1.0f;
		}
		if( 0 < m_Present.m_defFieldTime && ( m_Present.m_defFieldTime -= dt ) <= 0 )
		{
			m_Present.m_defFieldRate = 1.0f;
		}
		UpdateSpeed( dt );
	}

	/// <summary>
	/// Counts down the speed item, showing its seconds left, and gives the SD character its
	/// speed again whenever a trait or item changed it.
	/// </summary>
	private void UpdateSpeed( float dt )
	{
		if( 0 < m_Present.m_spdFieldTime )
		{
			m_Present.m_spdFieldTime -= dt;
			if( m_Present.m_spdFieldTime <= 0 )
			{
				m_Present.m_spdFieldRate = 1.0f;
				m_Present.m_SpeedCalcEnable = true;
				m_SpeedUpView = -1;
				m_Battle.battleScene.CloseViewSpeedUpTimer();
			}
			else if( m_SpeedUpView != Mathf.CeilToInt( m_Present.m_spdFieldTime ) )
			{
				m_SpeedUpView = Mathf.CeilToInt( m_Present.m_spdFieldTime );
				m_Battle.battleScene.CreateFieldSpeedUp( m_SpeedUpView );
			}
		}
		if( m_Present.m_SpeedCalcEnable )
		{
			m_Present.m_SpeedCalcEnable = false;
			m_SDPlayer.SetSpeedParam( m_Battle.CalcSpeedPlayer( this ) );
		}
	}
	#endregion

	/// <summary>
	/// What a resumed battle gives back to the player: HP and each unit's skill points.
	/// </summary>
	public class PlayerComebackData
	{
		public int hp;
		public int[] skillPoints;
	}
}
