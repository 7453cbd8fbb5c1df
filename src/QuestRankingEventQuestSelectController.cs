/*
 * Fills the ranking-event quest selection menu. SetData writes the event name, turns each quest
 * into a list item whose click callback is ItemClickFunc, picks the notice text by whether the
 * list is empty, and hands the banner data to the banner. ItemClickFunc writes the chosen quest id
 * into the shared QuestScene.Param before it opens the stage-info menu.
 */
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// ランキングイベントクエスト選択画面 制御クラス
/// </summary>
public class QuestRankingEventQuestSelectController : AppMenuBase
{
	/// <summary>
	/// イベントタイトル
	/// </summary>
	[SerializeField, DisplayName("イベントタイトル")]
	private UILabel m_EventTtitleLabel;
	
	/// <summary>
	/// アダプタ
	/// </summary>
	[SerializeField, DisplayName("アダプタ")]
	private ListItemAdapter m_Adapter;

	/// <summary>
	/// 注意文TopObj
	/// </summary>
	[SerializeField, DisplayName("注意文TopObj")]
	private GameObject m_AttentionTopObj;

	/// <summary>
	/// 注意文ラベル
	/// </summary>
	[SerializeField, DisplayName("注意文ラベル")]
	private UILabel m_AttentionLabel;
	
	/// <summary>
	/// バナー
	/// </summary>
	[SerializeField, DisplayName("バナー")]
	private CmnBanner m_Banner;
	
	/// <summary>
	/// バナーデータ
	/// </summary>
	private BannerData[] m_BannerDataList;
	
	
	
	#region セットアップ
	
	/// <summary>
	/// データ設定
	/// </summary>
	public void SetData(ResponseData_Ranking_EventInit _ranking_event, QuestData[] _quest_list, BannerData[] _banner_list)
	{
			// イベントタイトル
			if(m_EventTtitleLabel != null)
			{
			// Only the label is null-checked here; _ranking_event and its event_data are read
			// directly.
			m_EventTtitleLabel.SafeText( _ranking_event.event_data.name );
			}
		if(m_Adapter != null){
		// The list is cleared before the null check, so a null quest list still leaves the adapter
		// empty.
		m_Adapter.Clear ();
		}
		if(_quest_list == null)
		{
			// Returning here skips the notice and banner updates, so on a null list they keep
			// whatever an earlier call showed.
			return;
		}
		List<QuestQuestListItem.Data> itemList = new List<QuestQuestListItem.Data>();
		foreach(QuestData quest in _quest_list)
		{
			QuestQuestListItem.Data item = new QuestQuestListItem.Data();
			item.quest_data = quest;
			// Every item gets the same callback and tells it which quest was tapped by passing its
			// QuestData as the argument.
			item.click_func = ItemClickFunc;
			itemList.Add(item);
		}
		
		if(m_Adapter != null)
		{
		m_Adapter.Create( itemList.ToArray() );
		}
			// 注意文
			if(m_AttentionTopObj != null && m_AttentionLabel != null)
		{
			// An empty array, not a null one, reaches this branch and shows the no-quests text
			// 40120.
			if(_quest_list.Length == 0)
			{
				m_AttentionTopObj.SafeActive(true);
				m_AttentionLabel.SafeText( TextData.GetText( 40120 ) );
			}
			else
			{
				string text = TextData.GetText( 40121 );
				// The notice is hidden when text 40121 is null or empty, so the notice area shows
				// only when there is text to put in it.
				if(string.IsNullOrEmpty(text))
				{
					m_AttentionTopObj.SafeActive(false);
				}
				else
				{
					m_AttentionTopObj.SafeActive(true);
					m_AttentionLabel.SafeText( TextData.GetText( 40121 ) );
				}
			}
		}
			// バナー
		m_BannerDataList = _banner_list;
			if(m_Banner != null)
			{
			// The banner list is also kept in m_BannerDataList.
			m_Banner.SetData( m_BannerDataList );
			}
		}
	
	#endregion セットアップ
	
	#region コールバック
	
	/// <summary>
	/// アイテムボタン押下コールバック
	/// </summary>
	public void ItemClickFunc(QuestData _quest)
	{
			// 遊撃クエスト選択
			QuestScene.Param.select_quest_id = _quest.Master.quest_id;
		// The quest id is stored above before this call, so it is already set when the stage-info
		// menu opens.
		AppSceneBase.OpenMenu((int)QuestScene.MenuType.RankingEventStageInfo, true, true);
		}
	
	#endregion コールバック
}
