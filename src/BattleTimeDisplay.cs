/*
 * Drives a seconds-and-hundredths readout and a circular gauge from a timer component, and shows a
 * non-positive countdown as infinity instead. SetCount registers CountUpdateFunc as the timer's
 * update callback and draws once right away. After that, the timer calls it to redraw the labels
 * and the gauge. While infinity is shown, StartCount, PauseCount, ResumeCount and ResetCount do
 * nothing until SetCount is called again with a positive time or an up count. Pausing and resuming
 * also freeze and unfreeze the seconds label's slide animation.
 */
using UnityEngine;
using System;
using VelveRix;
using LoadStateType = SceneLoadState.StateType;

/// <summary>
/// カウントダウン表示
/// </summary>
public class BattleTimeDisplay : DWBehaviour
{
	[SerializeField, DisplayName("秒ラベル")] private UILabel m_SecLabel;	// スライドアニメ付
	[SerializeField, DisplayName("ミリ秒ラベル")] private UILabel m_MilliSecLabel;	// スライドアニメ付

	[SerializeField, DisplayName("円形ゲージ")] private CmnGaugeGroup m_Gauge;

	[SerializeField, DisplayName("タイマー")] private CmnTimer m_Timer;	// タイマー
	/// <summary>
	/// Total time passed to SetCount, used as the gauge's maximum.
	/// </summary>
	private float m_CountSec;								// セットする残り時間

	private Animation m_SecAnimation;
	/// <summary>
	/// Whole seconds shown on the previous refresh, compared to detect when a second changes so the
	/// alert sound plays.
	/// </summary>
	private float		m_OldSecValue;

	private bool		m_InfinityEnable;					// 無限表示になっているか

	// 残り時間
	public float TimeLeft { get { return (m_Timer != null) ? m_Timer.GetCount() : 0; } }

	// カウント状態
	public CmnTimer.ECountState State { get { return (m_Timer != null) ? m_Timer.State : CmnTimer.ECountState.eStop; } }

	// カウント中かどうか
	public bool IsPause { get { return State == CmnTimer.ECountState.ePause; } }

	// 無限表示かどうか
	public bool IsInfinity { get { return m_InfinityEnable; } }

	/// <summary>
	/// 初期化
	/// </summary>
	public void Awake()
	{
		// Animation taken from the seconds label's children; it may be null, and every use checks
		// for that.
		m_SecAnimation = m_SecLabel.GetComponentInChildren<Animation>();
	}

	/// <summary>
	/// カウントするタイマーを設定
	/// </summary>
	public void SetCount( float _sec, CmnTimer.ECountType _type, bool _unscale = false, bool _countStart = false )
	{
		// 特別処理：無限表示
		if( _sec <= 0 && _type == CmnTimer.ECountType.eDown ) {
			m_InfinityEnable = true;
			m_SecLabel.text = "∞";
			m_MilliSecLabel.text = string.Empty;

			PauseAnimation();

			return;
		}

		m_InfinityEnable = false;

		if( m_Timer != null ) {
			m_CountSec = _sec;
			m_OldSecValue = _sec;

			// The callback is set before the timer's SetCount so later ticks reach this display;
			// the direct call draws the starting value without waiting for a tick.
			m_Timer.CountUpdateFunc = CountUpdateFunc;
			m_Timer.SetCount( _sec, _type, _unscale, _countStart, string.Empty );
			CountUpdateFunc();
		}
	}

	/// <summary>
	/// カウント開始
	/// </summary>
	public void StartCount()
	{
		// 特別処理：無限表示
		if( m_InfinityEnable ) {
			return;
		}

		if( m_Timer != null ) {
			m_Timer.StartCount();
		}
	}

	/// <summary>
	/// カウントポーズ
	/// </summary>
	public void PauseCount()
	{
		// 特別処理：無限表示
		if( m_InfinityEnable ) {
			return;
		}

		if( m_Timer != null ) {
			m_Timer.PauseCount();
		}

		PauseAnimation();
	}
	
	/// <summary>
	/// カウント再開
	/// </summary>
	public void ResumeCount()
	{
		// 特別処理：無限表示
		if( m_InfinityEnable ) {
			return;
		}

		if( m_Timer != null ) {
			m_Timer.ResumeCount();
		}

		ResumeAnimation();
	}
	
	/// <summary>
	/// カウントリセット
	/// </summary>
	public void ResetCount()
	{
		// 特別処理：無限表示
		if( m_InfinityEnable ) {
			return;
		}

		if( m_Timer != null ) {
			m_Timer.ResetCount();

			// Redraws at once so the labels show the reset value.
			CountUpdateFunc();
		}
	}

	//----------------------------------------------------------------
	// タイマー
	//----------------------------------------------------------------

	// カウント更新
	private void CountUpdateFunc()
	{
		if( m_Timer == null ) {
			return;
		}

		// タイマー表示更新
		var count = m_Timer.GetCount();
		var sec   = (int)Math.Truncate( count );
		// Example: count 7.456 gives sec 7 and msec 45 (the fraction is truncated), shown as "07"
		// and "45".
		var msec  = (int)( ( count - sec ) * 100f );

		var secText  = string.Format( "{0:D2}", sec );
		var msecText = string.Format( "{0:D2}", msec );

		// ダウンカウント時の特別処理
		if( m_Timer.m_CountType == CmnTimer.ECountType.eDown && m_Timer.GetCount() <= 10f ) {
			secText  = "[FF0000]" + secText + "[-]";
			msecText = "[FF0000]" + msecText + "[-]";

			if( m_SecAnimation != null ) {
				m_SecAnimation.Play();
			}

			// The sound plays once per change of whole second; the voice alert plays once, when
			// the display reaches 9.
			if( sec != m_OldSecValue ) {
				SEPlayer.Play( "SE_SE_0017", 1f, 1f, null );

				if( sec == 9 ) {
					var scene = SceneManager.CurrentScene as BattleScene;
					if( scene != null ) {
						scene.PlayLeaderVoice( VoiceType.TIME_ALERT );
					}
				}
			}
		}

		m_SecLabel.text      = secText;
		m_MilliSecLabel.text = msecText;

		m_OldSecValue = sec;

		// The gauge gets the current count against the total set in SetCount.
		m_Gauge.SetValue( m_Timer.GetCount(), m_CountSec );
	}

	/// <summary>
	/// アニメーション一時停止
	/// </summary>
	private void PauseAnimation()
	{
		if( m_SecAnimation != null ) {
			foreach( AnimationState state in m_SecAnimation ) {
				// Speed 0 halts each clip in place without resetting its time; ResumeAnimation
				// sets it back to 1.
				state.speed = 0;
			}
		}
	}

	/// <summary>
	/// アニメーション再開
	/// </summary>
	private void ResumeAnimation()
	{
		if( m_SecAnimation != null ) {
			foreach( AnimationState state in m_SecAnimation ) {
				state.speed = 1;
			}
		}
	}
}
