/*
 * A per-frame timer driven by a state machine (Stop, Wait, Count, Pause) that counts down or up,
 * in scaled or unscaled time. SetCount configures it and enters Wait. StartCount fixes an anchor
 * time in m_TargetTime, Pause and Resume shift that anchor by the paused span, and GetCount
 * derives the value from the anchor and the clock. Update runs the update callback every counting
 * frame. Once GetCount reaches 0 it resets and then calls the finish callback.
 */
using UnityEngine;
using System;

/// <summary>
/// タイマー.
/// </summary>
public class CmnTimer : DWBehaviour {
	public enum ECountState {
		/// <summary>
		/// 停止中.
		/// </summary>
		eStop = 0,
		/// <summary>
		/// 開始待ち.
		/// </summary>
		eWait,
		/// <summary>
		/// カウント中.
		/// </summary>
		eCount,
		/// <summary>
		/// 一時停止中.
		/// </summary>
		ePause,
	}

	public enum ECountType {
		/// <summary>
		/// アップカウント.
		/// </summary>
		eUp = 0,
		/// <summary>
		/// ダウンカウント.
		/// </summary>
		eDown = 1
	}

	/// <summary>
	/// Seconds given to SetCount: the start value for both directions.
	/// </summary>
	private float			m_CountTime = 0;					// タイマーのカウント時間.

	/// <summary>
	/// Down: the clock time at which the count hits 0. Up: m_CountTime minus the start time, so
	/// adding the clock gives the current value.
	/// </summary>
	private float			m_TargetTime = 0;					// タイマーの終了時間.

	private float			m_PauseTime = 0;					// ポーズが呼ばれた時間.

	private bool			m_IsUnscale		= false;			// タイマーのスケールフラグ.

	private ECountState		m_State = ECountState.eStop;		// カウント状態.

	private Action			m_CountUpdateFunc	= null;			// カウント更新時のコールドバック.

	private Action			m_CountFinishFunc	= null;			// カウント終了時のコールドバック.

	public ECountType		m_CountType		= ECountType.eDown;	// カウントの種類.

	private string			m_debugName = string.Empty;

	/// <summary>
	/// カウント状態の取得.
	/// </summary>
	public ECountState	State {
		get { return m_State; }
	}

	/// <summary>
	/// カウント更新中に実行される処理.
	/// </summary>
	public Action		CountUpdateFunc {
		get { return m_CountUpdateFunc; }
		set { m_CountUpdateFunc = value; }
	}

	/// <summary>
	/// カウント終了時に実行される処理.
	/// </summary>
	public Action		CountFinishFunc {
		get { return m_CountFinishFunc; }
		set { m_CountFinishFunc = value; }
	}

	/// <summary>
	/// Every time read goes through here, so m_IsUnscale chooses between Time.time and
	/// Time.unscaledTime for start, pause and resume alike.
	/// </summary>
	private float		NowTime {
		get { return m_IsUnscale ? Time.unscaledTime : Time.time; }
	}

	//-------------------------------------------------
	// 更新処理.
	//-------------------------------------------------
	void Update () {
		if( m_State == ECountState.eCount ) {
			if ( m_CountUpdateFunc != null ) {
				m_CountUpdateFunc();
			}

			// 時間を過ぎてたら、終了.
			if ( GetCount() <= 0f ) {
				if( !string.IsNullOrEmpty( m_debugName ) ) {
					VelveRix.DWDebug.Log( m_debugName + " : Finish" );
				}

				// The reset happens before the finish callback, so a SetCount or StartCount inside
				// the callback is not undone. ResetCount also clears m_debugName, so the log below
				// stays silent on that frame.
				ResetCount();

				if( m_CountFinishFunc != null ) {
					m_CountFinishFunc();
				}
			}

			if( !string.IsNullOrEmpty( m_debugName ) ) {
				VelveRix.DWDebug.Log( m_debugName + " : " + GetCount() + " / " + m_CountTime );
			}
		}
	}

	/// <summary>
	/// カウントのスタート.
	/// </summary>
	public void			StartCount() {
		// Only Wait can start, so SetCount must be called first, and a stopped or counting timer
		// ignores this.
		if( m_State != ECountState.eWait ) {
			return;
		}

		m_State = ECountState.eCount;

		if( m_CountType == ECountType.eDown ) {
			// Example: SetCount(30) and start at time 100 gives a target of 130; at 112 GetCount
			// returns 18.
			m_TargetTime = NowTime + m_CountTime;
		}
		else {
			// Example: SetCount(10) and start at time 100 gives -90; at 103 GetCount returns 13,
			// counting up from 10.
			m_TargetTime = - NowTime + m_CountTime;
		}

		if( !string.IsNullOrEmpty( m_debugName ) ) {
			VelveRix.DWDebug.Log( m_debugName + " : Start(" + m_CountTime + " sec)" );
		}
	}

	/// <summary>
	/// カウントの一時停止.
	/// </summary>
	public void PauseCount() {
		if( m_State != ECountState.eCount ) {
			return;
		}

		m_State = ECountState.ePause;

		if( !string.IsNullOrEmpty( m_debugName ) ) {
			VelveRix.DWDebug.Log(m_debugName + ": Pause");
		}

		// Recorded so that GetCount freezes at the pause moment and ResumeCount can measure the
		// paused span.
		m_PauseTime = NowTime;
	}

	/// <summary>
	/// カウントの再開.
	/// </summary>
	public void ResumeCount() {
		if( m_State != ECountState.ePause ) {
			return;
		}

		m_State = ECountState.eCount;

		if( !string.IsNullOrEmpty( m_debugName ) ) {
			VelveRix.DWDebug.Log( m_debugName + ": Resume" );
		}
		
		if( m_CountType == ECountType.eDown ) {
			// Down example: paused at 112 with target 130, resumed at 120, the target becomes 138,
			// so at 120 the count is still 18.
			m_TargetTime += NowTime - m_PauseTime;
		}
		else {
			// In up mode the anchor moves the other way, so the paused span is left out of the
			// elapsed time.
			m_TargetTime -= NowTime - m_PauseTime;
		}
		
		m_PauseTime = 0;
	}

	/// <summary>
	/// カウントのリセット.
	/// </summary>
	public void ResetCount() {
		if( !string.IsNullOrEmpty( m_debugName ) ) {
			VelveRix.DWDebug.Log( m_debugName + ": Reset" );
		}

		// Callbacks, count type and the scale flag survive a reset; only the state, times and
		// debug name are cleared.
		m_State			= ECountState.eStop;
		m_CountTime		= 0;
		m_TargetTime	= 0;
		m_debugName		= string.Empty;
	}

	/// <summary>
	/// カウント数の設定.
	/// </summary>
	/// <param name="_second">カウントする時間(秒).</param>
	/// <param name="_type">カウントタイプ.</param>
	/// <param name="_unscale">scale無視するかどうか.</param>
	/// <param name="_countStart">カウントを開始するかどうか.</param>
	/// <param name="_debugName">デバッグ名.</param>
	public void			SetCount( float _second, ECountType _type, bool _unscale = false, bool _countStart = false, string _debugName = "" ) {
		// Any current state, including Count, becomes Wait, so calling this restarts a running
		// timer.
		m_State = ECountState.eWait;

		m_CountType		= _type;
		m_CountTime		= _second;
		m_IsUnscale		= _unscale;
		m_debugName		= _debugName;

		if( !string.IsNullOrEmpty( m_debugName ) ) {
			VelveRix.DWDebug.Log( m_debugName + " : Set(" + _second + " sec)" );
		}

		if( _countStart ) {
			StartCount();
		}
	}

	/// <summary>
	/// カウント数の取得.
	/// </summary>
	public float GetCount() {
		float	return_value = 0.0f;

		if( m_CountType == ECountType.eDown ) {
			switch( m_State ) {
				case ECountState.eStop: return_value = 0.0f; break;
				case ECountState.eWait: return_value = m_CountTime; break;
				case ECountState.eCount: return_value = m_TargetTime - NowTime; break;
				case ECountState.ePause: return_value = m_TargetTime - m_PauseTime; break;
			}
		}
		else {
			switch( m_State ) {
				case ECountState.eStop: return_value = 0.0f; break;
				case ECountState.eWait: return_value = m_CountTime; break;
				case ECountState.eCount: return_value = m_TargetTime + NowTime; break;
				case ECountState.ePause: return_value = m_TargetTime + m_PauseTime; break;
			}
		}

		// Negative values are clamped to 0, so the finish check in Update fires on the first frame
		// at or past the end.
		return return_value >= 0 ? return_value : 0;
	}

	/// <summary>
	/// 規定の形にしたカウント数の取得.
	/// </summary>
	public string GetCountString( string _format = "HH:mm:ss" ) {
		int		sec 	= (int)GetCount();
		int		msec	= (int)( ( GetCount() - sec ) * 1000 );

		// Whole seconds plus milliseconds are added to the minimum DateTime and then formatted.
		// For example 3725.5 gives "01:02:05" with the default format. "HH" shows the hour of the
		// day, so 24 hours or more wraps around.
		TimeSpan		ts = new TimeSpan( 0, 0, 0, sec, msec );

		DateTime		d = new DateTime(0L);
		return d.Add(ts).ToString(_format);
	}
}
