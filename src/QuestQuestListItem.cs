/*
 * Fills one row of the quest list from its Data, a quest plus a click callback, and passes taps to
 * that callback. The same Data type also feeds the event quest rows.
 */
using System;
using VelveRix;
using UnityEngine;

/// <summary>
/// クエスト一覧 アイテムオブジェクト
/// </summary>
public class QuestQuestListItem : DWBehaviour, IListItem
{
	/// <summary>
	/// Row payload built by QuestQuestSelectController.SetQuestList; click_func receives quest_data
	/// when the row is tapped.
	/// </summary>
	public class Data
	{
		public QuestData quest_data = null;
		public Action<QuestData> click_func = null;
	}

	[SerializeField]
	[DisplayName("属性アイコン")]
	private QuestAttributeIcon m_AttributeIcon;

	[SerializeField]
	[DisplayName("クエスト名ラベル")]
	private UILabel m_QuestNameLabel;

	[SerializeField]
	[DisplayName("残り時間ラベル")]
	private UILabel m_TimeLimitLabel;

	[SerializeField]
	[DisplayName("Newアイコン")]
	private GameObject m_NewObj;

	[SerializeField]
	[DisplayName("クリアアイコン(金)")]
	private GameObject m_ClearGoldObj;

	[SerializeField]
	[DisplayName("クリアアイコン(銀)")]
	private GameObject m_ClearSilverObj;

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
		if (m_Data == null)
		{
			return;
		}

		QuestData quest_data = m_Data.quest_data;
		if (quest_data == null)
		{
			return;
		}

		bool is_new = quest_data.IsNew;
		bool is_clear = quest_data.IsClear;
		bool is_complete = quest_data.IsComplete;

		// The three flags pick at most one icon. A new quest shows only the New icon, a cleared
		// and complete one the gold icon, and a cleared but incomplete one the silver icon. An
		// uncleared quest that is not new shows none.
		if (m_NewObj != null)
		{
			m_NewObj.SetActive(is_new);
		}

		if (m_ClearGoldObj != null)
		{
			m_ClearGoldObj.SetActive(!is_new && is_clear && is_complete);
		}

		if (m_ClearSilverObj != null)
		{
			m_ClearSilverObj.SetActive(!is_new && is_clear && !is_complete);
		}

		if (m_AttributeIcon != null)
		{
			m_AttributeIcon.SetData(quest_data.StageAttributeMasterList);
		}

		if (m_QuestNameLabel != null)
		{
			m_QuestNameLabel.SafeText(quest_data.Master.name);
		}

		if (m_TimeLimitLabel != null)
		{
			// The time-limit label is always cleared for these rows.
			m_TimeLimitLabel.SafeText(string.Empty);
		}
	}

	public void OnItemHide(int index, object item, ListItemAdapter adapter)
	{
	}

	public void OnItemRelease(int index, object item, ListItemAdapter adapter)
	{
	}
}
