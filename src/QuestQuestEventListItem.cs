/*
 * Fills one row of the event quest list from a QuestQuestListItem.Data: quest name, banner and end
 * time. When the quest has a ranking event bonus, it also shows a badge with the bonus rate and a
 * countdown to the bonus end. Taps are passed to the row's click_func with its quest.
 */
using System;
using VelveRix;
using UnityEngine;

public class QuestQuestEventListItem : DWBehaviour, IListItem
{
	[SerializeField]
	[DisplayName("クエスト名ラベル")]
	private UILabel m_QuestNameLabel;

	[SerializeField]
	[DisplayName("バナーテクスチャ")]
	private UITexture m_BannerTexture;

	[SerializeField]
	[DisplayName("残り時間ラベル")]
	private UILabel m_TimeLimitLabel;

	[Serializable]
	private class BadgeDisplayGroup
	{
		[SerializeField]
		[DisplayName("ベースオブジェクト")]
		private GameObject m_Base;
		[SerializeField]
		[DisplayName("内容ラベル")]
		private UILabel m_ContentLabel;
		[SerializeField]
		[DisplayName("残り時間")]
		private CmnTimerText m_TimerText;

		public void SafeActive(bool _active)
		{
			if (m_Base != null)
			{
				m_Base.SafeActive(_active);
			}
		}

		public void SetData(string _content, int _end_timestamp)
		{
			if (null != m_ContentLabel)
			{
				m_ContentLabel.SafeText(_content);
			}

			if (null != m_TimerText)
			{
				m_TimerText.SetData(_end_timestamp, string.Empty, SetLeftTimeText);
			}
		}

		private void SetLeftTimeText()
		{
			// Passed as the timer's callback in SetData. Remaining seconds are rounded up to whole
			// minutes, so 61 s shows 2 and 60 s shows 1. At zero or below, the badge hides itself.
			int time_sec = m_TimerText.GetCount();
			if (time_sec <= 0)
			{
				SafeActive(false);
				return;
			}

			int time_min = Mathf.CeilToInt((float)time_sec / (float)60);
			m_TimerText.Label.SafeText(TextData.GetText(40106, time_min));
		}
	}

	[SerializeField]
	[DisplayName("バッジ表示")]
	private BadgeDisplayGroup m_Badge;

	// 内部変数
	private QuestQuestListItem.Data m_Data;

	public void OnClickFunc()
	{
		if (m_Data != null && m_Data.click_func != null)
		{
			m_Data.click_func(m_Data.quest_data);
		}
	}

	public void OnItemShow(int index, object item, ListItemAdapter adapter)
	{
		m_Data = item as QuestQuestListItem.Data;
		// Without data or a quest, nothing is updated and the row keeps what it showed before.
		if (m_Data == null || m_Data.quest_data == null)
		{
			return;
		}
		QuestData quest_data = m_Data.quest_data;

		if (m_QuestNameLabel != null)
		{
			m_QuestNameLabel.SafeText(quest_data.Master.name);
		}

		if (m_BannerTexture != null)
		{
			AppUtil.ChangeBannerTexture(m_BannerTexture, quest_data.Master.resource);
		}

		if (m_TimeLimitLabel != null)
		{
			m_TimeLimitLabel.SafeText(quest_data.Master.valid_to.UnixTimeFormat(TextData.GetText(40103)));
		}

		if (m_Badge != null)
		{
			RankingEventBonus bonus_data = quest_data.RankingEventBonus;
			// Quests without a bonus only hide the badge.
			if (bonus_data == null)
			{
				m_Badge.SafeActive(false);
				return;
			}

			m_Badge.SafeActive(true);
			m_Badge.SetData(TextData.GetText(40104, bonus_data.rate), bonus_data.valid_to);
		}
	}

	public void OnItemHide(int index, object item, ListItemAdapter adapter)
	{
	}

	public void OnItemRelease(int index, object item, ListItemAdapter adapter)
	{
	}
}
