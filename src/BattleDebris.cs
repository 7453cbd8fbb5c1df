/*
 * Drives a debris obstacle on the battle grid that can turn, aim at the player and fire a skill on
 * a timer. Awake copies the inspector flags and builds the move-function table. SetData then links
 * the battle manager, reads interval, attack, attribute and bullet id from the energy data, and
 * picks the matching skill from the bullet manager's debris list. Each Update runs the chosen move
 * function and fires on the battle enemy clock when position checks pass. Damage to the player is
 * computed here for direct hits and for delayed mine explosions.
 */
using System;
using UnityEngine;
using VelveRix;

/// <summary>
/// 砲台が通行止めになるやつ
/// </summary>
public class BattleDebris : DWBehaviour
{
	/// <summary>
	/// 移動関数の型
	/// </summary>
	public delegate bool DebrisMoveFunc();

	/// <summary>
	/// 動作形状
	/// </summary>
	public enum EMoveType
	{
		[DisplayName("何もしない")]	eNone,		// [0]何もしない
		[DisplayName("回転")]		eRotate,	// [1]回転
		[DisplayName("プレイヤー狙い")]		eAim,		// [2]プレイヤー狙い
		[DisplayName("方向指定")]		eDir,		// [3]方向指定
	}

	/// <summary>
	/// 砲台無効距離(半径)
	/// </summary>
	[DisplayName("砲台無効距離(半径)")]
	private float		inlalidLenght = 64;

	/// <summary>
	/// スキルリソースフォルダ
	/// </summary>
	[DisplayName("スキルリソースフォルダ")]
	public string 		skillResourcePath = "Prefabs/Battle/Skill";


	/// <summary>
	/// 通行ストッパー用フラグ
	/// </summary>
	[DisplayName("通行止め")]
	public bool			isStopper;

	/// <summary>
	/// 接触ダメージフラグ
	/// </summary>
	[DisplayName("接触ダメージ")]
	public bool			isHitDamage;

	/// <summary>
	/// ショットフラグ
	/// </summary>
	[DisplayName("弾を撃つ")]
	public bool			isShot;
	/**
	 * 発射口の長さ
	 */
	[DisplayName("発射口の長さ")]
	public float		muzzleLenght;
	
	/**
	 * 発射口オブジェクト
	 */
	[DisplayName("発射口オブジェクト")]
	public GameObject	muzzleObject;

	/// <summary>
	/// 発射間隔[秒]
	/// </summary>
	[DisplayName("発射間隔")]
	public float		shotInterval;

	/// <summary>
	/// 動作形状
	/// </summary>
	[DisplayName("動き")]
	public EMoveType	eMoveType;

	/// <summary>
	/// 動作の値
	/// </summary>
	[DisplayName("動作の値")]
	public float		moveVal;
	

	/// <summary>
	/// バトルマネージャー
	/// </summary>
	private BattleManager				m_Battle;

	/// <summary>
	/// エナジー情報
	/// </summary>
	private BattleGrid.EnergyData		m_EnegyData;

	/// <summary>
	/// 移動関数.
	/// </summary>
	private DebrisMoveFunc[]			m_DebrisMoveFunc;

	/// <summary>
	/// 動作形状
	/// </summary>
	private EMoveType		m_MoveType;
	
	/// <summary>
	/// ダメージ接触可能
	/// </summary>
	private bool			m_IsHitDamage;
	
	/// <summary>
	/// プレイヤーへのTransform
	/// </summary>
	private GameObject		m_PlayerObj;

	/// <summary>
	/// ショットフラグ
	/// </summary>
	private bool			m_IsShot;
	
	/// <summary>
	/// スキル
	/// </summary>
	private BattleSkillSequence	m_SkillSeq;
	private BattleSkillSequence	m_MineSkillSeq;
	
	/// <summary>
	/// BULLET情報
	/// </summary>
	private int			m_BulletID;
	
	/// <summary>
	/// 攻撃間隔
	/// </summary>
	private float		m_ShotIntervalTime;
	
	/// <summary>
	/// 次の発射時間
	/// </summary>
	private float		m_NextShotTime;
	
	/// <summary>
	/// 攻撃力.
	/// </summary>
	private float		m_Attack;

	/// <summary>
	/// 属性タイプ
	/// </summary>
	private int				m_AttributeType;

	/// <summary>
	/// 攻撃力の取得
	/// </summary>
	public float Attack { get { return m_Attack;} }

	// <summary>
	/// 属性タイプ
	/// </summary>
	public int AttributeType { get { return m_AttributeType;} }

	/// <summary>
	/// 爆発回数
	/// </summary>
	private int				m_BombCount;

	/// <summary>
	/// 発射口へのTransform
	/// </summary>
	public Vector3 GetMuzzlePos()
	{
		double	radian;
		Vector3	pos;
		Vector3	allpos;
		
		Vector3 worldR = transform.eulerAngles;
		// Adds 90 degrees because the muzzle points along local up: at z = 0 the angle is 90
		// degrees, giving (0, muzzleLenght); at z = 90 it is 180 degrees, giving (-muzzleLenght,
		// 0).
		radian = ( worldR.z + 90) / 180 * Math.PI;
		
		pos		= new Vector3(  (float)Math.Cos(radian) * muzzleLenght,
		                		(float)Math.Sin(radian) * muzzleLenght );
		
		// The offset is added to the local position, so the result is in the parent's space and
		// keeps the debris' own z.
		allpos	= new Vector3(	transform.localPosition.x + pos.x,
		                    		transform.localPosition.y + pos.y,
		                    		transform.localPosition.z + pos.z );
		return	allpos;
	}
	
	/// <summary>
	/// 発射口へのオブジェクト
	/// </summary>
	public GameObject GetMuzzleObj()
	{
		if (	muzzleObject == null	){
			// The child lookup runs only while muzzleObject is unassigned; a found child is cached
			// for later calls.
			Transform	muzzle = gameObject.transform.FindChild( "MazzlePos" );
			if (	muzzle != null	){
				muzzleObject = muzzle.gameObject;
			}
		}
		return	muzzleObject;
	}


	/// <summary>
	/// 初期化
	/// </summary>
	public void Awake()
	{
		
		// Mov001 rotates and Mov002 aims; eDir keeps its set direction. Update indexes
		// it by m_MoveType.
		m_DebrisMoveFunc	= new DebrisMoveFunc[]{
									Mov000,								// EEnemyMoveType000
									Mov001,								// EEnemyMoveType001
									Mov002,								// EEnemyMoveType002
									Mov000,								// EEnemyMoveType003
		};
		
		// SetData reads m_MoveType, so it relies on Awake having run first; later changes to the
		// public fields do not reach these copies.
		m_MoveType	= eMoveType;
		m_IsHitDamage	= isHitDamage;
		m_IsShot		= isShot;
	}


	// <summary>
	/// データを設定する
	/// </summary>
	public void SetData( BattleManager battle , BattleGrid.EnergyData data )
	{
		m_Battle			= battle;
		// Set before the null check, so the player object is available to IsPlayerColseing and
		// Mov002 even when no energy data is given.
		m_PlayerObj			= m_Battle.m_PlayerManager.GetSDPlayer().gameObject;

		if(	data == null ) return;
		
		if (	m_MoveType == BattleDebris.EMoveType.eRotate	){
			// 回転のみランダムに変更してみよう
			this.transform.eulerAngles = new Vector3( 0, 0, BattleRandom.BattleRange(0,360));
		}
						
		// エナジー情報
		m_EnegyData			= data;

		// 攻撃間隔.
		m_ShotIntervalTime	= m_EnegyData.debrisData.time / 10000f;
		// 攻撃力.
		m_Attack			= m_EnegyData.debrisData.attack;

		// 属性情報
		m_AttributeType			= m_EnegyData.debrisData.attribute;

		// A zero param1 keeps the inspector's moveVal; any other value replaces it.
		if(	m_EnegyData.debrisData.param1 != 0 ) {
			// パラメータがあったら
			moveVal = m_EnegyData.debrisData.param1;
		}

		if (	m_IsShot	){
			// BULLET
			m_BulletID		= m_EnegyData.debrisData.bullet_id;

			BattleSkillSequence[]		debrisSkillList =
				m_Battle.m_BulletManager.GetDebrisDataList();
			// The loop does not break, so when several entries share the id the last one wins;
			// with no match m_SkillSeq stays null and CreateAttack returns without firing.
			foreach( var debrisSkillData in debrisSkillList )
			{
				if ( debrisSkillData.skillId == m_BulletID ){
					m_SkillSeq = debrisSkillData;
				}
			}


			// The first shot waits one full interval after setup.
			m_NextShotTime	= m_Battle.battleEnemyTime + m_ShotIntervalTime;
		}
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
		if (	m_Battle == null	){	return;	}
		
		// While paused, neither movement nor the shot timer advances in this method.
		if (	m_Battle.isPause	){	return;	}

		if ( ! m_DebrisMoveFunc[(int)m_MoveType]() ) {
			// 移動しない
			return;
		}

		// 撃つフラグが立っていたら
		if (	m_IsShot && m_NextShotTime <= m_Battle.battleEnemyTime) {
			Vector3	pos =
				m_Battle.m_Territory.battleGrid.GetGridPosToScreen( transform.localPosition );
			// Screen y must lie strictly between the two touch lines, and the player must be
			// outside the no-fire radius.
			if (	pos.y < m_Battle.m_BattleTouch.touchLineUp			&&
					pos.y > m_Battle.m_BattleTouch.touchLineDown		&&
					! this.IsPlayerColseing()
				)
			{
				this.Shot();
			}
			// The timer is reset whether or not the shot fired, so a shot blocked by the checks
			// above is not retried until the next interval.
			m_NextShotTime	= m_Battle.battleEnemyTime + m_ShotIntervalTime;

		}

	}
	
	protected bool Mov000() {
		// 何もしない
		return true;
	}
	
	protected bool Mov001() {
		// 回転
		transform.eulerAngles += new Vector3(0 , 0 , moveVal * m_Battle.deltaTime * m_Battle.baseSpeed );
		
		return true;
	}
	
	protected bool Mov002()
	{
		// 一定距離内はプレイヤーから離れて続けて撃つ
		if (	!this.IsPlayerColseing()	)
		{
			Vector3		playerPos = m_PlayerObj.transform.position;
			float		posX = this.transform.position.x;
			float		posY = this.transform.position.y;

			Vector3		diff		= playerPos - new Vector3( posX , posY , this.transform.position.z );
			Vector3		shotvector	= diff.normalized;
			// Rotating from Vector3.up matches the local-up facing that GetMuzzlePos assumes.
			Quaternion  rotation	= Quaternion.FromToRotation(Vector3.up, shotvector);

			// The fraction moveVal × deltaTime × baseSpeed is how much of the remaining angle is
			// closed this frame; Slerp clamps it, so 1 or more snaps straight to the player.
			transform.rotation = Quaternion.Slerp(	transform.rotation,
			                                      	rotation,
			                                      	moveVal * m_Battle.deltaTime * m_Battle.baseSpeed );
			// Zeroing x and y keeps the debris turning only in the screen plane.
			transform.eulerAngles	= new Vector3(	0        ,
													0        ,
													transform.eulerAngles.z ); 

		}
		return true;
	}

	/// <summary>
	/// 接触判定
	/// </summary>
	private void OnTriggerEnter( Collider other )
	{
	}

	/// <summary>
	/// ショット
	/// </summary>
	private void Shot()
	{
		CreateAttack();
	}
	
	/// <summary>
	/// ショットを生成
	/// </summary>
	private void CreateAttack()
	{
		if ( m_SkillSeq == null ) {
			return ;
		}
		
		BattleUnit unit = null;
		// The skill's unit type decides which unit owns the status; non-player skills are credited
		// to enemy 0.
		if ( m_SkillSeq.m_UnitType == BattleType.EUnitType.ePlayer ){
			unit	= m_Battle.m_PlayerManager;
		}else{
			unit	= m_Battle.m_EnemyManager.GetEnemy(0);
		}
		
		BattleBullet.StatusData status =
			new BattleBullet.StatusData(
				Time.frameCount ,
				unit,
				0,													// 基礎攻撃力(リスト参照する)
				0 ,													// 修正した攻撃力はのちに取得したい 
				m_Battle.m_BulletManager.playerParent,				// 親に設定するオブジェクト
				new Vector3( -258, -500, 0),						// グリッドの開始位置を左下にする ※ineスタート
				0,
				null,
				0,
				0,
				1f,
				null,
				false,
				Vector3.zero,
				false,
				false
			);


		
		int		seqID = -1;
		// eAria is played first with -1 and returns the sequence id, which eFire then reuses so
		// both timings belong to the same playback.
		seqID = m_SkillSeq.Play( seqID , BattleSkillSequence.ETimingType.eAria , status , 0 ,
		                         null , null , this );
		            
		m_SkillSeq.Play(	seqID , BattleSkillSequence.ETimingType.eFire , status , 0 ,
		                 	null , null , this );
	}
	

	//
	// ミネバクのダメージを作る

	public void CreateMineDamege( float delayTime , int bombcount )
	{
		if (	m_MineSkillSeq == null	){
			// Fetched on first use; if the battle manager has none, the status is still built but
			// nothing plays.
			m_MineSkillSeq = m_Battle.MineEffectSkillSequence;
		}

		BattleBullet.StatusData status =
			new BattleBullet.StatusData(
				Time.frameCount ,
				m_Battle.m_PlayerManager,
				0,													// 基礎攻撃力(リスト参照する)
				0 ,													// 修正した攻撃力はのちに取得したい 
				m_Battle.m_BulletManager.playerParent,				// 親に設定するオブジェクト
				new Vector3( -258, -500, 0),						// グリッドの開始位置を左下にする ※ineスタート
				0,
				null,
				0,
				0,
				1f,
				null,
				false,
				Vector3.zero,
				false,
				false
			);
		
		if ( m_MineSkillSeq != null ) {
			int		seqID = -1;
			// Stored so CallMineAtack, run later by the fire timing, scales the damage by this
			// count.
			m_BombCount		= bombcount;
			seqID = m_MineSkillSeq.Play( seqID , BattleSkillSequence.ETimingType.eAria , status , delayTime ,
			                             null , null , null );
			m_MineSkillSeq.Play(	seqID , BattleSkillSequence.ETimingType.eFire , status , delayTime ,
			                     	CallMineAtack , null , null );
		}
	}

	// スキルシーケンスからの転送.
	private void CallMineAtack( BattleBullet.StatusData status , BattleBullet.PresentData present )
	{
		// The float damage is truncated to an int and reported to the player with this debris as
		// the source.
		int damage = (int)CalcMineDamage( m_BombCount , true );

		m_Battle.m_PlayerManager.OnMineHit( damage , this );

	}

	/// <summary>
	/// プレイヤーのダメージを計算
	/// </summary>
	public float CalcDamagePlayer( bool lineEnable = false )
	{
		float		attack		= m_Attack;
		float		def			= m_Battle.CalcDefensePlayer( m_Battle.m_PlayerManager );
		float		attribute	= m_Battle.GetAttributeCoefficient( m_AttributeType , m_Battle.m_PlayerManager.m_Present.m_Attribute );
		float		random		= BattleRandom.BattleRange( m_Battle.CalcRandomMin , m_Battle.CalcRandomMax );
		// For example attack 100, defense 40, attribute 1.5 and random 1.0 give (100 - 40) × 1.5 ×
		// 1.0 = 90; when defense reaches attack the result is zero or less and the floor below
		// lifts it to 1.
		float		damage		= ( attack - def ) * attribute * random;

		if (	damage < 1	){
			damage = 1;
		}

		return damage;
	}
	
	public float CalcMineDamage( int bombcount , bool lineEnable = false)
	{
		float		attack		= m_Attack;
		float		def			= m_Battle.CalcDefensePlayer( m_Battle.m_PlayerManager );
		float		attribute	= m_Battle.GetAttributeCoefficient( m_AttributeType , m_Battle.m_PlayerManager.m_Present.m_Attribute );
		float		random		= BattleRandom.BattleRange( m_Battle.CalcRandomMin , m_Battle.CalcRandomMax );
		// Same formula as CalcDamagePlayer multiplied by bombcount, so those example values with
		// three bombs give 270; a bombcount of 0 gives 0, raised to 1.
		float		damage		= ( attack - def ) * attribute * random * (float)bombcount;
		
		if (	damage < 1	){
			damage = 1;
		}
		
		return damage;
	}

	/// <summary>
	/// プレイヤーが近い？
	/// </summary>
	private bool IsPlayerColseing()
	{
		Vector3		playerPos	= m_PlayerObj.transform.localPosition;
		Vector3		targetPos	= m_Battle.m_Territory.battleGrid.GetGridPosToScreen(playerPos);
		Vector3		myPos		= m_Battle.m_Territory.battleGrid.GetGridPosToScreen(transform.localPosition);

		// Strictly less than, so a player exactly 64 screen units away does not count as close.
		if (	( targetPos - myPos ).magnitude < inlalidLenght	){
			return	true;
		}

		return	false;
	}
}
