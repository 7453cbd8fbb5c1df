/*
 * Moves a pointer object around a list of local points in a repeating loop. Open places it at the
 * start point and tweens it to the first target. Each finished one-second leg advances the shared
 * index and starts the next leg. After the last point the end callback runs, and Wait hides
 * m_ObjArrow for m_WaitTime, snaps back to the start and loops again. SetData must come first,
 * since Wait uses m_ObjArrow.
 */
using UnityEngine;
using System.Collections;
using System;
using VelveRix;

public class BattleArrowController : DWBehaviour 
{
	private GameObject	m_ObjArrow;
	private Action		m_EndFunc;
	private float		m_WaitTime;
	private Vector2		m_PointArrowPos				= Vector2.zero;
	private Vector2[]	m_PointArrowPosList;
	private int			m_PointArrowPosCount;
	
	/// <summary>
	/// 初期化.
	/// </summary>
	public void SetData( GameObject objArrow, Action func )
	{
		m_ObjArrow = objArrow;
		m_EndFunc = func;
	}

	/// <summary>
	/// 開く.
	/// </summary>
	public void Open( Vector2 pos, Vector2[] targetPoss, float nextDelayTime )
	{
		m_PointArrowPos = pos;
		m_PointArrowPosList = targetPoss;
		m_PointArrowPosCount = 0;
		m_WaitTime = nextDelayTime;
		transform.localPosition = pos;
		gameObject.SafeActive( true );
		// targetPoss needs at least one point, because the first leg reads index 0 before any
		// check.
		Move( m_PointArrowPosList[m_PointArrowPosCount] );
	}

	/// <summary>
	/// 閉じる.
	/// </summary>
	public void Close()
	{
		// In Unity, deactivating the object also halts a running Wait coroutine, so the loop ends
		// here.
		gameObject.SafeActive( false );
		iTween.Stop( gameObject );
	}

	/// <summary>
	/// 移動.
	/// </summary>
	public void Move( Vector2 pos )
	{
		iTween.ValueTo( gameObject, iTween.Hash(
			"from",		(Vector2)transform.localPosition,
			"to", 		pos,
			"time", 	1f,
			"easeType",	iTween.EaseType.easeOutQuart,
			"onUpdate", "iTweenUpdatePointArrow",
			"onComplete", "iTweenEndPointArrow"
			));
	}
	
	/// <summary>
	/// 移動更新.
	/// </summary>
	private void iTweenUpdatePointArrow( Vector2 pos )
	{
		transform.localPosition = pos;
	}
	
	/// <summary>
	/// 移動終了.
	/// </summary>
	private void iTweenEndPointArrow()
	{
		//次の座標へ移動.
		m_PointArrowPosCount++;
		if( m_PointArrowPosList.Length <= m_PointArrowPosCount ){
			//終了関数を実行.
			if( m_EndFunc != null ){
				m_EndFunc();
			}
			//指定待ち時間後に始めの座標に戻る.
			StartCoroutine( Wait() );
		}else{
			Move( m_PointArrowPosList[m_PointArrowPosCount] );
		}
	}
	
	//最後の座標から移動して始めの座標にいくまで少し待つコルーチン.
	private IEnumerator Wait()
	{
		m_ObjArrow.SafeActive( false );
		yield return new WaitForSeconds( m_WaitTime );
		//先頭の座標に移動.
		m_PointArrowPosCount = 0;
		transform.localPosition = m_PointArrowPos;
		m_ObjArrow.SafeActive( true );
		//再生.
		Move( m_PointArrowPosList[m_PointArrowPosCount] );
	}
}
