/*
 * Drives one bullet or firing-line effect through a per-frame state machine. SetData supplies the
 * battle, the bullet's motion settings, the shooter status and the shared per-shot PresentData,
 * and sets the mode to eInit. Update then records the base position and end time, runs the start
 * routine chosen by the bullet type once, and calls the matching move routine every frame. Between
 * calls, PresentData.m_Time grows with battle time and speed. Pausing freezes particles and
 * animations, and Stop lets particles finish before the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public partial class BattleBullet : DWBehaviour {
	/// <summary>
	/// Describes the attack that fired the bullet. The constructor fills everything except m_Bullet
	/// and the trait fields, which SetBullet and SetTrait fill later.
	/// </summary>
	public class StatusData {
		public int				m_AttackId;
		public BattleUnit		m_Unit;
		public int				m_No;
		public int				m_BulletNo;
		public GameObject		m_PgParentObj;
		public Vector3			m_PgFirstPos;
		public int				m_MyEnergyNum;
		public int[]			m_AttrEnergyNums;
		public int				m_AttackEnergyNum;
		public int				m_TerritoryNum;
		public float			m_Coefficient;
		public System.Collections.Generic.List<BattleTouch.LineObject>	m_LineList;
		public bool				m_VoiceEnable;
		public Vector3			m_PgAimPos;
		public bool				m_AiAimflag;
		public bool				m_SkillDirectEnable;
		public BattleBullet		m_Bullet;
		public int				m_TraitId;
		public System.Collections.Generic.List<BattleTraitManager.TraitTarget> m_TraitList;

		/// <summary>
		/// m_Bullet starts null, m_TraitId starts at 0 and m_TraitList starts null until SetBullet
		/// or SetTrait is called.
		/// </summary>
		public StatusData( int id, BattleUnit unit, int no, int bulletNo, GameObject obj, Vector3 pos, int myen, int[] attrens, int atken, int nm, float coe, System.Collections.Generic.List<BattleTouch.LineObject> ls, bool voiceEnable, Vector3 aimpos, bool aiflag, bool directEnable ) {
			m_AttackId			= id;
			m_Unit				= unit;
			m_No				= no;
			m_BulletNo			= bulletNo;
			m_PgParentObj		= obj;
			m_PgFirstPos		= pos;
			m_MyEnergyNum		= myen;
			m_AttrEnergyNums	= attrens;
			m_AttackEnergyNum	= atken;
			m_TerritoryNum		= nm;
			m_Coefficient		= coe;
			m_LineList			= ls;
			m_Bullet			= null;
			m_TraitId			= 0;
			m_TraitList			= null;
			m_VoiceEnable		= voiceEnable;
			m_PgAimPos			= aimpos;
			m_AiAimflag			= aiflag;
			m_SkillDirectEnable	= directEnable;
		}

		public void SetBullet( BattleBullet bullet ) {
			m_Bullet = bullet;
		}

		public void SetTrait( int trait_id, System.Collections.Generic.List<BattleTraitManager.TraitTarget> traitList ) {
			m_TraitId = trait_id;
			m_TraitList = traitList;
		}

		//職チェック
		public int attribute { get {
				// For a player unit, m_No indexes unitList, so it must be in range. Other unit
				// types read the attribute from m_Present instead.
				if ( m_Unit.unitType == BattleType.EUnitType.ePlayer ) {
					return m_Unit.unitList[m_No].Attribute;
				} else {
					return m_Unit.m_Present.m_Attribute;
				}
			}}
		//カテゴリーチェック
		public int category { get {
				// Non-player units always report category 0.
				if ( m_Unit.unitType == BattleType.EUnitType.ePlayer ) {
					return m_Unit.unitList[m_No].MainEquip.Master.equip_category;
				} else {
					return 0;
				}
			}}
	}

	/// <summary>
	/// Per-bullet motion state, shared between the start routine, the move routines and
	/// BulletConnect. BulletConnect fills the m_Connect and m_Reflect fields on a waiting bullet's
	/// PresentData.
	/// </summary>
	public class PresentData {
		public BattleSkillSequence			m_Sequence;
		public int							m_PresentNo;
		public GameObject					m_ParentObj;
		public Vector3						m_FirstPos;
		public int							m_LayerNo;
		public GameObject					m_TargetObj;
		public Vector2						m_TargetOffsetPos;
		public BattleType.ETransType		m_TargetTransType;
		public bool							m_HitEffectEnable;
		public Quaternion					m_OutQuat;
		/// <summary>
		/// Either the curve parameter accumulated since launch (Mov001, Mov003, Mov007) or a step
		/// distance that the stepping move routines consume and reset to 0 every frame.
		/// </summary>
		public float						m_Time;
		/// <summary>
		/// Set in eInit to battleEnemyTime plus the effect's delete delay, and compared against by
		/// Stop.
		/// </summary>
		public float						m_EndTime;
		/// <summary>
		/// The origin that curve offsets are added to. Mov003 moves it on each bounce.
		/// </summary>
		public Vector3						m_BasePos;
		public Quaternion					m_Quat = Quaternion.identity;
		/// <summary>
		/// Remaining bounces. Mov003 only reflects while this is above 0.
		/// </summary>
		public int							m_BoundCount;
		public bool							m_ReverseFlag;
		public int							m_CreateID;
		public int							m_SequenceID;
		public int							m_LoopCount;
		public bool							m_IsBomb;
		public BattleBullet					m_ConnectPrevBullet;
		public BattleBullet					m_ConnectNextBullet;
		public Vector3						m_ReflectPoint = Vector3.zero;
		public float						m_ReflectAngle;
		public BattleBulletReflect			m_ReflectWall;
		public BattleDebris					m_Debris;
	}

	/// <summary>
	/// Update advances eInit to eStart to eRun. eEnd and eNon do nothing.
	/// </summary>
	public enum EBulletMode {
		eNon,
		eInit,
		eStart,
		eRun,
		eEnd,
	}

	//弾または射線のタイプ
	public enum EBulletType {
		/// <summary>
		/// The numeric order of these values indexes m_StartFunc and m_MoveFunc (eNon to
		/// Stt000/Mov000 through eFirtAimPosFix to Stt010/Mov010), so adding or reordering values
		/// requires matching array entries.
		/// </summary>
		[DisplayNameAttribute("何もしない")]		eNon,
		[DisplayNameAttribute("初回のみ対象を向く")]	eFirstDir,
		[DisplayNameAttribute("常に対象を向く")]		eAim,
		[DisplayNameAttribute("画面内で跳ね返る")]	eBound,
		[DisplayNameAttribute("あたり判定ありなら向く")]eActiveAim,
		[DisplayNameAttribute("初回に向いて動かない")]		eFirtAimFix,
		[DisplayNameAttribute("初回の弾角度で動かない")]		eFirdRotFix,
		[DisplayNameAttribute("カーブの値でその場回転")]	eCurveRotate,
		[DisplayNameAttribute("画面内で屈折する")]	eReflection,
		[DisplayNameAttribute("初回に向いて動く（角度）")]	eFirstAimAngle,
		[DisplayNameAttribute("初回の座標を向き続ける")]	eFirtAimPosFix,
	}

	[System.Serializable]
	public class BulletData {
		[DisplayNameAttribute("弾タイプ")]				public EBulletType		m_Type;
		[DisplayNameAttribute("狙う場所はAIで変更可")]	public bool				m_AIEnable = true;
		[DisplayNameAttribute("弾の場合の狙う方向")]	public EBulletAimType	m_BulletAimType;
		[DisplayNameAttribute("弾角度")]				public Vector3			m_Rot = Vector3.zero;
		[DisplayNameAttribute("弾スピード")]			public int				m_Speed;
		[DisplayNameAttribute("バウンド数")]			public int				m_BoundNum;
		[DisplayNameAttribute("弾角度を外から設定")]		public bool				m_IsOutRot;
		[DisplayNameAttribute("弾の飛び方X")]			public AnimationCurve	m_CurveX;
		[DisplayNameAttribute("弾の飛び方Y")]			public AnimationCurve	m_CurveY;
		[DisplayNameAttribute("弾の飛び方Z")]			public AnimationCurve	m_CurveZ;
	}

	public enum EBulletAimType {
		[DisplayNameAttribute("なし")]					eNone,
		[DisplayNameAttribute("真上方向")]				eUp,
		[DisplayNameAttribute("真下方向")]				eDown,
		[DisplayNameAttribute("プレイヤーSDキャラ")]	ePlayerSDChara,
		[DisplayNameAttribute("敵")]					eEnemy,
		[DisplayNameAttribute("敵の向きベクトル")]		eEnemyDir,
		[DisplayNameAttribute("中央")]					eCenter,
		[DisplayNameAttribute("近くのグリッド")]		eGrid,
		[DisplayNameAttribute("中央敵")]				eBulletCenter,
	}

	private BattleManager                 m_Battle;
	private StatusData                    m_StatusData;
	/// <summary>
	/// Stays eNon until SetData, and Update does nothing before that because m_Battle is still
	/// null.
	/// </summary>
	private EBulletMode					  m_Mode = EBulletMode.eNon;
	private ParticleSystem[]	          m_Particles;
	private Animation[]		              m_Animations;
	private Animator						  m_Animator;
	/// <summary>
	/// True while PauseRun has frozen the effect, so ResumeRun restarts playback only once after a
	/// pause.
	/// </summary>
	private bool                          m_PauseEnable;
	private bool                          m_PauseRequest;
	private BulletData                    m_BulletData;
	private PresentData                   m_PresentData;
	private BattleSkillSequence.EffectData	m_EffectData;
	/// <summary>
	/// Set by Stop. After that, Update still applies pause and resume but no longer moves the
	/// bullet.
	/// </summary>
	private bool							m_CloseEnable;
	private BulletFunc[]				  m_StartFunc;
	private BulletFunc[]				  m_MoveFunc;

	public delegate bool BulletFunc();

	public StatusData status { get { return m_StatusData; } }
	public PresentData present { get { return m_PresentData; } }

	/// <summary>
	/// Collects particle systems and legacy Animations from all children, but takes the Animator
	/// from this object only.
	/// </summary>
	public void Awake() {
		m_Particles = GetComponentsInChildren<ParticleSystem>();
		m_Animations = GetComponentsInChildren<Animation>();
		m_Animator = GetComponent<Animator>();
		// Both tables hold 11 entries, one per EBulletType value, and are indexed by the cast enum
		// value in Update.
		m_StartFunc = new BulletFunc[11]
		{
			Stt000,
			Stt001,
			Stt002,
			Stt003,
			Stt004,
			Stt005,
			Stt006,
			Stt007,
			Stt008,
			Stt009,
			Stt010,
		};
		m_MoveFunc = new BulletFunc[11]
		{
			Mov000,
			Mov001,
			Mov002,
			Mov003,
			Mov004,
			Mov005,
			Mov006,
			Mov007,
			Mov008,
			Mov009,
			Mov010,
		};
	}

	public void SetData( BattleManager battle, BulletData data, StatusData status, PresentData present, BattleSkillSequence.EffectData effectdata ) {
		m_Battle		= battle;
		m_BulletData	= data;
		m_StatusData		= status;
		m_PresentData		= present;
		m_EffectData	= effectdata;
		m_Mode			= EBulletMode.eInit;
	}

	/// <summary>
	/// Pause is checked before anything else, so a paused bullet neither moves nor accumulates
	/// m_Time.
	/// </summary>
	public void Update() {
		if ( m_Battle == null ) {
			return;
		}
		if ( m_Battle.isPause || m_PauseRequest ) {
			PauseRun();
			return;
		}
		ResumeRun();
		if ( m_CloseEnable ) {
			return;
		}
		switch ( m_Mode ) {
		case EBulletMode.eInit:
			// Example: if battleEnemyTime is 10 and the delete delay is 3, m_EndTime becomes 13.
			m_PresentData.m_EndTime = m_Battle.battleEnemyTime + m_EffectData.m_DeleteDelayTime;
			m_PresentData.m_BasePos = transform.localPosition;
			m_Mode = EBulletMode.eStart;
			break;
		case EBulletMode.eStart:
			// The start routine's return value is ignored, and the mode always moves on to eRun.
			m_StartFunc[(int)m_BulletData.m_Type]();
			m_Mode = EBulletMode.eRun;
			break;
		case EBulletMode.eRun:
			// A move routine returns false when it has called Stop. That skips the time advance
			// and the screen-out checks for the frame.
			if ( !m_MoveFunc[(int)m_BulletData.m_Type]() ) {
				break;
			}
			// Advanced after the move, so each move uses the previous frame's accumulation.
			// Example: deltaTime 0.02, speed 500 and baseSpeed 1 add 10.
			m_PresentData.m_Time += m_Battle.deltaTime * (float)m_BulletData.m_Speed * m_Battle.baseSpeed;
			//画面外に出たら破棄
			Vector2	screenpos = transform.localPosition;
			// Destruction happens here when the local position falls outside m_ScreenOutRect or
			// the Animator's current motion has finished.
			if ( m_Battle.m_ScreenOutRect.xMin > screenpos.x || m_Battle.m_ScreenOutRect.xMax < screenpos.x || m_Battle.m_ScreenOutRect.yMin > screenpos.y || m_Battle.m_ScreenOutRect.yMax < screenpos.y && m_BulletData.m_BulletAimType != EBulletAimType.eGrid ) {
				//画面外に出たら破棄
				Destroy( gameObject );
			} else if ( IsMotionEnd() ) {
				//モーションが終わったら破棄
				Destroy( gameObject );
			}
			break;
		case EBulletMode.eEnd:
			break;
		}
	}

	/// <summary>
	/// Re-applied every paused frame. It sets legacy animation states and the Animator to speed 0
	/// rather than stopping them, so they continue from the same point.
	/// </summary>
	private void PauseRun() {
		m_PauseEnable = true;
		foreach ( ParticleSystem part in m_Particles ) {
			if ( part != null ) {
				part.Pause();
			}
		}
		foreach ( Animation anim in m_Animations ) {
			foreach ( AnimationState state in anim ) {
				if ( state != null ) {
					state.normalizedSpeed = 0.0f;
				}
			}
		}
		if ( m_Animator != null ) {
			m_Animator.speed = 0;
		}
	}

	/// <summary>
	/// Does nothing unless PauseRun ran earlier. Calling Play restarts the paused particle systems.
	/// </summary>
	private void ResumeRun() {
		if ( m_PauseEnable ) {
			m_PauseEnable = false;
			foreach ( ParticleSystem part in m_Particles ) {
				if ( part != null ) {
					part.Play();
				}
			}
			foreach ( Animation anim in m_Animations ) {
				foreach ( AnimationState state in anim ) {
					if ( state != null ) {
						state.normalizedSpeed = 1.0f;
					}
				}
			}
			if ( m_Animator != null ) {
				m_Animator.speed = 1;
			}
		}
	}

	/// <summary>
	/// Only a request. Update applies it on the next frame, together with the battle-wide pause.
	/// </summary>
	public void Pause() {
		m_PauseRequest = true;
	}

	public void Resume() {
		m_PauseRequest = false;
	}

	/// <summary>
	/// True while any child particle system still has live particles.
	/// </summary>
	public bool IsAnimation() {	//パーティクルチェック
		foreach ( ParticleSystem part in m_Particles ) {
			if ( part != null && part.IsAlive() ) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns false whenever there is no Animator, so only Animator-driven bullets end this way.
	/// Otherwise it checks layer 0's normalizedTime.
	/// </summary>
	public bool IsMotionEnd() {	//モーション終了チェック
		if ( m_Animator == null ) {
			return false;
		}
		if ( m_Animator.GetCurrentAnimatorStateInfo( 0 ).normalizedTime < 1.0f )  {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns false, leaving the bullet running, if it is already closing or a non-disappearing
	/// effect is still within its time. A true result means closing has begun.
	/// </summary>
	public bool Stop() {
		if ( m_CloseEnable ) {
			return false;
		}
		// With m_IsNotDisapear set, a delete delay of 0 keeps the effect forever. Otherwise, using
		// the example above, Stop refuses at time 12 and proceeds at 14.
		if ( m_EffectData.m_IsNotDisapear && (m_EffectData.m_DeleteDelayTime == 0 || m_Battle.battleEnemyTime <= m_PresentData.m_EndTime) ) {
			return false;
		}
		bool	updateflag = false;
		// Particles are stopped rather than cleared, so their live particles fade out before
		// yieldStop destroys the object.
		foreach ( ParticleSystem part in m_Particles ) {
			if ( part != null ) {
				updateflag = true;
				part.Stop();
				if ( gameObject.activeInHierarchy ) {
					StartCoroutine( yieldStop() );
				}
			}
		}
		m_CloseEnable = true;
		// An effect with no particle systems has nothing to wait for and is destroyed immediately.
		if ( updateflag == false ) {
			Destroy( gameObject );
		}
		return true;
	}

	/// <summary>
	/// Polls once per frame and destroys the object when no particle is alive, or when the first
	/// live system found is looping.
	/// </summary>
	IEnumerator yieldStop() {
		while ( true ) {
			bool	closeEnable = true;
			// Only the first live system in array order decides the outcome, because the loop
			// breaks on it either way.
			foreach ( ParticleSystem part in m_Particles ) {
				if ( part != null && part.IsAlive() ) {
					if ( !part.loop ) {
						closeEnable = false;
					}
					break;
				}
			}
			if ( closeEnable ) {
				break;
			}
			yield return 0;
		}
		Destroy( gameObject );
	}

	/// <summary>
	/// Builds a three-axis offset from the bullet curves, with each curve repeating past its last
	/// key. A curve that is empty or whose last key is at time 0 leaves that axis at 0.
	/// </summary>
	private Vector3 GetCurve( float second ) {
		Vector3	fix = Vector3.zero;
		float	time = 0;
		int		loop = 0;
		if ( m_BulletData.m_CurveX.length > 0 ) {
			// Example: if the last key is at time 2 with value 10 and second is 5, then loop is 2
			// and time is 1, giving 2 × 10 + Evaluate(1).
			Keyframe key = m_BulletData.m_CurveX[m_BulletData.m_CurveX.length - 1];
			if ( key.time != 0.0f ) {
				time = second % key.time;
				loop = (int)(second / key.time);
				fix.x = loop * m_BulletData.m_CurveX.Evaluate( key.time );
				// m_ReverseFlag mirrors only the within-cycle part of X. Y and Z always add.
				if ( m_PresentData.m_ReverseFlag ) {
					fix.x -= m_BulletData.m_CurveX.Evaluate( time );
				} else {
					fix.x += m_BulletData.m_CurveX.Evaluate( time );
				}
			}
		}
		if ( m_BulletData.m_CurveY.length > 0 ) {
			Keyframe key = m_BulletData.m_CurveY[m_BulletData.m_CurveY.length - 1];
			if ( key.time != 0.0f ) {
				time = second % key.time;
				loop = (int)(second / key.time);
				fix.y = loop * m_BulletData.m_CurveY.Evaluate( key.time );
				fix.y += m_BulletData.m_CurveY.Evaluate( time );
			}
		}
		if ( m_BulletData.m_CurveZ.length > 0 ) {
			Keyframe key = m_BulletData.m_CurveZ[m_BulletData.m_CurveZ.length - 1];
			if ( key.time != 0.0f ) {
				time = second % key.time;
				loop = (int)(second / key.time);
				fix.z = loop * m_BulletData.m_CurveZ.Evaluate( key.time );
				fix.z += m_BulletData.m_CurveZ.Evaluate( time );
			}
		}
		return fix;
	}

	/// <summary>
	/// Returns the target's position in the bullet's screen space. A null target, or a trans type
	/// other than eScroll and eLocal, yields zero.
	/// </summary>
	private Vector2 GetScreenPos() {
		Vector2 screenpos = Vector2.zero;
		if ( m_PresentData.m_TargetObj != null ) {
			switch ( m_PresentData.m_TargetTransType ) {
			case BattleType.ETransType.eScroll:
				screenpos = m_Battle.m_Territory.battleGrid.GetGridPosToScreen( m_PresentData.m_TargetObj.transform.localPosition );
				break;
			case BattleType.ETransType.eLocal:
				screenpos = m_PresentData.m_TargetObj.transform.localPosition;
				break;
			}
		}
		return screenpos;
	}

	/// <summary>
	/// Spawns the next segment of a reflecting line. The waiting object keyed by m_CreateID
	/// receives this bullet, the contact point, the angle and the wall, which its Stt008 and Mov008
	/// read later.
	/// </summary>
	public void BulletConnect( BattleBulletReflect hitwall, BattleBullet hitobj ) {
		// Skips repeat contacts with the wall this segment already reflected from.
		if ( m_PresentData.m_ReflectWall != null && m_PresentData.m_ReflectWall.GetHashCode() == hitwall.GetHashCode() ) {
			return;
		}
		Vector3 myang = transform.eulerAngles;
		// A bullet with a z rotation of exactly 0 starts no connected segment.
		if ( myang.z == 0.0f ) {
			return;
		}
		BattleSkillSequence.WaitSkillData waitdata = m_PresentData.m_Sequence.CreateBirthTimeObjInWaitList( BattleSkillSequence.EBirthType.eBulletConnect, m_PresentData.m_CreateID );
		Vector3 refpos = Vector3.zero;
		float refang = 0;
		BulletConectParam( hitwall, hitobj, out refpos, out refang );
		// The sequence may return no waiting object, in which case the contact is only measured.
		if ( waitdata != null ) {
			waitdata.m_Present.m_ConnectPrevBullet = this;
			waitdata.m_Present.m_ReflectPoint = refpos;
			waitdata.m_Present.m_ReflectAngle = refang;
			waitdata.m_Present.m_ReflectWall = hitwall;
		}
	}

	protected bool Stt000() {
		return true;
	}

	/// <summary>
	/// Points local up from the bullet toward the target offset plus the target's screen position,
	/// then adds either the externally supplied rotation or m_Rot. Mov001 and Mov003 use the result
	/// as the curve frame.
	/// </summary>
	protected bool Stt001() {
		Vector2 screenpos = m_PresentData.m_TargetOffsetPos;
		if ( m_PresentData.m_TargetObj != null ) {
			screenpos += GetScreenPos();
		}
		Vector3 dir = (screenpos - new Vector2( transform.localPosition.x, transform.localPosition.y ) ).normalized;
		m_PresentData.m_Quat = Quaternion.FromToRotation( Vector3.up, dir );
		if ( m_BulletData.m_IsOutRot ) {
			m_PresentData.m_Quat *= m_PresentData.m_OutQuat;
		} else {
			m_PresentData.m_Quat *= Quaternion.Euler( m_BulletData.m_Rot );
		}
		return true;
	}

	protected bool Stt002() {
		return true;
	}

	/// <summary>
	/// Bouncing bullets aim exactly like eFirstDir, and their move differs only in the wall checks.
	/// </summary>
	protected bool Stt003() {
		return Stt001();
	}

	protected bool Stt004() {
		return true;
	}

	/// <summary>
	/// Turns the transform so local up follows the XY vector from the target's world position to
	/// the bullet, and does this once.
	/// </summary>
	protected bool Stt005() {
		Vector3 screenpos = m_PresentData.m_TargetObj.transform.position;
		Vector3 dir = (Vector2)(transform.position - screenpos);
		Quaternion	quat = Quaternion.FromToRotation( Vector3.up, dir );
		transform.rotation = quat;
		return true;
	}

	/// <summary>
	/// Adds m_Rot to the current rotation once, using Transform.Rotate.
	/// </summary>
	protected bool Stt006() {
		transform.Rotate( m_BulletData.m_Rot );
		return true;
	}

	/// <summary>
	/// Replaces the rotation with m_Rot. Mov007 then adds curve values to this same base each
	/// frame.
	/// </summary>
	protected bool Stt007() {
		transform.eulerAngles = m_BulletData.m_Rot;
		return true;
	}

	/// <summary>
	/// Requires m_ConnectPrevBullet, set by BulletConnect. Links the previous segment forward and
	/// starts at the reflect point with the reflect angle.
	/// </summary>
	protected bool Stt008() {
		 m_PresentData.m_ConnectPrevBullet.m_PresentData.m_ConnectNextBullet = this;
		transform.localPosition = m_PresentData.m_ReflectPoint;
		transform.eulerAngles = new Vector3( 0, 0, m_PresentData.m_ReflectAngle );
		return true;
	}

	/// <summary>
	/// Aims only at m_TargetOffsetPos, ignoring the target object. It stores the aim with m_Rot in
	/// m_Quat for Mov009, and sets the visible rotation without m_Rot.
	/// </summary>
	protected bool Stt009() {
		Vector2 screenpos = m_PresentData.m_TargetOffsetPos;
		Vector3 dir = (screenpos - new Vector2( transform.localPosition.x, transform.localPosition.y ) ).normalized;
		m_PresentData.m_Quat = Quaternion.FromToRotation( Vector3.up, dir );
		m_PresentData.m_Quat *= Quaternion.Euler( m_BulletData.m_Rot );
		 Quaternion	quat = Quaternion.FromToRotation( Vector3.up, dir );
		 transform.rotation = quat;
		return true;
	}



	/// <summary>
	/// Starts at m_FirstPos, after which Mov010 walks toward the target offset.
	/// </summary>
	protected bool Stt010() {
		transform.localPosition = m_PresentData.m_FirstPos;
		return true;
	}

	protected bool Mov000() {
		return true;
	}

	/// <summary>
	/// Absolute placement: the curve offset at the total elapsed m_Time, rotated by the start aim,
	/// added to the base position.
	/// </summary>
	protected bool Mov001() {
		Vector3	fix = GetCurve( m_PresentData.m_Time );
		transform.localPosition = m_PresentData.m_BasePos + (m_PresentData.m_Quat * fix);
		return true;
	}

	/// <summary>
	/// Homing: re-aims at the target every frame and steps by m_Time. A destroyed or inactive
	/// target stops the bullet.
	/// </summary>
	protected bool Mov002() {
		if ( m_PresentData.m_TargetObj == null ) {
			Stop();
			return false;
		}
		if ( m_PresentData.m_TargetObj != null && m_PresentData.m_TargetObj.activeInHierarchy ) {
			Vector2 screenpos = GetScreenPos();
			Vector3 dir = (screenpos - new Vector2( transform.localPosition.x, transform.localPosition.y ) ).normalized;
			m_PresentData.m_Quat = Quaternion.FromToRotation( Vector3.up, dir );
			m_PresentData.m_Quat *= Quaternion.Euler( m_BulletData.m_Rot );
			// Moves along the aimed up vector by the distance gathered last frame. m_Time is then
			// reset, so it never builds up.
			transform.localPosition += m_PresentData.m_Quat * Vector3.up * m_PresentData.m_Time;
			m_PresentData.m_Time = 0;
		} else {
			Stop();
			return false;
		}
		return true;
	}

	/// <summary>
	/// Curve motion as in Mov001, plus a reflection whenever the new position leaves m_BoundRect
	/// while bounces remain.
	/// </summary>
	protected bool Mov003() {
		Vector3	fix = GetCurve( m_PresentData.m_Time );
		Vector3 oldpos = transform.localPosition;
		transform.localPosition = m_PresentData.m_BasePos + (m_PresentData.m_Quat * fix);
		Vector3 newpos = transform.localPosition;
		//判定チェック
		if ( m_PresentData.m_BoundCount > 0 ) {
			// The reflected heading is the base-to-new-position direction with the crossed axis
			// negated. The X check runs after the Y check and recomputes refdir.
			bool	boundflag = false;
			Vector2	refdir = Vector2.zero;
			if ( m_Battle.m_BulletManager.m_BoundRect.yMin > newpos.y) {
				refdir = (newpos - m_PresentData.m_BasePos).normalized;
				refdir.y = -refdir.y;
				boundflag = true;
			} else if ( m_Battle.m_BulletManager.m_BoundRect.yMax < newpos.y ) {
				refdir = (newpos - m_PresentData.m_BasePos).normalized;
				refdir.y = -refdir.y;
				boundflag = true;
			}
			if ( m_Battle.m_BulletManager.m_BoundRect.xMin > newpos.x ) {
				refdir = (newpos - m_PresentData.m_BasePos).normalized;
				refdir.x = -refdir.x;
				boundflag = true;
			} else if ( m_Battle.m_BulletManager.m_BoundRect.xMax < newpos.x ) {
				refdir = (newpos - m_PresentData.m_BasePos).normalized;
				refdir.x = -refdir.x;
				boundflag = true;
			}
			if ( boundflag ) {
				m_PresentData.m_Quat = Quaternion.FromToRotation( Vector3.up, refdir );		//反射角度
				fix = GetCurve( m_PresentData.m_Time );
				// Re-bases the curve so that, under the new rotation, the same curve value lands
				// at the previous in-bounds position. The bullet therefore turns there without
				// jumping.
				m_PresentData.m_BasePos = oldpos - (m_PresentData.m_Quat * fix);
				transform.localPosition = m_PresentData.m_BasePos + (m_PresentData.m_Quat * fix);
				// When the count reaches 0, bouncing stops and the bullet can leave the screen-out
				// rect, which destroys it.
				--m_PresentData.m_BoundCount;
			}
		}
		return true;
	}

	/// <summary>
	/// Homes like Mov002 while the target's Collider is enabled. That Collider must exist on the
	/// target.
	/// </summary>
	protected bool Mov004() {
		if ( m_PresentData.m_TargetObj == null ) {
			Stop();
			return false;
		}
		if ( m_PresentData.m_TargetObj.GetComponent<Collider>().enabled ) {
			Vector2 screenpos = GetScreenPos();
			Vector3 dir = (screenpos - new Vector2( transform.localPosition.x, transform.localPosition.y ) ).normalized;
			m_PresentData.m_Quat = Quaternion.FromToRotation( Vector3.up, dir );
			m_PresentData.m_Quat *= Quaternion.Euler( m_BulletData.m_Rot );
			transform.localPosition += m_PresentData.m_Quat * Vector3.up * m_PresentData.m_Time;
			m_PresentData.m_Time = 0;
		} else {
			// With the collider disabled, the bullet heads straight down, still offset by m_Rot.
			m_PresentData.m_Quat = Quaternion.FromToRotation( Vector3.up, Vector3.down );
			m_PresentData.m_Quat *= Quaternion.Euler( m_BulletData.m_Rot );
			transform.localPosition += m_PresentData.m_Quat * Vector3.up * m_PresentData.m_Time;
			m_PresentData.m_Time = 0;
		}
		return true;
	}

	protected bool Mov005() {	//動かない
		return true;
	}

	protected bool Mov006() {	//動かない
		return true;
	}

	/// <summary>
	/// Spins in place, reading the curve values as Euler angles added to m_Rot.
	/// </summary>
	protected bool Mov007() {
		Vector3 angle = GetCurve( m_PresentData.m_Time );
		transform.eulerAngles = m_BulletData.m_Rot + angle;
		return true;
	}

	/// <summary>
	/// Re-derives the pose from the previous segment each frame, so this segment follows it. Once
	/// that bullet is gone, the last pose is kept.
	/// </summary>
	protected bool Mov008() {	//反射した弾に連動させる
		Vector3	refpos = Vector3.zero;
		float	refang = 0;
		if ( m_PresentData.m_ConnectPrevBullet != null ) {
			BulletConectParam( m_PresentData.m_ReflectWall, m_PresentData.m_ConnectPrevBullet, out refpos, out refang );
			transform.localPosition = refpos;
			transform.eulerAngles = new Vector3( 0, 0, refang );
		}
		return true;
	}

	/// <summary>
	/// Straight-line travel along the aim fixed in Stt009, by the distance gathered last frame.
	/// </summary>
	protected bool Mov009() {
		transform.localPosition += m_PresentData.m_Quat * Vector3.up * m_PresentData.m_Time;
		m_PresentData.m_Time = 0;
		return true;
	}

	/// <summary>
	/// Walks toward the target offset in XY while keeping the current z, stepping by m_Time.
	/// </summary>
	protected bool Mov010() {
		Vector3 setpos = new Vector3( present.m_TargetOffsetPos.x, present.m_TargetOffsetPos.y, transform.localPosition.z );
		Vector3 dis = setpos - transform.localPosition;
		// Snaps when closer than 5 units. Example: at a distance of 100 with m_Time at 10, it
		// moves 10 units.
		if ( dis.magnitude < 5 ) {
			transform.localPosition = setpos;
		} else {
			transform.localPosition += dis.normalized * m_PresentData.m_Time;
		}
		m_PresentData.m_Time = 0;
		return true;
	}
}
