/*
 * Animates an experience gauge from a starting value to a target, raising the level each time the
 * gauge fills. SetData stores the values, draws the starting gauge and resets the shared static
 * sound state. Play starts the first segment; the gauge then calls ProgressStopFunc as each
 * segment ends, which either advances a level and starts the next segment from zero or ends
 * playback. Skip jumps straight to the final level and gauge. Static fields shared by all
 * instances coordinate the looping experience sound and the level-up sound across gauges animating
 * together.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// 経験値UP.
/// </summary>
/// <remarks>
/// 経験値ゲージの用い、現在の経験値から目標経験値までのゲージアニメーションと、
/// ゲージから溢れた際のレベルアップアニメーションが一緒に行われます。
/// </remarks>
public class CmnExpUp : DWBehaviour
{
	[SerializeField]
	[DisplayName("経験値ゲージ")]
	private CmnGaugeGroup m_ExpGauge;
	[SerializeField]
	[DisplayName("NEXTラベル")]
	private UILabel m_NextLabel;
	[BeginGroup("レベルラベル")]
	[SerializeField]
	[DisplayName("変化前レベルラベル")]
	private UILabel m_BeforeLevelLabel;
	[SerializeField]
	[EndGroup]
	[DisplayName("変化後レベルラベル")]
	private UILabel m_CurrentLevelLabel;
	[BeginGroup("レベルアップ")]
	[SerializeField]
	[DisplayName("レベルアップbase")]
	private GameObject m_LevelUpBase;
	[SerializeField]
	[DisplayName("レベルアップアニメーション")]
	[EndGroup]
	private Animation m_LevelUpAnim;

	private int m_ItemId;
	private int m_BeforeExp;
	private int m_BeforeLevel;
	private int m_TargetExp;
	private int m_MaxLevel;
	private int m_StartAnimExp;
	private int m_CurrentLevel;

	private bool m_IsPlaying = false;
	private bool m_IsExpSoundPlaying = false;
	/// <summary>
	/// Held for one frame, so level-ups on several instances in the same frame play the sound once.
	/// </summary>
	private static bool s_IsLevelUpSoundPlaying = false;

	/// <summary>
	/// Sound objects returned through the experience sound callback; they are stopped one at a time
	/// once no instance is still playing.
	/// </summary>
	private static Queue<Sound.SoundObject> s_GetExpSoundObjQueue;
	/// <summary>
	/// Counts experience sound requests whose callback has not yet run. A value above 1 inside the
	/// callback means a newer request is pending.
	/// </summary>
	private static int s_GetExpSoundPlayOrder = 0;

	/// <summary>
	/// One flag per instance that has started or stopped the experience sound. m_PlayingIndex is
	/// this instance's slot, and stays -1 until the instance registers.
	/// </summary>
	private static List<bool> s_GetExpAnimPlayingList;
	private int m_PlayingIndex = -1;
	private static bool IsGetExpPlayingAny
	{
		get
		{
			if(s_GetExpAnimPlayingList == null)
			{
				return false;
			}

			foreach(bool is_playing in s_GetExpAnimPlayingList)
			{
				if(is_playing)
				{
					return true;
				}
			}

			return false;
		}
	}

	public bool IsPlaying
	{
		get
		{
			return (m_IsPlaying && m_ExpGauge.IsPlaying) || (m_LevelUpAnim != null && m_LevelUpAnim.isPlaying);
		}
	}

	/// <summary>
	/// データセット.
	/// </summary>
	/// <param name="_item_id">アイテムID.</param>
	/// <param name="_before_exp">変化前経験値.</param>
	/// <param name="_before_level">変化前レベル.</param>
	/// <param name="_target_exp">変化後経験値.</param>
	/// <param name="_max_level">Max level.</param>
	public void SetData(int _item_id, int _before_exp, int _before_level, int _target_exp, int _max_level = 0)
	{
		m_ItemId = _item_id;
		// m_ItemId is stored before the check, so a nonpositive id also makes Play and Skip do
		// nothing.
		if(m_ItemId <= 0)
		{
			return;
		}

		m_BeforeExp		= _before_exp;
		m_BeforeLevel	= _before_level;
		m_TargetExp		= _target_exp;
		m_MaxLevel		= _max_level;
		m_CurrentLevel	= m_BeforeLevel;

		LevelSetMaster current_level_master = this.GetCurrentLevelMaster();
		if(current_level_master == null)
		{
			return;
		}

		// Gauge values are relative to the current level. Example: exp_from 100, exp_to 250 and
		// 130 exp give a start of 30 and a maximum of 150. The maximum is 0 unless m_MaxLevel is
		// above the current level, which includes the default of 0.
		m_StartAnimExp = m_BeforeExp - current_level_master.exp_from;
		if(m_ExpGauge != null)
		{
			int max_exp = m_MaxLevel > m_CurrentLevel ? current_level_master.exp_to - current_level_master.exp_from : 0;

			// Registered before drawing so the gauge reports each stopped segment back; this is
			// what drives the level-up chain.
			m_ExpGauge.ProgressStopFunc = ProgressStopFunc;
			m_ExpGauge.SetValue(m_StartAnimExp, max_exp);
		}

		if(m_LevelUpBase != null)
		{
			m_LevelUpBase.SafeActive(false);
		}

		if(m_NextLabel != null)
		{
			m_NextLabel.SafeText(TextData.GetText(50303));
		}

		this.SetLevelDisp();

		m_IsPlaying = false;
		m_IsExpSoundPlaying = false;
		s_IsLevelUpSoundPlaying = false;
		m_PlayingIndex = -1;
		// These static collections are replaced here, so SetData on any instance discards the
		// registrations of the others. Every gauge must therefore be set up before any of them
		// plays.
		s_GetExpAnimPlayingList = new List<bool>();
		s_GetExpSoundPlayOrder = 0;
		s_GetExpSoundObjQueue = new Queue<Sound.SoundObject>();
	}

	/// <summary>
	/// 再生.
	/// </summary>
	public void Play()
	{
		if(m_ItemId <= 0)
		{
			return;
		}

		m_IsPlaying = true;

		this.StartExpAnim();
	}

	/// <summary>
	/// スキップ.
	/// </summary>
	public void Skip()
	{
		if(m_ItemId <= 0)
		{
			return;
		}

		// Unhooked so that finishing the gauge below cannot start another level-up step.
		m_ExpGauge.ProgressStopFunc = null;

		if(m_LevelUpAnim != null)
		{
			m_LevelUpAnim.gameObject.SafeActive(false);
		}

		bool is_level_up = false;

		LevelSetMaster current_level_master = null;
		while(true)
		{
			current_level_master = this.GetCurrentLevelMaster();
			if(current_level_master == null)
			{
				return;
			}

			// Here m_MaxLevel 0 means no cap. Example: with level ends at 250 and 400 and a target
			// of 420, the loop advances two levels and stops at the level whose exp_to exceeds
			// 420.
			if(current_level_master.exp_to <= m_TargetExp && (m_MaxLevel == 0 || m_CurrentLevel + 1 <= m_MaxLevel))
			{
				++m_CurrentLevel;
				is_level_up = true;
			}
			else
			{
				break;
			}
		}

		this.StopGetExpSound();

		if(is_level_up)
		{
			this.StartLevelUpAnim();
			this.SetLevelDisp();
		}

		int exp_gauge_max_exp = m_MaxLevel > m_CurrentLevel ? current_level_master.exp_to - current_level_master.exp_from : 0;

		int exp_gauge_exp = m_TargetExp - current_level_master.exp_from;
		// Clamped to the level's span, so the gauge never overflows, including at the cap where
		// the span is 0.
		if(exp_gauge_exp > exp_gauge_max_exp)
		{
			exp_gauge_exp = exp_gauge_max_exp;
		}

		m_ExpGauge.SetValue(exp_gauge_exp, exp_gauge_max_exp);
		m_IsPlaying = false;
	}

	/// <summary>
	/// 経験値アニメ開始処理.
	/// </summary>
	void StartExpAnim()
	{
		LevelSetMaster current_level_master = this.GetCurrentLevelMaster();
		if(current_level_master == null)
		{
			return;
		}

		int exp_gauge_max_exp = m_MaxLevel > m_CurrentLevel ? current_level_master.exp_to - current_level_master.exp_from : 0;

		m_ExpGauge.SetValue(m_StartAnimExp, exp_gauge_max_exp);

		int exp_gauge_exp = m_TargetExp - current_level_master.exp_from;
		if(exp_gauge_exp > exp_gauge_max_exp)
		{
			exp_gauge_exp = exp_gauge_max_exp;
		}

		// If the target lies beyond this level's exp_to, the gauge stops at full and
		// ProgressStopFunc carries on into the next level.
		m_ExpGauge.SetTarget(exp_gauge_exp, exp_gauge_max_exp, 0.8f);

		// No sound is played when the gauge does not rise.
		if(exp_gauge_exp > m_StartAnimExp)
		{
			this.PlayGetExpSound();
		}
	}

	/// <summary>
	/// レベルアップアニメーション開始処理.
	/// </summary>
	void StartLevelUpAnim()
	{
		if(m_LevelUpAnim != null)
		{
			m_LevelUpBase.SafeActive(true);
			m_LevelUpAnim.Play();
			// Unity cannot start a coroutine on an inactive GameObject, so in that case the
			// animation plays without the sound.
			if(this.gameObject.activeSelf)
			{
				StartCoroutine(PlayLevelUpSound());
			}
		}
	}

	/// <summary>
	/// レベルアップ時のSE.
	/// </summary>
	/// <returns>The level up sound.</returns>
	IEnumerator PlayLevelUpSound()
	{
		if(s_IsLevelUpSoundPlaying == false)
		{
			s_IsLevelUpSoundPlaying = true;

			SEPlayer.Play("SE_SE_0051");

			yield return new WaitForEndOfFrame();

			s_IsLevelUpSoundPlaying = false;
		}
	}

	private void PlayGetExpSound()
	{
		if(m_IsExpSoundPlaying == false)
		{
			m_IsExpSoundPlaying = true;

			// The looping sound starts only when no instance is marked as playing, so gauges
			// animating together share one sound.
			if(CmnExpUp.IsGetExpPlayingAny == false)
			{
				if(m_PlayingIndex < 0)
				{
					s_GetExpAnimPlayingList.Add(true);
					m_PlayingIndex = s_GetExpAnimPlayingList.Count - 1;
				}
				else
				{
					s_GetExpAnimPlayingList[m_PlayingIndex] = true;
				}

				++s_GetExpSoundPlayOrder;
				
				SEPlayer.Play("SE_SE_0052", true, 1.0f, 1.0f, (Sound.SoundObject snd) =>
				{
					// The sound is stopped at once if this instance has already stopped or a newer
					// request is pending; otherwise it is queued for StopGetExpSound.
					if(m_IsExpSoundPlaying == false || s_GetExpSoundPlayOrder > 1)
					{
						snd.Stop();
					}
					else
					{
						s_GetExpSoundObjQueue.Enqueue(snd);
					}
					--s_GetExpSoundPlayOrder;
				});
			}
		}
	}

	private void StopGetExpSound()
	{
		if(m_IsExpSoundPlaying)
		{
			if(m_PlayingIndex < 0)
			{
				s_GetExpAnimPlayingList.Add(false);
				m_PlayingIndex = s_GetExpAnimPlayingList.Count - 1;
			}
			else
			{
				s_GetExpAnimPlayingList[m_PlayingIndex] = false;
			}
			m_IsExpSoundPlaying = false;

			// The oldest queued sound is stopped only once every instance has stopped, and only
			// one is stopped per call.
			if(CmnExpUp.IsGetExpPlayingAny == false)
			{
				if(0 < s_GetExpSoundObjQueue.Count)
				{
					Sound.SoundObject queue = s_GetExpSoundObjQueue.Dequeue();
					if(queue.gameObject.activeSelf)
					{
						queue.Stop();
					}
				}
			}
		}
	}
	/// <summary>
	/// レベル表示設定.
	/// </summary>
	void SetLevelDisp()
	{
		if(m_BeforeLevelLabel != null)
		{
			m_BeforeLevelLabel.SafeText(m_BeforeLevel.ToString());
		}

		if(m_CurrentLevelLabel != null)
		{
			m_CurrentLevelLabel.SafeText(m_CurrentLevel.ToString());
		}
	}

	void ProgressStopFunc()
	{
		// Called by the gauge as each segment ends. Trace: start at 130 in a 100–250 level, target
		// 420, cap not reached. The gauge fills 30→150, levels up, fills 0→150, levels up, fills
		// 0→20, then playback ends with m_IsPlaying false.
		StopGetExpSound();

		// レベルアップアニメーション中にゲージが最後まで伸びきった状態で止まった際は、ここを通る
		LevelSetMaster current_level_master = this.GetCurrentLevelMaster();
		if(current_level_master == null)
		{
			return;
		}

		if(current_level_master.exp_to <= m_TargetExp && (m_MaxLevel == 0 || m_CurrentLevel + 1 <= m_MaxLevel))
		{
			++m_CurrentLevel;
			this.StartLevelUpAnim();
			this.SetLevelDisp();
			m_StartAnimExp = 0;
			this.StartExpAnim();
		}
		else
		{
			m_IsPlaying = false;
		}
	}

	LevelSetMaster GetCurrentLevelMaster()
	{
		ItemMaster item_master = MasterDataManager.GetItemMaster(m_ItemId);
		if(item_master == null)
		{
			return null;
		}

		// Category 401 is looked up through the unit master and every other category through the
		// equipment master, both by level set id and m_CurrentLevel.
		if(item_master.category == 401)
		{
			UnitMaster unit_master = MasterDataManager.GetUnitMaster(m_ItemId);
			return MasterDataManager.GetUnitLevelSetMaster(unit_master.level_set_id, m_CurrentLevel);
		}
		else
		{
			EquipMaster equip_master = MasterDataManager.GetEquipMaster(m_ItemId);
			return MasterDataManager.GetEquipLevelSetMaster(equip_master.level_set_id, m_CurrentLevel);
		}
	}
}
