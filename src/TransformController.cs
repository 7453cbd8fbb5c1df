/*
 * Moves, turns and times a UI object with tweens and coroutines, keeping a per-kind count of
 * running animations in m_AnimCounts, which isAnimation and IsAnimation read. Position moves are
 * iTweenBattle value tweens whose callbacks write the transform and take the count back. Ellipse
 * moves and smooth turns are coroutines stepped each frame against a 30 fps base. Speed values can
 * be tweened themselves, and Update folds them into m_Speed, retiming running move tweens when it
 * changes. Pause freezes only the coroutines, while Stop clears everything.
 */
using UnityEngine;
using System.Collections;
using System;
using VelveRix;

/// <summary>
/// Transform汎用コントローラ.
/// </summary>
public class TransformController : DWBehaviour
{
	//世界移動用.
	private const string	ID_WORLD_MOVE				= "worldMove";
	//ローカル移動用.
	private const string	ID_LOCAL_MOVE 				= "localMove";
	//ローカル移動(角度指定)用.
	private const string	ID_LOCAL_MOVE_ROT			= "localMove_rot";
	//速度.
	private const string	ID_DOT_SPEED				= "dotSpeed";
	//位置.
	private const string	NAME_POS					= "Pos";
	//回転.
	private const string	NAME_ROT					= "Rot";
	//拡縮.
	private const string	NAME_SCALE					= "Scale";
	//速度.
	private const string	NAME_SPEED					= "Speed";
	//速度比率.
	private const string	NAME_SPEED_RATE				= "SpeedRate";
	//回転速度.
	private const string	NAME_ROT_SPEED				= "RotSpeed";
    //30FPS.
    private const float DEF_FRAME_RATE = 30f;

	//=============================================================
	/// <summary>
	/// アニメーションタイプ.
	/// </summary>
	public enum EAnimType
	{
		ePos,
		eQuat,
		eScale,
		eSpeed,
		/// <summary>
		/// eMax is not a kind; it sets the length of m_AnimCounts and the loop bound in isAnimation
		/// and Stop.
		/// </summary>
		eMax = 5
	}

	/// <summary>
	/// 座標移動タイプ.
	/// </summary>
	public enum EAxisType
	{
		eNon,
		eWorld,
		eLocal
	}

	/// <summary>
	/// 移動タイプ.
	/// </summary>
	public enum EMoveType
	{
		e1,
		e2
	}

	//移動中か？.
	public bool isAnimation { 
		get
		{
			// A kind counts as running while its slot is above zero: moves, speed tweens and turns
			// add one when they start and take it back when they end, while Stop zeroes them all.
			for( int i = 0; i < (int)EAnimType.eMax; i++ ){
				if( m_AnimCounts[i] > 0 ){
					return true;
				}
			}
			return false;
		} 
	}

	//任意のタイプで移動中か？.
	public bool IsAnimation( EAnimType tp ){ return m_AnimCounts[(int)tp] > 0; }

	//============================================================
	//移動タイプ.
	private EMoveType	m_MoveType;
	//1.移動中?.
	private int[]		m_AnimCounts = new int[(int)EAnimType.eMax];
	//停止中？.
	private bool		m_Pause;

	//初期位置.
	private Vector2		m_FromPosition 			= Vector2.zero;
	//目標位置.
	private Vector2		m_ToPosition 			= Vector2.zero;
	//距離.
	private Vector2		m_Distance				= Vector2.zero;
	//回転(angle).
	private Vector2		m_Rot					= Vector2.zero;

	//回転方向固定.
	private bool			m_QuatFixedEnable		= true;
	//回転方向がずっとターゲットを向くか否か.
	private bool			m_QuatFollowEnable;
	//回転ルーチン.
	private Coroutine		m_QuatCoroutine;
	//回転アニメのカウント保持中か.
	private bool			m_QuatCounted;
	//初期回転方向.
	private Quaternion	m_FromQuat 				= Quaternion.identity;
	//目標回転方向.
	private Quaternion	m_ToQuat				= Quaternion.identity;
	//ターゲットの位置.
	private BattleType.ETargetPosNo m_QuatTargetPosNo;
	//ターゲットの場所を取得用関数.
	private Func<BattleType.ETargetPosNo, Vector3> m_QuatTargetFunc;
	//毎フレームの移動量.
	private float			m_SpeedDot				= 200f;
	//速度move比率.
	private float			m_SpeedRate				= 1f;
	//最終速度.
	private float			m_Speed					= 200f;
	//最終速度で速度比に変更が生じるか監視する用.
	private float			m_OldSpeed				= 200f;
	//ワールド座標系のスケール.
	private float			m_WorldScale			= 1f;
	//移動中の初期速度.
	private float			m_FromSpeedDot;
	//移動中の目標速度.
	private float			m_ToSpeedDot;
	//移動中の初期速度比.
	private float			m_FromSpeedRate;
	//移動中の目標速度比.
	private float			m_ToSpeedRate;
	//汎用速度比.
	private float			m_ItemSpeedRate			= 1f;
	//回転速度.
	private float			m_RotSpeedDot			= 10f;
	//回転速度.
	private float			m_RotSpeed				= 1f;
	//移動中の初期回転速度.
	private float			m_FromRotSpeedDot;
	//移動中の目標回転速度.
	private float			m_ToRotSpeedDot;

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Awake()
	{
		//オブジェクト拡大がかかっているか否かでスケールが変わるため、取得.
		AppSceneBase sceneRoot = VelveRix.SceneManager.CurrentScene as AppSceneBase;
		// Without a scene root or UI root the scale stays 1, so world positions pass through
		// unscaled.
		if( sceneRoot != null && sceneRoot.UIRoot != null ){
			m_WorldScale = sceneRoot.UIRoot.transform.localScale.x;
		}
	}

	/// <summary>
	/// 移動先を見る.
	/// </summary>
	public Vector2 GetToPosition()
	{
		return m_ToPosition;
	}

	/// <summary>
	/// 移動速度を指定.
	/// </summary>
	public void SetSpeed( float speed )
	{
		//新しく座標を指定する場合は比も戻す.
		m_SpeedDot = speed;
		// Setting a base speed puts the rate back to 1, so an earlier SetSpeedRate stops scaling
		// it; m_Speed picks the value up at the next Update.
		m_SpeedRate = 1f;
	}

	/// <summary>
	/// The item rate multiplies both move speed and rotation speed in Update.
	/// </summary>
	public void SetItemSpeedRate( float speed ) { m_ItemSpeedRate = speed; }
	public float GetItemSpeedRate() { return m_ItemSpeedRate; }

	/// <summary>
	/// 世界位置へヌル.
	/// </summary>
	public void SetWorldPosition( Vector2 pos ){
		// Positions are kept in UI-root units: with a root scale of 0.01, pos (100, 50) lands at
		// world (1, 0.5). m_ToPosition becomes pos too, so a later SetQuatLookAt measures from
		// here.
		m_FromPosition = pos;
		m_ToPosition = pos;
		m_Distance = Vector2.zero;
		transform.position = (Vector3)( pos * m_WorldScale );
	}

	/// <summary>
	/// ローカル位置へヌル.
	/// </summary>
	public void SetLocalPosition( Vector2 pos ){
		m_FromPosition = pos;
		m_ToPosition = pos;
		m_Distance = Vector2.zero;
		// The point is placed directly at pos in the parent's frame.
		transform.localPosition = pos;
	}

	/// <summary>
	/// ワールド座標での移動を設定.
	/// </summary>
	public void SetWorldMove( Vector2 pos, iTweenBattle.EaseType easyType )
	{
		// Taken back in EndWorldMove, or by the next move that stops the tween before it ends.
		m_AnimCounts[(int)EAnimType.ePos]++;
		//現在の座標.
		m_FromPosition = transform.position / m_WorldScale;
		//座標を目標指定.
		m_ToPosition = pos;
		//移動距離.
		m_Distance = m_ToPosition - m_FromPosition;
		//位置を変更するアニメを削除状態で始める.
		if( iTweenBattle.StopByName( gameObject, NAME_POS ) ){
			m_AnimCounts[(int)EAnimType.ePos]--;
		}
		// The tween runs by speed rather than time, using the m_Speed that Update last computed;
		// its value is in UI-root units and UpdateWorldMove scales it back up.
		iTweenBattle.ValueTo( gameObject, iTweenBattle.Hash(
			"id",		ID_WORLD_MOVE, 
			"name",		NAME_POS, 
			"from",		m_FromPosition,
			"to",		m_ToPosition,
			"speed",	m_Speed,
			"easeType", easyType,
			"onUpdate", "UpdateWorldMove",
			"onComplete", "EndWorldMove"
			)); 
	}

	//移動更新.
	private void UpdateWorldMove( Vector2 pos ){
		transform.position = (Vector3)(pos * m_WorldScale);
		
	}
	//移動終了.
	private void EndWorldMove(){
		m_AnimCounts[(int)EAnimType.ePos]--;
	}


	/// <summary>
	/// ローカルの座標での移動を設定.
	/// </summary>
	public void SetLocalMove( Vector2 pos, iTweenBattle.EaseType easyType )
	{ 
		// This follows the same count and stop steps as SetWorldMove, but positions stay in the
		// parent's frame with no scaling.
		m_AnimCounts[(int)EAnimType.ePos]++;
		//現在の座標.
		m_FromPosition = transform.localPosition;
		//座標を目標指定(内積計算).
		Vector3 vec = transform.localRotation * pos;
		// pos is an offset in the object's own turned frame: turned 90 degrees about z, an offset
		// of (0, -100) becomes (100, 0) in the parent.
		m_ToPosition = new Vector2( transform.localPosition.x + vec.x, transform.localPosition.y + vec.y );
		//移動距離.
		m_Distance = m_ToPosition - m_FromPosition;
		//位置を変更するアニメを削除状態で始める.
		if( iTweenBattle.StopByName( gameObject, NAME_POS ) ){
			m_AnimCounts[(int)EAnimType.ePos]--;
		}
		iTweenBattle.ValueTo( gameObject, iTweenBattle.Hash(
			"id",		ID_LOCAL_MOVE, 
			"name",		NAME_POS, 
			"from",		m_FromPosition,
			"to",		m_ToPosition,
			"speed",	m_Speed,
			"easeType", easyType,
			"onUpdate", "UpdateLocalMove",
			"onComplete", "EndLocalMove"
			)); 
	}

	//移動更新.
	private void UpdateLocalMove( Vector2 pos ){
		transform.localPosition = pos;
	}

	//移動終了.
	private void EndLocalMove(){
		m_AnimCounts[(int)EAnimType.ePos]--;
	}

	/// <summary>
	/// ローカルの角度での移動を設定.
	/// </summary>
	public void SetLocalMove_Rot( float rot, float dist, iTweenBattle.EaseType easyType )
	{ 
		m_AnimCounts[(int)EAnimType.ePos]++;
		//現在の座標.
		m_FromPosition = transform.localPosition;
		//座標を目標指定(内積計算).
		Vector3 vec = transform.localRotation * new Vector2( Mathf.Sin( Mathf.PI * rot / 180f )  * dist, -Mathf.Cos( Mathf.PI * rot / 180f ) * dist );
		// rot is in degrees measured from straight down: rot 0 gives (0, -dist) and rot 90 gives
		// (dist, 0), then the object's own rotation turns the result.
		m_ToPosition = new Vector2( transform.localPosition.x + vec.x, transform.localPosition.y + vec.y );
		//移動距離.
		m_Distance = m_ToPosition - m_FromPosition;
		//位置を変更するアニメを削除状態で始める.
		if( iTweenBattle.StopByName( gameObject, NAME_POS ) ){
			m_AnimCounts[(int)EAnimType.ePos]--;
		}
		iTweenBattle.ValueTo( gameObject, iTweenBattle.Hash(
			"id",		ID_LOCAL_MOVE_ROT, 
			"name",		NAME_POS, 
			"from",		m_FromPosition,
			"to",		m_ToPosition,
			"speed",	m_Speed,
			"easeType", easyType,
			"onUpdate", "UpdateLocalMove_Rot",
			"onComplete", "EndLocalMove_Rot"
			)); 
	}

	//移動更新.
	private void UpdateLocalMove_Rot( Vector2 pos ){
		transform.localPosition = pos;
	}

	//移動終了.
	private void EndLocalMove_Rot(){
		m_AnimCounts[(int)EAnimType.ePos]--;
	}


	/// <summary>
	/// 円を描くような経路で目標を通らない移動をする.
	/// </summary>
	public void SetLocalMove_AddRot( Vector2 dist, Vector2 rotRatio )
	{
		m_MoveType = EMoveType.e1;
		// Type e1 starts the path at the cosine peak, so the centre sits half of dist.y below the
		// current point in the object's turned frame and the loop begins where the object is.
		m_FromPosition = transform.localPosition - transform.localRotation * new Vector3( 0, dist.y / 2f, 0 );
		SetLocalMove_AddRotCore( dist, rotRatio );
	}

	/// <summary>
	/// 円を描くような経路で目標を通らない移動をする.
	/// </summary>
	public void SetLocalMove_AddRot2( Vector2 dist, Vector2 rotRatio )
	{
		m_MoveType = EMoveType.e2;
		// Type e2 keeps the current point as the centre, and both axes start at sine zero, so the
		// path leaves from here and comes back here after a full turn.
		m_FromPosition = new Vector3( transform.localPosition.x, transform.localPosition.y, 0 );
		SetLocalMove_AddRotCore( dist, rotRatio );
	}

	//回転ダイレクト移動の処理.
	private void SetLocalMove_AddRotCore( Vector2 dist, Vector2 rotRatio )
	{
		m_AnimCounts[(int)EAnimType.ePos]++;
		//座標を目標指定(内積計算).
		m_ToPosition = m_FromPosition;
		//移動距離.
		m_Distance.x = CalcEllipseDist( dist );
		m_Distance.y = 0f;
		//回転数初期化(円の度数を最初に移動するようにする).
		m_Rot = Vector2.zero;
		//比率を求める.
		float r = (Mathf.Abs( rotRatio.x ) + Mathf.Abs( rotRatio.y )) / 2f;
		// Scales the ratio so that |x| + |y| equals 2, and at 12 degrees a step a ratio of 1 makes
		// one full turn in 30 base steps. Example: rotRatio (1, 3) gives r = 2 and a ratio of
		// (0.5, 1.5), so 6 and 18 degrees per step.
		rotRatio /= r;
		float addX = rotRatio.x * 12f;
		float addY = rotRatio.y * 12f;
		// The coroutine handle is not kept, so no StopCoroutine call can target it; Stop, through
		// StopAllCoroutines, ends it early.
		StartCoroutine( yieldSetLocalMove_AddRot( dist, addX, addY ) );
	}

	//回転ダイレクト移動の誤差調整.
	private IEnumerator yieldSetLocalMove_AddRot( Vector2 dist, float rotSpeedX, float rotSpeedY )
	{
		while( true ){
			if( !m_Pause ){
		 		//中心位置を計算.
		 		float sp = (m_Distance.x / m_Speed) / ( Time.deltaTime * DEF_FRAME_RATE );
		 		float addSpeedX = rotSpeedX / sp;
		 		float addSpeedY = rotSpeedY / sp;
		 		//回転数を加算.
		 		m_Rot.x += addSpeedX;
		 		m_Rot.y += addSpeedY;
		 		Vector2 vec;
		 		if( m_MoveType == EMoveType.e1 ){
		 			// When the x and y steps differ, the two axes cycle at different rates, so the
		 			// traced path is an ellipse only when their steps match.
		 			vec = transform.localRotation * new Vector3( Mathf.Sin( Mathf.PI * (m_Rot.x / 180f) ) * dist.x / 2, Mathf.Cos( Mathf.PI * (m_Rot.y / 180f) ) * dist.y / 2 );
				}else{
		 			vec = transform.localRotation * new Vector3( Mathf.Sin( Mathf.PI * (m_Rot.x / 180f) ) * dist.x / 2, Mathf.Sin( Mathf.PI * (m_Rot.y / 180f) ) * dist.y / 2 );
		 		}
		 		transform.localPosition = m_FromPosition + vec;
		 		// The loop ends once each axis with a nonzero step is within half a step of a full
		 		// turn; an axis whose step is zero does not hold it open.
		 		if( ( rotSpeedX == 0f || Mathf.Abs( m_Rot.x + addSpeedX * 0.5f ) >= 360f ) && ( rotSpeedY == 0f || Mathf.Abs( m_Rot.y + addSpeedY * 0.5f ) >= 360f ) ){
		 			if( m_MoveType == EMoveType.e1 ){
			 			// Snaps to the point at angle 2π, which is the starting point for both
			 			// types, before the count is taken back.
			 			vec = transform.localRotation * new Vector2( Mathf.Sin( 2f * Mathf.PI ) * dist.x / 2, Mathf.Cos( 2f * Mathf.PI ) * dist.y / 2 );
					}else{
					 	vec = transform.localRotation * new Vector2( Mathf.Sin( 2f * Mathf.PI ) * dist.x / 2, Mathf.Sin( 2f * Mathf.PI ) * dist.y / 2 );
					}
	 				transform.localPosition = m_FromPosition + vec;
		 			m_AnimCounts[(int)EAnimType.ePos]--;
		 			break;
		 		}
			}
	 		// While paused the loop keeps yielding without stepping, so the lap resumes where it
	 		// froze.
	 		yield return 0;
	 	}
	}

	/// <summary>
	/// 速度値で速度を移動.
	/// </summary>
	public void SetSpeed( int dotSpeed, float tm, iTweenBattle.EaseType easyType )
	{
		//値変化
		if( tm > 0f ){
			// With tm above zero, the base speed eases from its current value over tm seconds. Its
			// tween id dotSpeed keeps Update from retiming it, so tm holds. With tm at zero or
			// below, the value applies at once.
			m_AnimCounts[(int)EAnimType.eSpeed]++;
			m_FromSpeedDot = m_SpeedDot;
			m_ToSpeedDot = (float)dotSpeed;
			//位置を変更するアニメを削除状態で始める.
			if( iTweenBattle.StopByName( gameObject, NAME_SPEED ) ){
				m_AnimCounts[(int)EAnimType.eSpeed]--;
			}
			iTweenBattle.ValueTo( gameObject, iTweenBattle.Hash(
				"id",		ID_DOT_SPEED, 
				"name",		NAME_SPEED, 
				"from",		m_FromSpeedDot,
				"to",		m_ToSpeedDot,
				"time",		tm,
				"easeType", easyType,
				"onUpdate", "UpdateSpeed",
				"onComplete", "EndSpeed"
				)); 
		}else{
			m_SpeedDot = dotSpeed;
			m_FromSpeedDot = m_SpeedDot;
			m_ToSpeedDot = m_SpeedDot;
		}
	}

	//移動更新.
	private void UpdateSpeed( float speed ){
		m_SpeedDot = speed;
	}
	//移動終了.
	private void EndSpeed(){
		m_AnimCounts[(int)EAnimType.eSpeed]--;
	}


	/// <summary>
	/// 速度比.
	/// </summary>
	public void SetSpeedRate( float speedRate, float tm, iTweenBattle.EaseType easyType )
	{
		//値変化
		if( tm > 0f ){
			// Each speed tween stops only an earlier tween with its own name, so base speed, rate
			// and rotation speed can ease at the same time, all under the eSpeed count.
			m_AnimCounts[(int)EAnimType.eSpeed]++;
			m_FromSpeedRate = m_SpeedRate;
			m_ToSpeedRate = speedRate;
			//位置を変更するアニメを削除状態で始める.
			if( iTweenBattle.StopByName( gameObject, NAME_SPEED_RATE ) ){
				m_AnimCounts[(int)EAnimType.eSpeed]--;
			}
			iTweenBattle.ValueTo( gameObject, iTweenBattle.Hash(
				"id",		ID_DOT_SPEED, 
				"name",		NAME_SPEED_RATE, 
				"from",		m_FromSpeedRate,
				"to",		m_ToSpeedRate,
				"time",		tm,
				"easeType", easyType,
				"onUpdate", "UpdateSpeedRate",
				"onComplete", "EndSpeedRate"
				)); 
		}else{
			// An immediate rate still reaches m_Speed only at the next Update.
			m_SpeedRate = speedRate;
		}
	}

	//移動更新.
	private void UpdateSpeedRate( float speed ){
		m_SpeedRate = speed;
	}
	//移動終了.
	private void EndSpeedRate(){
		m_AnimCounts[(int)EAnimType.eSpeed]--;
	}


	/// <summary>
	/// 回転速度.
	/// </summary>
	public void SetRotSpeed( float rotSpeed, float tm, iTweenBattle.EaseType easyType )
	{
		//値変化
		if( tm > 0f ){
			// Rotation speed is in degrees per 1/30 s before the item rate: the default of 10
			// turns 300 degrees a second, which is 5 per frame at 60 fps.
			m_AnimCounts[(int)EAnimType.eSpeed]++;
			m_FromRotSpeedDot = m_RotSpeedDot;
			m_ToRotSpeedDot = rotSpeed;
			//位置を変更するアニメを削除状態で始める.
			if( iTweenBattle.StopByName( gameObject, NAME_ROT_SPEED ) ){
				m_AnimCounts[(int)EAnimType.eSpeed]--;
			}
			iTweenBattle.ValueTo( gameObject, iTweenBattle.Hash(
				"id",		ID_DOT_SPEED, 
				"name",		NAME_ROT_SPEED, 
				"from",		m_FromRotSpeedDot,
				"to",		m_ToRotSpeedDot,
				"time",		tm,
				"easeType", easyType,
				"onUpdate", "UpdateRotSpeed",
				"onComplete", "EndRotSpeed"
				)); 
		}else{
			m_RotSpeedDot = rotSpeed;
			m_FromRotSpeedDot = m_RotSpeedDot;
			m_ToRotSpeedDot = m_RotSpeedDot;
		}
	}

	//移動更新.
	private void UpdateRotSpeed( float speed ){
		m_RotSpeedDot = speed;
	}
	//移動終了.
	private void EndRotSpeed(){
		m_AnimCounts[(int)EAnimType.eSpeed]--;
	}

	/// <summary>
	/// 目標を見る座標指定回転タイプ.
	/// </summary>
	public void SetQuatLookAt( bool momentEnable )
	{
		// Turns the object so that its local down points at m_ToPosition, the target of the last
		// move.
		StartQuatCount();
		//回転方向固定解除.
		m_QuatFixedEnable = false;
		m_QuatFollowEnable = true;
		//回転開始位置.
		m_FromQuat = transform.localRotation;
		m_ToQuat = m_FromQuat;
		//回転ルーチンを潰しておく.
		if( m_QuatCoroutine != null ){
			StopCoroutine( m_QuatCoroutine );
		}
		//移動先を見るように回転を更新.
		Vector3 vec = new Vector3( m_ToPosition.x - transform.localPosition.x, m_ToPosition.y - transform.localPosition.y, 0 );
		Quaternion quat;
		if( vec != Vector3.zero ){
			// Example: a target straight to the right, vec (1, 0), gives a 90-degree turn about z,
			// since down (0, -1) turned by +90 degrees is (1, 0).
			quat = Quaternion.FromToRotation( Vector3.down, vec );
			//X軸、Y軸は回転しないのでZ軸回転だけ見る.
			if( quat.eulerAngles.x == 0 && quat.eulerAngles.y == 0 ){
				// A result with any x or y angle is skipped, leaving m_ToQuat at the current
				// facing.
				if( transform.localRotation != quat ){
					//瞬間回転が指定されていればその場で回転.
					m_ToQuat = quat;
					if( momentEnable ){
						transform.localRotation = quat;
					}
				}
			}
		}
		//必要ならコルーチンで追いかける.
		if( momentEnable == false ){
			// The follow coroutine takes back the quat count the first frame the facing matches, and
			// keeps running because follow is on.
			m_QuatCoroutine = StartCoroutine( yieldSetQuatLookAt() );
		}else{
			// A snapped turn is already done, so its count is released at once.
			EndQuatCount();
		}
	}

	/// <summary>
	/// 目標を見る座標指定回転.
	/// </summary>
	/// <returns>
	/// The quat look at.
	/// </returns>
	private IEnumerator yieldSetQuatLookAt()
	{
		while( true ){
			//回転が決まっている場合は何もしない.
			if( m_QuatFixedEnable ){
				// Once SetQuatFixed sets this flag, the loop exits on its next frame.
				break;
			}
			if( !m_Pause ){
				//移動先を見るように回転を更新.
				Vector3 vec = new Vector3( m_ToPosition.x - transform.localPosition.x, m_ToPosition.y - transform.localPosition.y, 0 );
				if( vec !=  Vector3.zero ){
					Quaternion quat = Quaternion.FromToRotation( Vector3.down, vec );
					//X軸、Y軸は回転しないのでZ軸回転だけ見る.
					if( quat.eulerAngles.x == 0 && quat.eulerAngles.y == 0 ){
						m_ToQuat = quat;
						if( transform.localRotation != quat ){
							// RotateTowards limits each frame's turn to m_RotSpeed scaled to the
							// 30 fps base and lands exactly on the goal, so the equality test
							// below can be met.
							transform.localRotation = Quaternion.RotateTowards( transform.localRotation, m_ToQuat, m_RotSpeed * ( Time.deltaTime * DEF_FRAME_RATE ) );
						}
					}
				}
				//回転が終わっていて移動が無い場合はアニメ終了.
				if(  transform.localRotation == m_ToQuat ){
					// EndQuatCount releases only once, so a follow loop that matches the goal
					// every frame cannot push the count below zero.
					EndQuatCount();
					//弾タイプは方向固定.
					if( !m_QuatFollowEnable ){
						m_QuatFixedEnable = true;
						break;
					}
				}
			}
			yield return 0;
		}
	}


	/// <summary>
	/// 目標を見る座標指定回転タイプ.
	/// </summary>
	public void SetQuatLookAtTarget( BattleType.ETargetPosNo no, bool momentEnable, Func<BattleType.ETargetPosNo, Vector3> func )
	{
		StartQuatCount();
		//回転方向固定解除.
		m_QuatFixedEnable = false;
		m_QuatFollowEnable = true;
		//回転開始位置.
		m_FromQuat = transform.localRotation;
		m_ToQuat = m_FromQuat;
		//回転ルーチンを潰しておく.
		if( m_QuatCoroutine != null ){
			StopCoroutine( m_QuatCoroutine );
		}
		//到達地点を見るように回転を更新.
		m_QuatTargetFunc = func;
		m_QuatTargetPosNo = no;
		// A null func returns here, before any turn or coroutine starts.
		if( m_QuatTargetFunc == null ){
			return;
		}
		//移動先を見るように回転を更新.
		Vector3 worldPos = m_QuatTargetFunc( no );
		// The target is in world units over the UI root's scale, as SetWorldMove takes it.
		Vector3 vec = new Vector3( worldPos.x - transform.position.x / m_WorldScale, worldPos.y - transform.position.y / m_WorldScale, 0 );
		Quaternion quat;
		if( vec != Vector3.zero ){
			quat = Quaternion.FromToRotation( Vector3.down, vec );
			//X軸、Y軸は回転しないのでZ軸回転だけ見る.
			if( quat.eulerAngles.x == 0 && quat.eulerAngles.y == 0 ){
				if( transform.localRotation != quat ){
					//瞬間回転が指定されていればその場で回転.
					m_ToQuat = quat;
					if( momentEnable ){
						transform.localRotation = quat;
					}
				}
			}
		}
		//必要ならコルーチンで追いかける.
		if( momentEnable == false ){
			// Unlike the SetQuatLookAt loop, this loop calls m_QuatTargetFunc every frame, so the
			// object tracks a target that moves.
			m_QuatCoroutine = StartCoroutine( yieldSetQuatLookAtTarget() );
		}else{
			EndQuatCount();
		}
	}

	/// <summary>
	/// 目標を見る座標指定回転.
	/// </summary>
	/// <returns>The quat look at.</returns>
	private IEnumerator yieldSetQuatLookAtTarget()
	{
		while( true ){
			//回転が決まっている場合は何もしない.
			if( m_QuatFixedEnable ){
				break;
			}
			if( !m_Pause ){
				//到達地点を見るように回転を更新.
				Vector3 worldPos = m_QuatTargetFunc( m_QuatTargetPosNo );
				Vector3 vec = new Vector3( worldPos.x - transform.position.x / m_WorldScale, worldPos.y - transform.position.y / m_WorldScale, 0 );
				if( vec !=  Vector3.zero ){
					Quaternion quat = Quaternion.FromToRotation( Vector3.down, vec );
					//X軸、Y軸は回転しないのでZ軸回転だけ見る.
					if( quat.eulerAngles.x == 0 && quat.eulerAngles.y == 0 ){
						m_ToQuat = quat;
						if( transform.localRotation != quat ){
							transform.localRotation = Quaternion.RotateTowards( transform.localRotation, m_ToQuat, m_RotSpeed * ( Time.deltaTime * DEF_FRAME_RATE ) );
						}
					}
				}
				//回転が終わっていて移動が無い場合はアニメ終了.
				if(  transform.localRotation == m_ToQuat ){
					EndQuatCount();
					//弾タイプは方向固定.
					if( !m_QuatFollowEnable ){
						m_QuatFixedEnable = true;
						break;
					}
				}
			}
			yield return 0;
		}
	}

	/// <summary>
	/// 角度からの回転.
	/// </summary>
	public void SetQuatRot( float rot, bool momentEnable )
	{
		StartQuatCount();
		//回転方向固定解除.
		m_QuatFixedEnable = false;
		m_QuatFollowEnable = false;
		//回転開始位置.
		m_FromQuat = transform.localRotation;
		// rot is an absolute z angle in degrees, not an offset from the current facing.
		m_ToQuat = Quaternion.Euler( 0, 0, rot );
		//回転ルーチンを潰しておく.
		if( m_QuatCoroutine != null ){
			StopCoroutine( m_QuatCoroutine );
		}
		//瞬間適用か否か.
		if( momentEnable == true ){
			transform.localRotation = m_ToQuat;
			EndQuatCount();
		}else{
			// This is a non-follow turn, so the loop fixes the facing and exits once the goal is
			// reached.
			m_QuatCoroutine = StartCoroutine( yieldSetQuatRot() );
		}
	}
	
	/// <summary>
	/// 角度指定回転コルーチン.
	/// </summary>
	/// <returns>
	/// The quat rot.
	/// </returns>
	private IEnumerator yieldSetQuatRot()
	{
		while( true ){
			//回転が決まっている場合は何もしない.
			if( m_QuatFixedEnable ){
				break;
			}
			if( !m_Pause ){
				transform.localRotation = Quaternion.RotateTowards( transform.localRotation, m_ToQuat, m_RotSpeed * ( Time.deltaTime * DEF_FRAME_RATE ) );
				//到達すれば回転固定.
				if(  transform.localRotation == m_ToQuat ){
					EndQuatCount();
					m_QuatFixedEnable = true;
					break;
				}
			}
			yield return 0;
		}
	}
	
	/// <summary>
	/// ベクトル指定回転.
	/// </summary>
	public void SetQuatVec( Vector2 vec, bool momentEnable )
	{
		StartQuatCount();
		//回転方向固定解除.
		m_QuatFixedEnable = false;
		m_QuatFollowEnable = false;
		//回転開始位置.
		m_FromQuat = transform.localRotation;
		m_ToQuat = m_FromQuat;
		//回転ルーチンを潰しておく.
		if( m_QuatCoroutine != null ){
			StopCoroutine( m_QuatCoroutine );
		}
		//移動先を見るように回転を更新.
		if( vec != Vector2.zero ){
			Quaternion quat = Quaternion.FromToRotation( Vector3.down, vec );
			//X軸、Y軸は回転しないのでZ軸回転だけ見る.
			if( quat.eulerAngles.x == 0 && quat.eulerAngles.y == 0 ){
				if( transform.localRotation != quat ){
					m_ToQuat = quat;
					//瞬間適用か否か.
					if( momentEnable == true ){
						transform.localRotation = quat;
					}else{
						m_QuatCoroutine = StartCoroutine( yieldSetQuatVec() );
					}
				}
			}
		}
		//コルーチンで回転しない場合はアニメ終了.
		if( m_ToQuat == m_FromQuat || momentEnable == true ){
			EndQuatCount();
		}
	}
	
	/// <summary>
	/// ベクトル指定回転コルーチン.
	/// </summary>
	/// <returns>
	/// The quat rot.
	/// </returns>
	private IEnumerator yieldSetQuatVec()
	{
		while( true ){
			//回転が決まっている場合は何もしない.
			if( m_QuatFixedEnable ){
				break;
			}
			if( !m_Pause ){
				transform.localRotation = Quaternion.RotateTowards( transform.localRotation, m_ToQuat, m_RotSpeed * ( Time.deltaTime * DEF_FRAME_RATE ) );
				//到達すれば回転固定.
				if(  transform.localRotation == m_ToQuat ){
					EndQuatCount();
					m_QuatFixedEnable = true;
					break;
				}
			}
			yield return 0;
		}
	}

	/// <summary>
	/// クオータニオンを固定.
	/// </summary>
	public void SetQuatFixed()
	{
		// Running rotation loops exit on their next frame without releasing the eQuat count; the
		// next StartQuatCount or Stop releases it.
		m_QuatFixedEnable = true;
	}

	/// <summary>
	/// 回転カウント開始(前回分は解放).
	/// </summary>
	private void StartQuatCount()
	{
		// Releasing first keeps the eQuat count at 1 or less, however many turns are started back
		// to back.
		EndQuatCount();
		m_AnimCounts[(int)EAnimType.eQuat]++;
		m_QuatCounted = true;
	}

	/// <summary>
	/// 回転カウント解放(一度だけ).
	/// </summary>
	private void EndQuatCount()
	{
		if( m_QuatCounted ){
			m_QuatCounted = false;
			m_AnimCounts[(int)EAnimType.eQuat]--;
		}
	}

	/// <summary>
	/// 楕円移動の周長を求める.
	/// </summary>
	public float CalcEllipseDist( Vector2 dist )
	{
		//長半径と短半径を求める.
		float longDist = 0.0f; 
		float shortDist = 0.0f;
		// Example: dist (4, 2) gives radii of 2 and 1, h = 1/9, and a length of about 9.69; a
		// circle with dist (2, 2) gives h = 0 and 2π. A zero dist makes h 0/0, giving NaN.
		if( Mathf.Abs( dist.x ) > Mathf.Abs( dist.y ) ){
			longDist = Mathf.Abs( dist.x / 2 );
			shortDist = Mathf.Abs( dist.y / 2 );
		}else{
			longDist = Mathf.Abs( dist.y / 2 );
			shortDist = Mathf.Abs( dist.x / 2 );
		}
		//楕円周長の近似式に用いる係数.
		var h = Mathf.Pow(( longDist - shortDist ) / ( longDist + shortDist ), 2); 
        //楕円周長の近似値.
		return Mathf.PI * ( longDist + shortDist ) * ( 1 + ((3 * h) / ( 10 + Mathf.Sqrt( 4 - 3 * h )) )); 
	}

	/// <summary>
	/// ポーズを解除.
	/// </summary>
	public void Resume()
	{
		m_Pause = false;
	}

	/// <summary>
	/// ポーズする.
	/// </summary>
	public void Pause()
	{
		// Only the coroutines check this flag, so iTweenBattle tweens keep running while paused.
		m_Pause = true;
	}

	/// <summary>
	/// 停止処理。一切の動作を無視する.
	/// </summary>
	public void Stop()
	{
		// Stopped tweens never call their end callbacks, so every count is zeroed by hand, and
		// StopAllCoroutines ends this component's ellipse and rotation loops.
		iTweenBattle.Stop( this.gameObject );
		for( int i = 0; i < (int)EAnimType.eMax; i++ ){
			m_AnimCounts[i] = 0;
		}
		m_QuatCounted = false;
		StopAllCoroutines();
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public virtual void Update()
	{
		//現在速度を速度や比率から計算する.
		m_Speed = m_SpeedDot * m_SpeedRate * m_ItemSpeedRate;
		// m_Speed combines base speed, rate and item rate, while rotation speed takes only the
		// item rate. Example: 200 × 0.5 × 2 gives 200, so nothing is retimed.
		m_RotSpeed = m_RotSpeedDot * m_ItemSpeedRate;
		//速度に変更があれば各移動の時間を調整.
		if( m_Speed != m_OldSpeed ){
			// On a change, every iTweenBattle on this object or its children, except the speed
			// tweens, gets time = length of m_Distance / m_Speed. Example: distance (300, 400) at
			// speed 250 gives 500 / 250 = 2 s.
			iTweenBattle[] tweens = gameObject.GetComponentsInChildren<iTweenBattle>();
			if( tweens != null ){
				//速度比調整.
				foreach( var c in tweens ){
					if( c.id != ID_DOT_SPEED ){
						float dist = Mathf.Sqrt( m_Distance.x * m_Distance.x + m_Distance.y * m_Distance.y );
						c.time = dist / m_Speed;
					}
				}
			}
		}
		// Stored after the check, so retiming happens once per change rather than every frame.
		m_OldSpeed = m_Speed;
	}
}
