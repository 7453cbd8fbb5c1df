/*
 * Runs two countdown gauges, one for the leader and one for the friend, against the
 * BattleManager's battleTime. SetData must be called first, because UpdateData does nothing
 * without the manager. StartTimer records the start time and reactivates the object. Each Update
 * then adds the elapsed time to the m_Timer offset, fills each gauge with its remaining fraction
 * and rotates its arrow. Pause and Resume only gate Update; elapsed time is always measured from
 * the recorded battleTime.
 */
using UnityEngine;
using VelveRix;

public class BattleSecondsGaugeController : DWBehaviour
{
	[DisplayName("ゲージ")]						[SerializeField][BeginGroup("リーダー用")]	private UISprite		m_Gauge;		// ゲージ
	[DisplayName("矢印")]						[SerializeField][EndGroup]					private UISprite		m_Arrow;		// 矢印
	[DisplayName("ゲージ(Friend)")]				[SerializeField][BeginGroup("フレンド用")]	private UISprite		m_GaugeFriend;	// ゲージ
	[DisplayName("矢印(Friend)")]				[SerializeField][EndGroup]					private UISprite		m_ArrowFriend;	// 矢印

	private BattleManager m_Battle;
	private float m_StartTimer;	// 開始時間
	private float m_Timer;		// 時間
	private float m_MaxTimer;	// 最大時間
	private float m_MaxTimerFriend;	// 最大時間
	private bool m_PlayEnable;	// 再生中

	public void SetData(BattleManager battle)
	{
		m_Battle = battle;
		m_PlayEnable = false;

		SetTimer(0);
		SetMaxTimer(0);
		SetMaxTimerFriend(0);
	}

	public void StartTimer(float tm)
	{
		// m_Timer is time already used; it is added to the span measured from this battleTime.
		m_StartTimer = m_Battle.battleTime;
		m_Timer = tm;
		m_PlayEnable = true;

		this.gameObject.SafeActive(true);

		UpdateData();
	}

	public void SetTimer(float tm)
	{
		m_Timer = tm;
	}

	public void SetMaxTimer(float maxTm)
	{
		m_MaxTimer = maxTm;
	}

	public void SetMaxTimerFriend(float maxTm)
	{
		m_MaxTimerFriend = maxTm;
	}

	// バトルが一時停止した際に呼ばれる
	public void Pause()
	{
		m_PlayEnable = false;
	}

	// バトルが再開された際に呼ばれる
	public void Resume()
	{
		m_PlayEnable = true;
	}

	public void Update()
	{
		if(!m_PlayEnable)
		{
			return;
		}

		UpdateData();
	}

	public void UpdateData()
	{
		if(m_Battle == null)
		{
			return;
		}

		float tm = (m_Battle.battleTime - m_StartTimer);

		// プレイヤー
		float rate = 0;
		if(m_MaxTimer != 0)
		{
			// With m_Timer 2, 3 seconds elapsed and a maximum of 10, the rate is 1 - 5/10 = 0.5,
			// giving a half fill and a 180-degree arrow. A maximum of 0 leaves the rate at 0.
			rate = 1 - ((m_Timer + tm) / m_MaxTimer);
		}
		if(rate <= 0)
		{
			rate = 0;
		}
		else if(rate > 1)
		{
			rate = 1;
		}
		if(m_Gauge != null)
		{
			m_Gauge.fillAmount = rate;
		}
		if(m_Arrow != null)
		{
			m_Arrow.transform.SetLocalEulerAnglesZ(rate * 360);
		}

		// フレンド
		float rateFriend = 0;
		if(m_MaxTimerFriend != 0)
		{
			rateFriend = 1 - ((m_Timer + tm) / m_MaxTimerFriend);
		}
		if(rateFriend <= 0)
		{
			rateFriend = 0;
		}
		else if(rateFriend > 1)
		{
			rateFriend = 1;
		}
		if(m_GaugeFriend != null)
		{
			m_GaugeFriend.fillAmount = rateFriend;
		}
		if(m_ArrowFriend != null)
		{
			m_ArrowFriend.transform.SetLocalEulerAnglesZ(rateFriend * 360);
		}

		// Swaps depths so that the gauge with the smaller remaining rate has the higher depth of
		// the two.
		if(rate >= rateFriend)
		{
			if(m_Gauge.depth > m_GaugeFriend.depth)
			{
				int depth = m_Gauge.depth;
				m_Gauge.depth = m_GaugeFriend.depth;
				m_GaugeFriend.depth = depth;
			}
		}
		else
		{
			if(m_Gauge.depth < m_GaugeFriend.depth)
			{
				int depth = m_Gauge.depth;
				m_Gauge.depth = m_GaugeFriend.depth;
				m_GaugeFriend.depth = depth;
			}
		}

		// The object turns itself off once both gauges are empty; StartTimer turns it back on.
		if(rate <= 0 && rateFriend <= 0)
		{
			this.gameObject.SafeActive(false);
		}
	}
}
