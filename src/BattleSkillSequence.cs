/*
 * Schedules and runs the effects and bullets of one skill in three timed stages: casting (eAria),
 * flight (eFire) and impact (eImpact). Play turns each configured BulletSeqData stage into an
 * ActionData with a start time on the battle clock. Update fires due actions, which spawn objects
 * at once or queue WaitSkillData entries for per-effect delays and loops; spawned objects become
 * RunSkillData entries that are later stopped and destroyed. CreateSkill resolves the spawn
 * position (SetBirthType), then the aim (SetAimType), then spawns, and on impact prunes
 * earlier-stage entries that share the same create ID. All timing goes through RefalenceTime, so
 * SetData must supply the BattleManager before Play is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds three lists that move through one pipeline: m_ActionList (stages waiting for their start
/// time), then m_WaitSkillList (single effects waiting for their own delay), then m_RunSkillList
/// (live objects waiting to expire).
/// </summary>
public class BattleSkillSequence : DWBehaviour {
	/// <summary>
	/// イベントの発生場所
	/// </summary>
	public enum EBirthType {
		// プログラム
		[DisplayName( "プログラム指定")]		eProgram = 0,		// 現在指定してある場所
		
		// 自分
		[DisplayName( "プレイヤー側(スキル発動者)")]		ePlayer = 3,		// プレイヤー側の前列位置
		[DisplayName( "エネミー側")]		eEnemy = 4,				// エネミー側の足元位置
		/// <summary>
		/// Uses the enemy bullet transform picked by status.m_BulletNo, or the debris transform
		/// when one is set.
		/// </summary>
		[DisplayName( "エネミー側攻撃発射口")]		eEnemyBullet = 5,		// エネミー側弾の発射口
		/// <summary>
		/// Copies position and rotation from a running casting entry that has the same create ID
		/// and bullet sequence index.
		/// </summary>
		[DisplayName( "魔法陣")]			eMagicCircle = 6,			// 魔法陣軌道
		/// <summary>
		/// Takes its position from a running flight bullet with the same create ID and stops that
		/// bullet.
		/// </summary>
		[DisplayName( "弾派生")]			eBullet = 7,				// 弾派生軌道
		/// <summary>
		/// Spawns 100 units beyond the top-right corner of m_ScreenOutRect.
		/// </summary>
		[DisplayName( "弾連結")]			eBulletConnect = 8,			// 弾連結
		[DisplayName( "中央敵")]			eBulletCenter = 9,			// 中央敵
		
		// UI
		[DisplayName( "プレイヤー体力バー")]	ePlayerHpBar = 11,	// プレイヤー体力バー
		/// <summary>
		/// Only for eEffect: CreateSkill creates nothing when the player manager's IsView is false.
		/// </summary>
		[DisplayName( "プレイヤーSDキャラ")]	ePlayerSDChara = 12,// プレイヤーんのSDキャラ
		[DisplayName( "エネミー体力バー")]	eEnemyHpBar = 13,		// エネミー体力バー

		[DisplayName( "時間")]		eTime = 21,						// 時間
		[DisplayName( "コイン")]		eCoin = 22,					// コイン

		[DisplayName( "中央")]							eCenter = 23,	// 中央

		[DisplayName( "中央BG")]							eCenterBG = 24,	// 中央BG
	  
		/// <summary>
		/// SetBirthType has no case for this value, so parent and position are left as they were
		/// and only the offset and layer -1 are applied.
		/// </summary>
		[DisplayName( "エナジー")]			eEnergy = 31,				// エナジー
		
	};
	
	/// <summary>
	/// エフェクト追従の場所
	/// </summary>
	public enum EFollowType {
		[DisplayName( "付いていかない")]		eFixed = 0,	// 発生位置に止まる
		/// <summary>
		/// With eFollow the object is parented to the spawn transform at local zero, so m_OffsetPos
		/// becomes an offset from that object.
		/// </summary>
		[DisplayName( "付いていく")]		eFollow = 1,	// 発生位置に付いていく
	};
	
	/// <summary>
	/// エフェクトの向きタイプ
	/// </summary>
	public enum EDirType {
		[DisplayName( "なし[ワールド0,0,0]")]		eNone = 0,	// 進行方向無し
		[DisplayName( "進行方向")]		eDirection = 1,	// 進行方向向く
	};
	
	/// <summary>
	/// エフェクトタイプ
	/// </summary>
	public enum EEffectType {
		[DisplayName( "なし")]				eNone = 0,		// なし
		[DisplayName( "エフェクト")]			eEffect = 1,	// エフェクト
		[DisplayName( "弾")]					eBullet = 2,	// 弾
		
		/// <summary>
		/// Besides creating an effect like eEffect, this type sets present.m_HitEffectEnable.
		/// </summary>
		[DisplayName( "ヒットエフェクト")]	eHit = 3,	// ヒットエフェクト
	};
	
	/// <summary>
	///  タイミングタイプ
	/// </summary>
	public enum ETimingType {
		[DisplayName( "詠唱")]			eAria = 0,    // 詠唱
		[DisplayName( "弾道")]			eFire,    // 弾道
		[DisplayName( "着弾")]			eImpact,  // 着弾
	};
	
	/// <summary>
	/// エフェクト１データ
	/// </summary>
	[System.Serializable]
	public class EffectData {
		/// <summary>
		/// Zero or less creates the effect as soon as its stage fires; a positive value queues it
		/// in m_WaitSkillList.
		/// </summary>
		[DisplayName( "エフェクト別ディレイ")]	public float m_DelayTime;	// エフェクト毎のディレイ
		[DisplayName( "発生場所")]		public EBirthType m_BirthType=EBirthType.ePlayer;	// 発生場所
		[DisplayName( "発生オブジェクト")]	public GameObject m_Asset;					// 発生オブジェクト
		[DisplayName( "OFFSET位置")]		public Vector3 m_OffsetPos = Vector3.zero;	// OFFSET位置
		[DisplayName( "上記に付いていく")]			public EFollowType m_FollowType;		// 付填方向に付いていくか、それとも発生位置に止まるか
		[DisplayName( "向きタイプ")]		public EDirType m_DirType;			// 向きタイプ
		/// <summary>
		/// When greater than 0, Update stops the object once the clock reaches spawn time plus this
		/// value and destroys it when its animation ends; at 0 this path is skipped.
		/// </summary>
		[DisplayName( "消滅時間[指定する場合]")]			public float m_DeleteDelayTime;				// 消滅ディレイ時間
		
		/// <summary>
		/// Makes the lifetime follow the longest remaining trait time in the status data instead of
		/// a fixed delay; see the trait loop in Update.
		/// </summary>
		[DisplayName( "消滅時間=効果時間")]		public bool m_IsDeleteIsEffectTime;				// 消滅時間を適応効果時間

		/// <summary>
		/// Number of extra copies after the first; copy j is queued at m_DelayTime + j *
		/// m_LoopInterval.
		/// </summary>
		[DisplayName( "ループ回数")]			public int m_LoopCount;			// ループ回数
		[DisplayName( "ループ間隔")]			public float m_LoopInterval;			// ループ間隔
		
		[DisplayName( "エフェクトタイプ")]			public EEffectType m_EffectType;				// どのタイプのエフェクトか
		
		/// <summary>
		/// Entries with this flag are the ones pruned in ClearEffect when the bullet that hit is
		/// itself a bomb.
		/// </summary>
		[DisplayName( "爆風")]			public bool m_IsBomb;			// 爆風か
		/// <summary>
		/// Exempts the entry from the casting and flight pruning that ClearEffect performs at
		/// impact.
		/// </summary>
		[DisplayName( "当たっても消えない")]		public bool m_IsNotDisapear;	// 当たっても消滅しないか
		
		/// <summary>
		/// Applied only for eEnemyBullet, and only when the spawn transform's world x is greater
		/// than 0.
		/// </summary>
		[DisplayName( "Xカーブの反転")]		public  bool m_IsReverseXCurve;		// Xカーブを反転するか
		
		[DisplayName( "弾の場合の軌跡")]		public BattleBullet.BulletData m_BulletData;	// 弾データ
		
		[DisplayName( "再生するサウンド名")]				
		[DrawSENames]
		public string m_SEName = null;  // エフェクト発生時に鳴らすサウンド

		[DisplayName( "再生時間ディレイ")]
		public float m_SEDelayTime = 0.0f;  // エフェクト発生時ディレイフレーム
	}
	
	/// <summary>
	/// エフェクト１シーケンスデータ
	/// </summary>
	[System.Serializable]
	public class EffectSeqData {
		[DisplayName( "ディレイ")]	public float m_DelayTime;	// タイミグ毎のディレイ
		[DisplayName( "データ")]	public EffectData[] m_EffectDatas;				// エフェクトデータ
		/// <summary>
		/// Not edited by hand: each ActionData constructor writes the stage's timing here, and
		/// ClearEffect and SetBirthType later read it back from run and wait entries.
		/// </summary>
		[HideInInspector] public ETimingType	m_TimingType;
	}
	
	/// <summary>
	/// 弾エフェクトシーケンスデータ
	/// </summary>
	[System.Serializable]
	public class BulletSeqData {
		/// <summary>
		/// Play reads only the one of these three that matches the requested timing; a stage with a
		/// null or empty m_EffectDatas adds nothing.
		/// </summary>
		[DisplayName( "詠唱発生")]			public EffectSeqData m_AriaSeqData;		// 詠唱発生データ
		[DisplayName( "弾道発生")]			public EffectSeqData m_FireSeqData;		// 弾道発生データ
		[DisplayName( "着弾発生")]			public EffectSeqData m_ImpactSeqData;	// 着弾発生データ
	}
	
	//-----------------------
	// アクション登録データ
	//-----------------------
	[System.Serializable]
	public class ActionData {
		/// <summary>
		/// One stage that has been scheduled but not yet fired; Update expands it into per-effect
		/// spawns once the clock reaches m_StartTime.
		/// </summary>
		public EffectSeqData m_Data = null;  // 実データ
		public float m_StartTime;            // エフェクトを発生させる時間
		public BattleBullet.StatusData m_StatusData;
		/// <summary>
		/// Called once per effect when the stage fires, with that effect's latest PresentData.
		/// </summary>
		public System.Action<BattleBullet.StatusData, BattleBullet.PresentData> m_EffectTimingFunc;
		/// <summary>
		/// Called with the entry after a queued WaitSkillData has been spawned.
		/// </summary>
		public System.Action<WaitSkillData> m_EffectWaitTimingFunc;
		/// <summary>
		/// Groups every stage of one skill use, so impact pruning and position lookups stay within
		/// one use.
		/// </summary>
		public int m_CreateID;
		/// <summary>
		/// Index among the non-null m_Data entries; used to match a magic circle to its own casting
		/// entry.
		/// </summary>
		public int m_BulletSequenceID;
		public BattleBullet m_HitBullet;
		public BattleDebris m_debris;

		public ActionData(int createid, int bulletSequenceID, EffectSeqData _seq, ETimingType timingType, float _tm, BattleBullet.StatusData _status, System.Action<BattleBullet.StatusData, BattleBullet.PresentData> _func, BattleBullet hitbullet=null,System.Action<WaitSkillData> _waitFunc=null,BattleDebris debris=null)
		{
			m_Data = _seq;
			// Writes the timing onto the shared EffectSeqData object rather than a copy, so every
			// holder of that object sees this tag.
			m_Data.m_TimingType = timingType;
			// Absolute start time: caller time plus the stage delay, e.g. RefalenceTime 10 +
			// delayTime 0.5 passed as _tm, plus stage delay 0.2, gives 10.7.
			m_StartTime = _tm + _seq.m_DelayTime;
			m_EffectTimingFunc = _func;
			m_StatusData = _status;
			m_EffectWaitTimingFunc = _waitFunc;
			m_HitBullet = hitbullet;
			m_BulletSequenceID = bulletSequenceID;
			m_CreateID = createid;
			m_debris = debris;
		}
	};
	
	//-----------------------
	// 弾道のあとのデータ
	//-----------------------
	public class WaitSkillData {
		/// <summary>
		/// One effect waiting for its own delay after its stage fired; it is due at the stage's
		/// m_StartTime plus m_delayTime.
		/// </summary>
		public BattleBullet.PresentData m_Present = null;		// 生成データ、弾生成の場合は
		public EffectData m_EffectData = null;					// エフェクトデータ
		public ActionData m_ActData = null;
		public int m_CreateID;										// 生成ステータスのID
		public float m_delayTime;
		public int m_bulletSeqID;
		public WaitSkillData( BattleBullet.PresentData present, EffectData effect,ActionData action, float delayTime=0.0f)
		{
			m_Present = present;
			m_EffectData = effect;
			m_ActData = action;
			// Only a positive delayTime overrides the effect delay, so passing 0 or less falls
			// back to m_DelayTime; loop copies pass m_DelayTime + j * m_LoopInterval.
			if(delayTime >0.0f){
				m_delayTime = delayTime;
			}else{
				m_delayTime = effect.m_DelayTime;
			}
			m_CreateID = action.m_CreateID;
			m_bulletSeqID = action.m_BulletSequenceID;
			// Stamps the create ID, bomb flag and loop count onto the present, where the spawned
			// object can read them.
			m_Present.m_CreateID = m_CreateID;
			m_Present.m_IsBomb = m_EffectData.m_IsBomb;
			m_Present.m_LoopCount = effect.m_LoopCount;

		}
	}
	
	//-----------------------
	// 現在実行中ののスキルデータ
	//-----------------------
	public class RunSkillData {
		/// <summary>
		/// One spawned object under watch. Exactly one of m_ParticleEffect or m_Bullet is set by
		/// the constructors, and Destroy clears both.
		/// </summary>
		public VelveRix.ParticleEffectManager.EffectData m_ParticleEffect = null;
		public BattleBullet m_Bullet = null;
		public BattleBullet.StatusData m_StatusData = null;
		public BattleBullet.PresentData m_Present = null;
		public EffectData m_EffectData = null;
		public EffectSeqData m_SeqData = null;
		public bool m_StopEnable;
		/// <summary>
		/// Absolute time, i.e. RefalenceTime at spawn plus m_DeleteDelayTime, after which Update
		/// stops the object.
		/// </summary>
		public float m_DeleteTime;
		public int m_CreateID;
		public int m_BulletSequenceID;
		public RunSkillData(int createID, int bulletSeqID,BattleBullet bullet, BattleBullet.StatusData status, BattleBullet.PresentData present, EffectData effect, float deleteTime, EffectSeqData seqdata)
		{
			m_ParticleEffect = null;
			m_Bullet = bullet;
			m_StatusData = status;
			m_Present = present;
			m_EffectData = effect;
			m_DeleteTime = deleteTime;
			m_SeqData = seqdata;
			m_CreateID = createID;
			m_BulletSequenceID  = bulletSeqID;
			m_Present.m_CreateID = m_CreateID;
			m_Present.m_IsBomb = m_EffectData.m_IsBomb;
			m_Present.m_LoopCount = effect.m_LoopCount;
		}
		public RunSkillData(int createID, int bulletSeqID,VelveRix.ParticleEffectManager.EffectData particle, BattleBullet.StatusData status, BattleBullet.PresentData present, EffectData effect, float deleteTime, EffectSeqData seqdata)
		{
			m_ParticleEffect = particle;
			m_Bullet = null;
			m_StatusData = status;
			m_Present = present;
			m_EffectData = effect;
			m_DeleteTime = deleteTime;
			m_SeqData = seqdata;
			m_CreateID = createID;
			m_BulletSequenceID = bulletSeqID;
			m_Present.m_CreateID = m_CreateID;
			m_Present.m_IsBomb = m_EffectData.m_IsBomb;
			m_Present.m_LoopCount = effect.m_LoopCount;
		}

		/// <summary>
		/// False once Destroy has run or a particle has finished; Update then drops the entry
		/// without destroying anything else.
		/// </summary>
		public bool IsObject()
		{
			if(m_ParticleEffect == null && m_Bullet == null)return false;
			if(m_ParticleEffect != null && m_ParticleEffect.isAlive == false)return false;
			return true;
		}
		/// <summary>
		/// Issues Stop to the particle and bullet only when m_StopEnable is false, then stores
		/// whether this call stopped something; a bullet's Stop result overrides the particle's
		/// true.
		/// </summary>
		public void StopAnimation()
		{
			bool shotStop = false;
			if(!m_StopEnable){
				// ストップ
				if(m_ParticleEffect != null){
					m_ParticleEffect.Stop();
					shotStop = true;
				}
				if(m_Bullet != null){
					shotStop = m_Bullet.Stop();
				}
			}
			m_StopEnable = shotStop;
		}
		/// <summary>
		/// True while either object still animates; Update and ClearEffect destroy the entry only
		/// after this turns false, so stopped effects can fade out first.
		/// </summary>
		public bool IsAnimation()
		{
			if(m_ParticleEffect != null){
				if(m_ParticleEffect.isAlive)return true;
			}
			if(m_Bullet != null){
				if(m_Bullet.IsAnimation())
					return true;
			}
			return false;
		}

		// すぐにデストロイ
		public void Destroy()
		{
			if(m_Bullet != null){
				GameObject.Destroy(m_Bullet.gameObject);
			}
			if(m_ParticleEffect != null){
				m_ParticleEffect.StopImmediate();   // すぐ消滅
			}
			// Nulling both references makes IsObject return false, so Update removes the entry on
			// its next pass.
			m_Bullet = null;
			m_ParticleEffect = null;
		}
	}
	
	// どんなスキルを発動するのか
	[DisplayName( "プレイヤーor敵orその他")]
	public BattleType.EUnitType	m_UnitType = BattleType.EUnitType.ePlayer;	// プレイヤーor敵
	[DisplayName( "Bulletシーケンス")]
	[SerializeField] private BulletSeqData[] m_Data;	// BULLETデータ[３種有り、詠唱、弾道、着弾]

	// バトル周り
	private BattleManager m_Battle;
	private List<ActionData> m_ActionList = new List<ActionData>();			// アクション登録リスト
	private List<WaitSkillData> m_WaitSkillList = new List<WaitSkillData>();	// 待機中スキルリスト
	private List<RunSkillData> m_RunSkillList = new List<RunSkillData>();	// ランニングスキルリスト

	// 各データ
	private int m_SkillId = 0;		// スキルId
	/// <summary>
	/// Create-ID counter: Play uses it for new uses (id -1) and advances it when a flight stage
	/// with an explicit id is scheduled.
	/// </summary>
	private int m_SkillCreateID;	// スキルId
	private int m_TraitId = 0;		// 特性Id
	/// <summary>
	/// Set by Play when something was scheduled, and recomputed by each Update from whether any of
	/// the three lists is non-empty.
	/// </summary>
	private bool m_IsPlaying = false;

	public int skillId
	{
		get{ return m_SkillId; }
	}

	public int traitId
	{
		get{ return m_TraitId; }
	}

	public bool isPlaying
	{
		get{ return m_IsPlaying; }
	}

//------------------

	/*
	 * 初期化
	*/
	public void Awake()
	{
	}

	/// <summary>
	/// Must be called before Play, since every timing call reads m_Battle's clocks.
	/// </summary>
	public void SetData( BattleManager battle, int skill_id, int trait_id )
	{
		m_Battle = battle;
		m_SkillId = skill_id;
		m_TraitId = trait_id;
	}
	
	/*
	 * エフェクト再生
	*/
	public int Play(int id,ETimingType ttype, BattleBullet.StatusData status, float delayTime ,System.Action<BattleBullet.StatusData, BattleBullet.PresentData> func = null,BattleBullet hitbullet=null,BattleDebris debris=null)
	{
		// Example: with the counter at 4, Play(-1, eAria) schedules under ID 4 and returns 4;
		// Play(4, eFire) schedules under 4, advances the counter to 5 and returns 5.
		int createID = 0;
		if(id == -1){
			// 新規ID
			createID = m_SkillCreateID;
		}else{
			createID = id;
		}

		int bulletSequenceID = 0;
		// The callback is handed only to the first non-null m_Data entry; f is cleared after it,
		// so later sequences never call it.
		System.Action<BattleBullet.StatusData, BattleBullet.PresentData> f = func;
		foreach (var d in m_Data) {

			if (d == null) {
				continue;
			}

			switch (ttype) {
			case ETimingType.eAria:
				if (d.m_AriaSeqData.m_EffectDatas != null && d.m_AriaSeqData.m_EffectDatas.Length > 0) {
					m_ActionList.Add (new ActionData (createID,bulletSequenceID,d.m_AriaSeqData, ETimingType.eAria, RefalenceTime ()+delayTime, status, f,null,null, debris));
				}
				break;
			case ETimingType.eFire:
				if (d.m_FireSeqData.m_EffectDatas != null && d.m_FireSeqData.m_EffectDatas.Length > 0) {
					m_ActionList.Add (new ActionData (createID,bulletSequenceID,d.m_FireSeqData, ETimingType.eFire, RefalenceTime ()+delayTime, status, f,null,null, debris));
				}
				break;
			case ETimingType.eImpact:
				if (d.m_ImpactSeqData.m_EffectDatas != null && d.m_ImpactSeqData.m_EffectDatas.Length > 0) {
					// Only the impact stage keeps the hit bullet, which ClearEffect later checks
					// for the bomb flag.
					m_ActionList.Add (new ActionData (createID,bulletSequenceID,d.m_ImpactSeqData, ETimingType.eImpact, RefalenceTime ()+delayTime, status, f,hitbullet,null, debris));
				}
				break;
			}
			f = null; // 最初の一つを入れたら、あとは入れない!
			bulletSequenceID ++;
		}

		// もしプレイ中であれば、
		if(m_ActionList.Count > 0){
			m_IsPlaying = true;
		}
		// The counter advances only when the flight stage is scheduled with an explicit ID, so
		// casting and flight of one use share an ID and the next use gets a new one.
		if(id != -1 && ttype == ETimingType.eFire){
			// 射出時に一連のシーケンスと認識
			m_SkillCreateID ++;
		}
		return m_SkillCreateID;
	}
	
	// 登録してあるエフェクトをクリアする
	public void ClearAll()
	{
		// Drops all bookkeeping without calling Destroy on running entries, so objects already
		// spawned are not touched here.
		m_ActionList.Clear();
		m_WaitSkillList.Clear();
		m_RunSkillList.Clear();
	}
	
	// 基準のタイミング
	private float RefalenceTime()
	{
		// Enemy-side sequences use the enemy clock; scheduling and expiry read the same clock, so
		// the two sides' delays never mix.
		float time = m_Battle.battleTime;
		if(m_UnitType == BattleType.EUnitType.eEnemy){
			time = m_Battle.battleEnemyTime;
		}
		return time;
	}

	/*
	 * 更新
	*/
	void Update()
	{
		// アクションリスト更新
		for (int i = m_ActionList.Count - 1; i >= 0; i--) {
			// Walks the list backwards so RemoveAt(i) does not skip the next entry.
			ActionData action = m_ActionList[i];
			if (RefalenceTime () >= action.m_StartTime) {
				// 発生
				BattleBullet.PresentData present = null;

				int presentIndex = 0;
				foreach (var effect in action.m_Data.m_EffectDatas) {
					// A new PresentData for each effect so every spawned object has its own
					// position, target and flags; m_PresentNo is the effect's index within the
					// stage.
					present = new BattleBullet.PresentData();
					present.m_PresentNo = presentIndex;
					present.m_BoundCount = effect.m_BulletData.m_BoundNum;
					present.m_Sequence = this;
					present.m_Debris = action.m_debris;

					if (effect.m_DelayTime <= 0) {
						// 作る!
						CreateSkill (action.m_CreateID,action.m_BulletSequenceID,present, effect, action.m_StatusData, action.m_Data,action.m_HitBullet);
					} else {
						//------------------------------
						// ディレイの入った時は、待機へ
						//------------------------------
						m_WaitSkillList.Add (new WaitSkillData (present, effect,action));
					}
					// ループがあれば追加しておく
					for (int j = effect.m_LoopCount; j >= 1; j--) {
						present = new BattleBullet.PresentData();
						present.m_PresentNo = presentIndex;
						present.m_BoundCount = effect.m_BulletData.m_BoundNum;
						present.m_Sequence = this;
						present.m_Debris = action.m_debris;
						m_WaitSkillList.Add (new WaitSkillData (present, effect,action, effect.m_DelayTime + (j * effect.m_LoopInterval)));
					}

					// プレゼントタイミングが合った場合の遅延動作がある場合の処理
					if(action.m_EffectTimingFunc != null){
						// Gets the most recently built present: the j = 1 loop copy when LoopCount
						// is above 0, otherwise the effect's main present.
						action.m_EffectTimingFunc(action.m_StatusData,present);
					}

					presentIndex ++;
				}

				// 武器を削除
				m_ActionList.RemoveAt (i);
				
			}
		}

		// 待機アニメを起動
		for (int i = m_WaitSkillList.Count - 1; i >= 0; i--) {
			WaitSkillData waitSkill = m_WaitSkillList [i];
			// Due when the clock passes the owning stage start plus this entry's own delay.
			if (RefalenceTime () >= (waitSkill.m_ActData.m_StartTime + waitSkill.m_delayTime)) {
				// 作る
				CreateSkill (waitSkill.m_CreateID,waitSkill.m_bulletSeqID,waitSkill.m_Present, waitSkill.m_EffectData, waitSkill.m_ActData.m_StatusData, waitSkill.m_ActData.m_Data, waitSkill.m_ActData.m_HitBullet);
				if(waitSkill.m_ActData.m_EffectWaitTimingFunc != null){
					// The entry itself is passed and later removed by reference, because clearing
					// during creation can shift the list.
					waitSkill.m_ActData.m_EffectWaitTimingFunc( waitSkill );
				}
				
				// 武器を削除
				m_WaitSkillList.Remove (waitSkill);
				// The callback or CreateSkill's impact pruning can remove other wait entries;
				// clamping keeps i within the shorter list before the loop decrements it.
				if(i > m_WaitSkillList.Count){
					i = m_WaitSkillList.Count;
				}
			}
		}
		
		// 消滅確認
		for(int i = m_RunSkillList.Count - 1; i >= 0; i --) {
			RunSkillData runSkillData = m_RunSkillList[i];

			// 弾が死亡していた場合、消滅リストに上げる
			if(!runSkillData.IsObject()){
				m_RunSkillList.RemoveAt(i);
				continue;
			}
			
			if(runSkillData.m_EffectData.m_IsDeleteIsEffectTime){
				// 例外的に、存在時間が効果時間と同じ場合の処理。スキルを取得する必要がある。
				float restTime = 0.0f;
				var traitList = runSkillData.m_StatusData.m_TraitList;
				if(traitList != null){
					foreach(var trait in traitList){
						// まだ残ってるカウント
						int rest = trait.traitData.num -1 - trait.count;
						if(rest <= 0){
							rest = 1;
						}
						float t = ((trait.traitData.time / 10000.0f) * rest) + trait.timeStart;
						if(restTime < t){
							restTime = t;
						}
					}
					// Until the latest trait end time passes, the entry is kept; with a null trait
					// list this branch does nothing.
					if(RefalenceTime() > restTime){
						if(RefalenceTime() >= runSkillData.m_DeleteTime){
							runSkillData.StopAnimation();
						}
						// アニメが存在しない場合、RUES
						if(!runSkillData.IsAnimation()){
							runSkillData.Destroy();
							m_RunSkillList.RemoveAt(i);
							continue;
						}
					}
				}
			}
			
			// 発生を停止させないコマンドの場合
			if(runSkillData.m_EffectData.m_DeleteDelayTime > 0.0f)
			{
				if(RefalenceTime() >= runSkillData.m_DeleteTime){
					runSkillData.StopAnimation();
				}
				// アニメが存在しない場合、RUES
				if(!runSkillData.IsAnimation()){
					runSkillData.Destroy();
					m_RunSkillList.RemoveAt(i);
				}
			}
		}
		// Any pending or live entry keeps isPlaying true; it turns false only when all three lists
		// are empty.
		if(m_ActionList.Count > 0 || m_WaitSkillList.Count > 0 || m_RunSkillList.Count > 0){
			m_IsPlaying = true;
		}else{
			m_IsPlaying = false; // エフェクトの消滅
		}
	}
	
	/*
	 * エフェクトを強制全消滅
	*/
	public void EffectAllDestroy()
	{
		// Destroys objects but leaves the entries in m_RunSkillList; the next Update removes them
		// because IsObject is then false.
		for(int i = m_RunSkillList.Count - 1; i >= 0; i --) {
			RunSkillData runSkillData = m_RunSkillList[i];
			// 弾が死亡していた場合、消滅リストに上げる
			if(runSkillData.IsObject()){
				runSkillData.Destroy();
			}
		}
	}
	
	/*
	 * スキル作成
	 * @param type タイプ
	 *
	*/
	private void CreateSkill(int createID,int bulletSequenceID,BattleBullet.PresentData present ,EffectData effectData, BattleBullet.StatusData status, EffectSeqData seqdata, BattleBullet hitbullet=null)
	{
		// Position must be resolved first, because SetAimType derives targets from
		// present.m_FirstPos and the eGrid aim also changes the parent.
		SetBirthType(createID,bulletSequenceID,present ,effectData, status);
		switch(effectData.m_DirType){
		case EDirType.eNone:
			break;
		case EDirType.eDirection:
			break;
		}
		SetAimType(present ,effectData, status);

		// エフェクト作成
		int layerNo = 0;
		switch(effectData.m_EffectType){
		case EEffectType.eEffect:
		{
			// Leaving the switch here skips only the effect; the sound and ClearEffect below still
			// run.
			if(effectData.m_BirthType == EBirthType.ePlayerSDChara){
				if(!m_Battle.m_PlayerManager.IsView()){
					// SDが表示していなければ作成しない
					break;
				}
			}

			// The layer argument is always 0 here, while present.m_LayerNo carries the value
			// chosen in SetBirthType, which is -1 when no case set one.
			var eff = m_Battle.m_EffectManager.CreateEffect(effectData.m_Asset,present.m_ParentObj.transform,present.m_FirstPos, Quaternion.identity,layerNo,present.m_LayerNo);
			m_RunSkillList.Add( new RunSkillData(createID,bulletSequenceID,eff, status, present, effectData, RefalenceTime() + effectData.m_DeleteDelayTime, seqdata) );
		}
			break;
		case EEffectType.eBullet:
		{
			BattleBullet bullet = m_Battle.m_BulletManager.CreateBullet(effectData.m_BulletData,effectData.m_Asset,status, present, effectData);
			// Only the first bullet of a status is recorded on it.
			if(status.m_Bullet == null){
				status.SetBullet(bullet);
			}
			m_RunSkillList.Add( new RunSkillData(createID,bulletSequenceID,bullet, status, present, effectData, RefalenceTime() + effectData.m_DeleteDelayTime, seqdata) );

		}
			break;
		case EEffectType.eHit:
		{
			var eff = m_Battle.m_EffectManager.CreateEffect(effectData.m_Asset,present.m_ParentObj.transform, present.m_FirstPos, Quaternion.identity,layerNo,present.m_LayerNo);
			m_RunSkillList.Add( new RunSkillData(createID,bulletSequenceID,eff, status, present, effectData, RefalenceTime() + effectData.m_DeleteDelayTime, seqdata) );
			present.m_HitEffectEnable = true;
		}
			break;
		}

		if(effectData.m_SEName != null)
		{
			// WaitForSeconds counts scaled game seconds, not the battle clock used by
			// RefalenceTime.
			StartCoroutine(PlayBulletSE(effectData.m_SEDelayTime,effectData.m_SEName));	// 弾発生時のSE
		}
		// ０は後で
		ClearEffect(createID,present ,effectData, status,seqdata, hitbullet);
	}
	
	private IEnumerator PlayBulletSE(float delay,string sename)
	{
		yield return new WaitForSeconds(delay);
		VelveRix.SEPlayer.Play(sename, 1.0f, 1.0f);	// サウンド再生
	}
	
	/*
	 * 現在実行中で対象エフェクト部品を削除
	*/
	private void ClearEffect(int createID,BattleBullet.PresentData present,EffectData effectData, BattleBullet.StatusData status,EffectSeqData seqdata, BattleBullet hitbullet=null)
	{
		// 自分のタイミングを調べて、着弾の場合、残っているものを削除
		switch(seqdata.m_TimingType){
		case ETimingType.eAria:
			break;
		case ETimingType.eFire:
			break;
		case ETimingType.eImpact:
		{
			// Matches are collected first and removed afterwards, because changing a List during
			// foreach throws InvalidOperationException.
			List<WaitSkillData> wlist = new List<WaitSkillData>();
			List<RunSkillData> rlist = new List<RunSkillData>();
			// 実行中の詠唱を消滅
			foreach(var rund in m_RunSkillList){
				if(rund.m_CreateID == createID){
					if(rund.m_SeqData.m_TimingType == ETimingType.eAria){
						if(!rund.m_EffectData.m_IsNotDisapear){
							rlist.Add(rund);
						}
					}
				}
			}
			foreach(var waitr in m_WaitSkillList){
				if(waitr.m_CreateID == createID){
					if(waitr.m_ActData.m_Data.m_TimingType == ETimingType.eFire){
						if(!waitr.m_EffectData.m_IsNotDisapear){
							wlist.Add(waitr);
						}
					}
				}
			}

			// ヒットした弾が爆発だった場合
			if (hitbullet != null) {
				// On a bomb hit both removal lists are rebuilt to hold only bomb-flagged entries
				// of this create ID, so the casting and flight matches above are not removed.
				if(hitbullet.present.m_IsBomb == true){
					wlist = new List<WaitSkillData>();
				
					foreach(var waitr in m_WaitSkillList){
						if(waitr.m_CreateID == createID){
							if(waitr.m_EffectData.m_IsBomb){
								wlist.Add(waitr);
							}
						}
					}
					foreach(var waitr in wlist){
						m_WaitSkillList.Remove(waitr);
					}
					
					
					rlist = new List<RunSkillData>();
					foreach(var rund in m_RunSkillList){
						if(rund.m_CreateID == createID){
							if(rund.m_EffectData.m_IsBomb){
								rlist.Add(rund);
							}
						}
					}
				}
			}



			foreach(var waitr in wlist){
				m_WaitSkillList.Remove(waitr);
			}
			foreach(var runr in rlist){
				// Running entries that still animate after Stop stay listed; Update destroys them
				// once their animation ends.
				runr.StopAnimation();
				if(!runr.IsAnimation()){
					runr.Destroy();
					m_RunSkillList.Remove(runr);
				}
			}
		}
			break;
		}
	}

	/*
	 * 生成位置
	*/
	void SetBirthType(int createID, int bulletSequenceID,BattleBullet.PresentData present ,EffectData effectData, BattleBullet.StatusData status)
	{
		// Stays -1 for eProgram and any value without a case.
		int layerNo = -1;
		BattleDebris debris = present.m_Debris;
		switch(effectData.m_BirthType){
			case EBirthType.eProgram:
				// スキルを生成するときに、プログラム側から強制指定した位置
				present.m_ParentObj = status.m_PgParentObj;
				present.m_FirstPos = status.m_PgFirstPos;

				break;
			case EBirthType.ePlayer:
				// プレイヤーの少し前
				present.m_ParentObj = m_Battle.m_BulletManager.playerParent;
				// 横位置はステータスNO指定
				present.m_FirstPos = new Vector3(-258 + status.m_No * 104, -500 , 0.0f);

				layerNo = LayerMask.NameToLayer("Front");
				
				break;
			case EBirthType.eEnemy:
			{

				// The debris transform, when set, replaces the enemy transform for both the
				// followed and the fixed case.
				Transform t = m_Battle.m_EnemyManager.GetEnemyTransform(0);
				if(debris != null){
					// 敵の場合、発射口があったら、発射口に飛ばす
					t = debris.transform;
				}
				if(effectData.m_FollowType == EFollowType.eFollow){
					// 特定の位置に付いていく場合
					if(t != null){
						present.m_ParentObj = t.gameObject;
						present.m_FirstPos = Vector3.zero;
					}
				}else{
					present.m_ParentObj = m_Battle.m_BulletManager.enemyParent;
					if(t != null){
						if(debris != null){
							// デブリス設置場所が決まってる場合、ローカルポジションと認識
							present.m_FirstPos = m_Battle.m_Territory.battleGrid.GetGridPosToScreen(debris.GetMuzzlePos());
						}else{
							// こっちはワールド基準！なので！ローカル変換マスト
							present.m_FirstPos = t.localPosition;
						}
					}

				}




				layerNo = LayerMask.NameToLayer("Effect");	// BattleEnemyのレイヤーは「ElementEnemy」

			}
				break;
			case EBirthType.eEnemyBullet:
				// エネミーの弾がある場合



				Transform td = m_Battle.m_EnemyManager.GetEnemyBulletTransform(0, status.m_BulletNo);


				// debrisが設定されている場合は、debrisに依存する
				if(debris != null){
					td = debris.transform;
				}


				if(effectData.m_IsReverseXCurve){
					// カーブフラグを反転
					if(td != null && td.position.x > 0.0f){
						present.m_ReverseFlag = true;
					}
				}
				if(effectData.m_FollowType == EFollowType.eFollow){
					// 特定の位置に付いていく場合
					if(td != null){
						present.m_ParentObj = td.gameObject;
						present.m_FirstPos = Vector3.zero;
					}

					
				}else{
					present.m_ParentObj = m_Battle.m_BulletManager.enemyParent;


					if(debris == null){
						present.m_FirstPos = m_Battle.m_EnemyManager.GetEnemyBulletLocalPosition(0, status.m_BulletNo);
					}else{
						present.m_FirstPos = m_Battle.m_Territory.battleGrid.GetGridPosToScreen(debris.GetMuzzlePos());
					}


				}
				layerNo = LayerMask.NameToLayer("Effect");	// BattleEnemyのレイヤーは「ElementEnemy」
				
				break;
			case EBirthType.eMagicCircle:
				// 魔方陣
				foreach(var run in m_RunSkillList){
					// If several casting entries match, the last one in the list wins; if none
					// matches, parent and position are left as they were.
					if(run.m_CreateID == createID){
						// ややこしいが、eMagicCircleがあった場合、同じシーケンスの詠唱が必ず存在すると認識して実装
						// シーケンス登録番号と一致
						if(run.m_BulletSequenceID == bulletSequenceID){
							// 詠唱と自分の位置を一致
							if(run.m_SeqData.m_TimingType == ETimingType.eAria){
								present.m_ParentObj = m_Battle.m_BulletManager.enemyParent;
								present.m_FirstPos = run.m_Present.m_FirstPos;

								layerNo = LayerMask.NameToLayer("Effect");	// BattleEnemyのレイヤーは「ElementEnemy」

								// 回転情報をセット
								if(run.m_Bullet != null){
									// Rotation is copied only from a bullet casting entry, not
									// from a particle one.
									present.m_OutQuat = run.m_Bullet.transform.rotation;
								}
								if(effectData.m_FollowType == EFollowType.eFollow){
									// 特定の位置に付いていく場合
									Transform t = run.m_Bullet != null ? run.m_Bullet.transform : null;
									if(t != null){
										present.m_ParentObj = t.gameObject;
										present.m_FirstPos = Vector3.zero;
									}
								}
							}
						}
					}
				}
							
				break;
			case EBirthType.eBullet:
				// 弾派生
				foreach(var run in m_RunSkillList){
					if(run.m_CreateID == createID){
						if(run.m_Bullet != null){
							if(run.m_SeqData.m_TimingType == ETimingType.eFire){
								present.m_ParentObj = m_Battle.m_BulletManager.enemyParent;
								present.m_FirstPos = run.m_Bullet.transform.localPosition;
								layerNo = LayerMask.NameToLayer("Effect");	// BattleEnemyのレイヤーは「ElementEnemy」

								// Every matching flight bullet is stopped, while the last match
								// supplies the position.
								run.m_Bullet.Stop();

								
							}
						}
					}
				}
							
				break;
			case EBirthType.eBulletCenter:
				// 中央敵座標に生成
				present.m_ParentObj = m_Battle.m_BulletManager.enemyParent;
				present.m_FirstPos = new Vector3(0.0f,0.0f,0.0f);
				layerNo = LayerMask.NameToLayer("Effect");	// BattleEnemyのレイヤーは「ElementEnemy」
				
				break;
			case EBirthType.eBulletConnect:
				// 弾を連結
				present.m_ParentObj = m_Battle.m_BulletManager.enemyParent;	// 親
				present.m_FirstPos = new Vector3(m_Battle.m_ScreenOutRect.xMax + 100.0f,m_Battle.m_ScreenOutRect.yMax + 100.0f,0.0f);	// 親
				layerNo = LayerMask.NameToLayer("Effect");	// BattleEnemyのレイヤーは「ElementEnemy」
				break;
			case EBirthType.ePlayerHpBar:
				present.m_ParentObj = m_Battle.m_EffectManager.uiParent;
				present.m_FirstPos = m_Battle.GetHealPosition();
				layerNo = LayerMask.NameToLayer("Front");

				break;
			case EBirthType.ePlayerSDChara:
				Transform trans = m_Battle.m_PlayerManager.GetSDPlayerTransform();
				
				if(trans != null){
					if(effectData.m_FollowType == EFollowType.eFixed){
						// 特定の位置に固定
						present.m_ParentObj = m_Battle.m_EffectManager.scrollParent;
						present.m_FirstPos = trans.localPosition;
					}else{
						// 付いていく
						present.m_ParentObj = trans.gameObject;
						present.m_FirstPos = Vector3.zero;
					}
				}
			

				layerNo = LayerMask.NameToLayer("Effect");

				break;
			case EBirthType.eEnemyHpBar:
				present.m_ParentObj = m_Battle.m_EffectManager.uiParent;
				present.m_FirstPos = m_Battle.GetEnemyBarPosition();
				layerNo = LayerMask.NameToLayer("Front");
				break;
			case EBirthType.eTime:
				present.m_ParentObj = m_Battle.m_EffectManager.ui2DParent;
				present.m_FirstPos = m_Battle.GetTimePosition();
				layerNo = LayerMask.NameToLayer("Front");
				break;
			case EBirthType.eCoin:


				present.m_ParentObj = m_Battle.m_EffectManager.ui2DParent;
				present.m_FirstPos = m_Battle.GetCoinPosition();
				layerNo = LayerMask.NameToLayer("Front");
				break;
			case EBirthType.eCenter:
				present.m_ParentObj = m_Battle.m_EffectManager.ui2DParent;
				present.m_FirstPos = new Vector3(0.0f,	110.0f,0.0f);
				layerNo = LayerMask.NameToLayer("Front");
				break;
			case EBirthType.eCenterBG:
				// 後方座標

				present.m_ParentObj = m_Battle.battleScene.BGPanel.gameObject;
				present.m_FirstPos = new Vector3(0.0f,	0.0f,0.0f);
				layerNo = LayerMask.NameToLayer("BG");
				break;
		}
		// Added after every case, so with a follow parent the offset is local to the followed
		// object.
		present.m_FirstPos += effectData.m_OffsetPos;
		present.m_LayerNo = layerNo;
	}
	
	/*
	 * 弾エイム
	*/
	void SetAimType(BattleBullet.PresentData present ,EffectData effectData, BattleBullet.StatusData status)
	{

		// A case that sets no m_TargetTransType or target keeps the values already in the present.
		switch(effectData.m_BulletData.m_BulletAimType){
			case BattleBullet.EBulletAimType.eNone:
				// 無し
				present.m_TargetOffsetPos = Vector2.zero;
				present.m_TargetTransType = BattleType.ETransType.eWorld;
				break;
			case BattleBullet.EBulletAimType.eUp:
				// 上
				present.m_TargetOffsetPos = new Vector2( present.m_FirstPos.x, present.m_FirstPos.y + 10000);
				present.m_TargetTransType = BattleType.ETransType.eLocal;
				break;
			case BattleBullet.EBulletAimType.eDown:
				// 下
				present.m_TargetOffsetPos = new Vector2( present.m_FirstPos.x, present.m_FirstPos.y - 10000);
				present.m_TargetTransType = BattleType.ETransType.eLocal;
				break;
			case BattleBullet.EBulletAimType.ePlayerSDChara:
				// プレイヤー位置

				if(m_Battle.m_PlayerManager.GetSDPlayer() != null){
				present.m_TargetObj = m_Battle.m_PlayerManager.GetSDPlayer().gameObject;
				present.m_TargetTransType = BattleType.ETransType.eScroll;
				}
				
				
				break;
			case BattleBullet.EBulletAimType.eEnemy:
				// 敵位置
				if(m_Battle.m_EnemyManager.GetEnemy(0) != null){
					Transform t = m_Battle.m_EnemyManager.GetEnemyTransform(0);	// 回転を調べる
					if(t != null){
						// 足元をメイン基準とする
						present.m_TargetObj = t.gameObject;
						present.m_TargetTransType = BattleType.ETransType.eLocal;
					}
				}				
				break;
			case BattleBullet.EBulletAimType.eEnemyDir:
				// 敵位置の方向
				if(m_Battle.m_EnemyManager.GetEnemy(0) != null){
					Transform t = m_Battle.m_EnemyManager.GetEnemyTransform(0);
					if(t != null){

						// One unit along the enemy's rotated down axis from the spawn point;
						// m_TargetTransType is not changed here.
						Vector3 pos = (present.m_FirstPos+ t.rotation * Vector3.down);
						
						// 足元をメイン基準とする
						present.m_TargetOffsetPos = pos;
					}
				}				
				break;
			case BattleBullet.EBulletAimType.eCenter:
				// 中央敵
				present.m_TargetTransType = BattleType.ETransType.eLocal;
			present.m_TargetOffsetPos = new Vector3(0.0f, 0.0f, 0.0f);
				break;
			case BattleBullet.EBulletAimType.eGrid:
			{
				// Reparenting is why the start position is shifted by the scroll and background
				// offsets below.
				present.m_ParentObj = m_Battle.m_EffectManager.bgScrollParent;
				
				
				// それ以外、グリッド基準
				int gridNo = m_Battle.m_Territory.battleGrid.GetGridNo(present.m_FirstPos);
				
				// Moves the target back by a random number of grids from BattleRange(-15, 0), then
				// clamps at grid 0.
				gridNo += BattleRandom.BattleRange(-15,0);	// ちょっと浮かせる
				if(gridNo < 0)gridNo = 0;
				
				var targetGrid = m_Battle.m_Territory.battleGrid.GetGridPos(gridNo);
				
				present.m_FirstPos -= m_Battle.m_EffectManager.bgScrollParent.transform.localPosition + m_Battle.m_ParentBG.transform.localPosition;
				present.m_TargetOffsetPos = targetGrid;
			}
				break;
				
			case BattleBullet.EBulletAimType.eBulletCenter:
				// 中央敵
				present.m_TargetTransType = BattleType.ETransType.eLocal;
		
		present.m_TargetOffsetPos = new Vector3(0.0f, 0.0f, 0.0f);
		

		
				break;
		}
		// プログラム側で強制指定
		if(effectData.m_BulletData.m_AIEnable){
			// Needs both the bullet data flag and the status flag; when both are set this replaces
			// whatever the switch chose.
			if(status.m_AiAimflag){
				present.m_TargetObj = null;
				present.m_TargetTransType = BattleType.ETransType.eLocal;
				// 本来はローカルでやりたいけど・・・一応オフセットはスクリーン空間となってるので、スクリーン空間で指定できるように、やっただけ
				present.m_TargetOffsetPos = status.m_PgAimPos;
			}
		}
	}

	/*
	 * エフェクト待機中の生成シーケンス情報取得
	*/
	public WaitSkillData  CreateBirthTimeObjInWaitList(EBirthType brithType ,int id)
	{
		// Finds the last waiting entry of this create ID with the given birth type and spawns it
		// at once, ignoring its remaining delay; only one entry is handled per call and null means
		// none matched.
		WaitSkillData wav = null;
		foreach(var waitSkill in m_WaitSkillList){
			if(waitSkill.m_CreateID == id){
				if(waitSkill.m_EffectData.m_BirthType == brithType){
					wav = waitSkill;
				}
			}
		}
		if(wav != null){
			CreateSkill (wav.m_CreateID,wav.m_bulletSeqID,wav.m_Present, wav.m_EffectData, wav.m_ActData.m_StatusData, wav.m_ActData.m_Data, wav.m_ActData.m_HitBullet);
			if(wav.m_ActData.m_EffectWaitTimingFunc != null){
				wav.m_ActData.m_EffectWaitTimingFunc( wav );
			}
			
			// 武器を削除
			m_WaitSkillList.Remove( wav );
			
			return wav;
		}
		
		return null;
	}
}
