/*
 * SetData builds the event list and wires the cycle button, whose change callback runs
 * SelectEvent. SelectEvent finds that event's range starts and sets up one tab per adjacent pair.
 * SelectRange highlights the tab, clears the list and requests that rank span from the short or
 * the event ranking API, according to the view type. SetRanking then fills the list and the
 * player's own row from the response.
 */
using System.Collections.Generic;
using UnityEngine;
using VelveRix;

/// <summary>
/// Ranking detail: the users of one rank range of an event, fetched from the server, and the
/// player's own rank. The tabs pick a range (from one range start to just before the next); the
/// cycle button picks the event, the current one first and then the past ones.
/// </summary>
public class CmnRankingDialog : AppDialogBase
{
	public enum ViewType
	{
		eShort,
		eRankingEvent,
	}

	[SerializeField]
	[DisplayName("ランキングアダプタ")]
	private ListItemAdapter m_Adapter;

	[SerializeField]
	[DisplayName("自分の順位")]
	private CmnRankingUser m_MyRanking;

	[SerializeField]
	[DisplayName("順位範囲タブ")]
	private CmnButtonTabDisplay[] m_RangeTabs = new CmnButtonTabDisplay[0];

	[SerializeField]
	[DisplayName("イベント切替ボタン")]
	private CmnCycleButton m_EventButton;

	private ViewType m_ViewType;
	private RankingRange[] m_RangeList;
	private int m_EventId;
	private int[] m_Ranges = new int[0];

	public void SetData(ViewType view_type, int event_id, RankingRange[] rank_range_list, int[] past_event_id_list = null)
	{
		m_ViewType = view_type;
		m_RangeList = rank_range_list ?? new RankingRange[0];

		List<CmnCycleButton.CycleData> events = new List<CmnCycleButton.CycleData>();
		// The given event is always entry 0, and past ids equal to it are skipped so it is not
		// listed twice.
		events.Add(new CmnCycleButton.CycleData(event_id, event_id.ToString()));
		if (past_event_id_list != null)
		{
			foreach (int id in past_event_id_list)
			{
				if (id != event_id)
				{
					events.Add(new CmnCycleButton.CycleData(id, id.ToString()));
				}
			}
		}
		if (m_EventButton != null)
		{
			m_EventButton.gameObject.SafeActive(1 < events.Count);
			m_EventButton.SetData(events.ToArray());
			// The callback is set before SetIndex(0) because SetIndex is what calls it, and that
			// call selects the first event. Without a cycle button the event is selected directly.
			m_EventButton.OnChangeFunc = (data) => SelectEvent(data.type);
			m_EventButton.SetIndex(0);
		}
		else
		{
			SelectEvent(event_id);
		}
	}

	private void SelectEvent(int event_id)
	{
		m_EventId = event_id;
		RankingRange range = System.Array.Find(m_RangeList, r => r != null && r.event_id == event_id);
		m_Ranges = (range != null && range.range_list != null) ? range.range_list : new int[0];
		for (int i = 0; i < m_RangeTabs.Length; i++)
		{
			// Tab i needs a next start to end on: starts [1, 11, 101] make tab 0 "1-10" and tab 1
			// "11-100", and all further tabs are hidden.
			bool visible = (i + 1 < m_Ranges.Length);
			m_RangeTabs[i].gameObject.SafeActive(visible);
			if (visible)
			{
				m_RangeTabs[i].SetData(i, m_Ranges[i] + "-" + (m_Ranges[i + 1] - 1), SelectRange);
			}
		}
		SelectRange(0);
	}

	private void SelectRange(int index)
	{
		for (int i = 0; i < m_RangeTabs.Length; i++)
		{
			m_RangeTabs[i].SetActive(i == index);
		}
		if (m_Adapter != null)
		{
			m_Adapter.Clear();
		}
		// With no span for this index, the list stays cleared and no request is sent.
		if (m_Ranges.Length <= index + 1)
		{
			return;
		}
		int start = m_Ranges[index];
		int end = m_Ranges[index + 1] - 1;
		if (m_ViewType == ViewType.eShort)
		{
			RequestData_Short_RankingRanking req = new RequestData_Short_RankingRanking();
			req.event_id = m_EventId;
			req.page_start = start;
			req.page_end = end;
			AppHttpRequest.Send<ResponseData_Short_RankingRanking>(APINames.SHORT_RANKING_RANKING, req, (response) => SetRanking(response.ranking_user_list_group));
		}
		else
		{
			RequestData_Ranking_EventRanking req = new RequestData_Ranking_EventRanking();
			req.event_id = m_EventId;
			req.page_start = start;
			req.page_end = end;
			AppHttpRequest.Send<ResponseData_Ranking_EventRanking>(APINames.RANKING_EVENT_RANKING, req, (response) => SetRanking(response.ranking_user_list_group));
		}
	}

	private void SetRanking(RankingUserListGroup group)
	{
		if (group == null)
		{
			return;
		}
		// Convert runs before RankingDataList and MyRankingData are read.
		group.Convert();
		if (m_Adapter != null && group.RankingDataList != null)
		{
			m_Adapter.Create(group.RankingDataList);
		}
		if (m_MyRanking != null)
		{
			m_MyRanking.gameObject.SafeActive(group.MyRankingData != null);
			if (group.MyRankingData != null)
			{
				m_MyRanking.SetData(group.MyRankingData);
			}
		}
	}

	public void OnClickClose()
	{
		Close();
	}
}
