/*
 * Drives the ranking-event top menu. SetData stores the event response, sets shared ParamData
 * fields, and fills the name, banner, own-rank panel and buttons. It works out the next point
 * reward through the two SetNextReward overloads and switches between the open and finished views
 * by schedule_type. It also shows the event info dialog once per event id and records that event
 * id in save data. The OnCreate methods receive linked prefab instances and keep their components
 * in fields. The click handlers read m_RankingEventData and m_UserRank, so they rely on SetData
 * having run first. The next button either calls the entry API and relabels itself, or loads the
 * quest list and then opens the quest select menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// クエスト ランキングイベント Top 制御クラス
/// </summary>
public class QuestRankingEventTopController : AppMenuBase
{
	
	/// <summary>
	/// イベント名ラベル
	/// </summary>
	[SerializeField, DisplayName("イベント名"),]
	private UILabel m_EventNameLabel;
	/// <summary>
	/// バナー(link)
	/// </summary>
	[SerializeField, DisplayName("バナー(link)"),]
	private CmnBigBannerPoster m_Banner;
	/// <summary>
	/// 自分の順位(link)
	/// </summary>
	[SerializeField, DisplayName("自分の順位(link)")]
	private CmnRankingUser m_RankingMe;
	/// <summary>
	/// ランキングボタン(link)
	/// </summary>
	[SerializeField, DisplayName("ランキングボタン(link)"),]
	private CmnDialogButton m_RankingButton;

	/// <summary>
	/// 特別効果アイテムボタン(link)
	/// </summary>
	[SerializeField, DisplayName("特別効果アイテムボタン(link)"),]
	private CmnDialogButton m_EffectItemButton;

	
	/// <summary>
	/// 報酬アイテム名
	/// </summary>
	[SerializeField, DisplayName("報酬アイテム名"), BeginGroup("報酬情報")]
	private UILabel m_RewardItemNameLabel;
	/// <summary>
	/// 報酬個数
	/// </summary>
	[SerializeField, DisplayName("報酬個数")]
	private UILabel m_RewardItemNumLabel;
	/// <summary>
	/// 報酬必要ポイント
	/// </summary>
	[SerializeField, DisplayName("報酬必要ポイント")]
	private UILabel m_RewardRequirePointLabel;
	/// <summary>
	/// 報酬アイテムアイコン(link)
	/// </summary>
	[SerializeField, DisplayName("報酬アイテムアイコン(link)"), EndGroup]
	private CmnItemIcon m_RewardItemIcon;
	

	/// <summary>
	/// 開催時表示オブジェクト
	/// </summary>
	[SerializeField, BeginGroup("次の画面へ遷移用情報"), DisplayName("開催時表示オブジェクト"),]
	private GameObject m_OpenedObject;
	/// <summary>
	/// 次へボタン(link)
	/// </summary>
	[SerializeField, DisplayName("次へボタン(link)"), ]
	private CmnDialogButton m_NextButton;
	/// <summary>
	/// 終了時表示オブジェクト
	/// </summary>
	[SerializeField, DisplayName("終了時表示オブジェクト")]
	private GameObject m_FinishedObject;
	/// <summary>
	/// 終了ラベル
	/// </summary>
	[SerializeField, DisplayName("終了ラベル"), EndGroup]
	private UILabel m_FinishedLabel;

	/// <summary>
	/// ランキングイベントデータ
	/// </summary>
	private ResponseData_Ranking_EventInit m_RankingEventData;
	/// <summary>
	/// 自分のランキングデータ
	/// </summary>
	private RankingUser m_UserRank;
	
	/// <summary>
	/// 表示用報酬データリスト
	/// </summary>
	class EventPointRewardGroup
	{
		/// <summary>
		/// ポイント
		/// </summary>
		public int point;
		/// <summary>
		/// リワードリスト
		/// </summary>
		public List<EventPointReward> reward_list = new List<EventPointReward>();
	}
	
	/// <summary>
	/// ランキングイベントデータ設定
	/// </summary>
	/// <param name="_data">_data.</param>
	public void SetData(ResponseData_Ranking_EventInit _data)
	{
		if(_data == null)
		{
			// Returning here leaves the earlier response in m_RankingEventData (null on the first
			// call), and the click handlers keep using it.
			return;
		}
		
		// The response is kept because SetNextReward, OpenRewardDialog and every click handler
		// read it later.
		m_RankingEventData = _data;
		
		// レゾナンスの設定
		ParamData.CurrentResonanceType = 0;
		
		// 効果アイテム設定
		ParamData.EffectItemMasterList = m_RankingEventData.effect_item_master_list;
		// Along with the two assignments above, this changes shared ParamData state every time the
		// top menu is filled.
		ParamData.EnhanceEnabled = true;
		
		// ランキングイベント名設定
		if(m_EventNameLabel != null)
		{
			m_EventNameLabel.SafeText( m_RankingEventData.event_data.name );
		}
		
		// バナー設定
		if(m_Banner != null)
		{
			m_Banner.SetData(m_RankingEventData.event_data.resource, null);
		}
		
		
		// 自分のランキングデータを取得する
		m_UserRank = QuestScene.Param.GetRankingUserData( m_RankingEventData.event_data.event_id );
		// With no ranking entry for this event id, an empty RankingUser is used, so m_UserRank is
		// never null after this point and its score can be read by the reward code.
		if(m_UserRank == null)
		{
			m_UserRank = new RankingUser();
		}
		
		// 自分のランキングデータ設定
		if(m_RankingMe != null)
		{
			RankingUserData userData = new RankingUserData(m_UserRank, m_RankingEventData.my_person_data);
			// The same is_ranking_reward flag also decides below whether the ranking button is
			// shown.
			m_RankingMe.SetData( userData, m_RankingEventData.is_ranking_reward );
		}
		
		
		// ランキングボタン
		if(m_RankingButton != null)
		{
			m_RankingButton.gameObject.SafeActive( m_RankingEventData.is_ranking_reward );
		}
		
		// 特別効果アイテムボタン
		if(m_EffectItemButton != null)
		{
			// The button is hidden when the list is null or has no entries, and shown otherwise.
			if(m_RankingEventData.effect_item_master_list == null
				|| m_RankingEventData.effect_item_master_list.Length == 0)
			{
				m_EffectItemButton.gameObject.SafeActive(false);
			}
			else
			{
				m_EffectItemButton.gameObject.SafeActive(true);
			}
		}
		
		// 次のポイント報酬を設定
		SetNextReward();
		
		
		
		// 開催時/終了時表示オブジェクトを非表示に
		if(m_OpenedObject != null)
		{
			// Both views are hidden first, so a schedule_type other than "event" or "result"
			// leaves both of them hidden.
			m_OpenedObject.gameObject.SafeActive(false);
		}
		if(m_FinishedObject != null)
		{
			m_FinishedObject.gameObject.SafeActive(false);
		}
		
		
		// ランキングイベントの場合
		if(m_RankingEventData.event_data.schedule_type == "event")
		{
			// 開催時オブジェクトを表示（「次の画面へ遷移用情報」をアクティブにするためだけに使用）
			m_OpenedObject.gameObject.SafeActive(true);
			// 次へボタン用ラベル＆ボタンカテゴリを設定
			SetNextButtonLabel( m_RankingEventData.is_entry );
			// In this branch the button text comes from SetNextButtonLabel: 40705 once entered,
			// 40706 before entry.
			m_NextButton.Category = DialogButtonCategory.Positive;
		}
		// ランキング結果の場合
		else if(m_RankingEventData.event_data.schedule_type == "result")
		{
			// 終了時オブジェクト表示
			m_FinishedObject.gameObject.SafeActive(true);
			// 終了ラベルを設定＆「次へ」ボタンを表示しないように
			m_FinishedLabel.SafeText( TextData.GetText(40707) );
			// The result branch shows finished text 40707 and sets the next button to the Disable
			// category.
			m_NextButton.Category = DialogButtonCategory.Disable;
		}
		
		
		// ランキングイベント情報ダイアログ表示チェック
		if( !SaveDataAccessor<SDUserData>.IsLoaded )
		{
			// The save data is loaded on demand so the check list below can be read.
			SaveDataAccessor<SDUserData>.Load();
		}
		// The dialog opens only when this event id is not yet in rankingEventInfoCheckList and
		// news_id is nonzero.
		if( !SaveDataAccessor<SDUserData>.Data.user.rankingEventInfoCheckList.Exists( x => x == m_RankingEventData.event_data.event_id ) && m_RankingEventData.news_id != 0 )
		{
			AppSceneBase.CommonMenuManager.OpenInfomationDialog( false, true, m_RankingEventData.news_id );
			// The id is added and saved right away, so a later SetData for the same event does not
			// show the dialog again.
			SaveDataAccessor<SDUserData>.Data.user.rankingEventInfoCheckList.Add( m_RankingEventData.event_data.event_id );
			SaveDataAccessor.Save(typeof(SDUserData));
		}
		
	}
	
	/// <summary>
	/// 次のポイント報酬を設定
	/// </summary>
	private void SetNextReward()
	{
		// ランキング報酬情報なし
		if(m_RankingEventData.point_reward_list == null)
		{
			// A null list returns without touching the reward labels, which keep their previous
			// content; an empty list does the same below.
			return;
		}
		
		// ランキング報酬なし
		if(m_RankingEventData.point_reward_list.Length <= 0)
		{
			return;
		}
		
		
		// 表示用にreward_listを加工
		List<EventPointRewardGroup> group_list = new List<EventPointRewardGroup>();
		// Rewards are grouped by point_from; for example thresholds 100, 100 and 300 give a group
		// at 100 holding two rewards and a group at 300 holding one.
		foreach(EventPointReward _reward in m_RankingEventData.point_reward_list)
		{
			if( !group_list.Exists(x => x.point == _reward.point_from) )
			{
				EventPointRewardGroup new_group = new EventPointRewardGroup();
				new_group.point = _reward.point_from;
				group_list.Add(new_group);
			}
			
			// Every group is created only when a reward is about to be added, so no group's
			// reward_list is ever empty.
			group_list.Find( x => x.point == _reward.point_from ).reward_list.Add(_reward);
		}
		
		// point昇順にソートして格納
		group_list.Sort( ( x, y ) => x.point - y.point );
		
		// 自分のポイントから次のランキング報酬を探す
		foreach(EventPointRewardGroup group in group_list)
		{
			// The first threshold strictly above the score wins, and a score equal to a threshold
			// counts as reached. For example, with groups at 100 and 300 and a score of 150, the
			// group at 300 is chosen with 150 points remaining.
			if(group.point > m_UserRank.score)
			{
				SetNextReward( group, group.point - m_UserRank.score );
				return;
			}
		}
		
		// 全グループ到達済みの場合は最後のグループの報酬を繰り返し獲得するものとする
		// （上のループで return しなかった場合）
		EventPointRewardGroup lastGroup = group_list[ group_list.Count-1 ];
		
		// グループ間のポイント
		int point_per_times = lastGroup.point;
		if(group_list.Count >= 2)
		{
			// The repeat step is the gap between the two highest thresholds, or the only threshold
			// when there is one group. With thresholds 100 and 300 the step is 200.
			point_per_times = lastGroup.point - group_list[ group_list.Count-2 ].point;
		}
		if(point_per_times <= 0)
		{
			// A step of zero or less would never move i past the score, so it returns instead.
			return;
		}
		
		// Thresholds repeat from the last one by the step. With thresholds 100 and 300 and a score
		// of 750, i goes 300, 500, 700, 900, and the 900 gives 150 points remaining.
		for(int i = lastGroup.point; true; i += point_per_times)
		{
			if(i > m_UserRank.score)
			{
				SetNextReward( lastGroup, i - m_UserRank.score );
				return;
			}
		}
	}
	
	/// <summary>
	/// 次のポイント報酬を設定
	/// </summary>
	private void SetNextReward(EventPointRewardGroup _reward_group, int _point)
	{
		// ランキング報酬番号でソート
		_reward_group.reward_list.Sort( (x, y) => x.sequence - y.sequence );
		
		// After sorting, only the lowest-sequence reward of the group is shown: its item name,
		// icon and count.
		ItemMaster master = MasterDataManager.GetItemMaster( _reward_group.reward_list[0].item_id );
		
		// ランキング報酬アイテム名
		if(m_RewardItemNameLabel != null)
		{
			m_RewardItemNameLabel.SafeText( master.name );
		}
		// ランキング報酬個数
		if(m_RewardItemNumLabel != null)
		{
			// Text 40701 is formatted with the reward count, and 40702 below with the remaining
			// points.
			m_RewardItemNumLabel.SafeText( TextData.GetText(40701, _reward_group.reward_list[0].num) );
		}
		// ランキング報酬必要ポイント
		if(m_RewardRequirePointLabel != null)
		{
			m_RewardRequirePointLabel.SafeText( TextData.GetText(40702, _point) );
		}
		// アイテムアイコン設定
		if(m_RewardItemIcon != null)
		{
			m_RewardItemIcon.SetData(master);
		}
	}
	
	
	
	/// <summary>
	/// 次へボタン押下コールバック
	/// </summary>
	public void OnClickNextButton()
	{
		// ご遠慮いただきたい場合
		if(m_RankingEventData.event_data.schedule_type != "event")
		{
			// Entry and quest selection are only allowed while schedule_type is "event"; any other
			// value logs and returns.
			DWDebug.LogWarning("QuestRankingEventTopController.OnClickNextButton : schedule_type="  + m_RankingEventData.event_data.schedule_type);
			return;
		}
		
		// イベント挑戦済みの場合
		if(m_RankingEventData.is_entry)
		{
			// An entered player goes through the coroutine, which fetches the quest list before
			// the select menu opens.
			StartCoroutine( GoToRankingEventQuestSelect() );
		}
		// エントリーしていない場合
		// ランキングイベントエントリーAPIを呼ぶ
		else
		{
			RequestData_Ranking_EventEntry request = new RequestData_Ranking_EventEntry();
			request.event_id = m_RankingEventData.event_data.event_id;
			// The success callback sets is_entry only locally and relabels the button, so the next
			// click takes the is_entry branch and goes to quest selection. The last two arguments
			// are passed as null.
			AppHttpRequest.Send<ResponseData_Ranking_EventEntry>( APINames.RANKING_EVENT_ENTRY, request, 
				delegate(ResponseData_Ranking_EventEntry response){
				
				m_RankingEventData.is_entry = true;
				
				// 「クエストへ」ボタンにラベル変更
				SetNextButtonLabel( m_RankingEventData.is_entry );
				}
				, null, null);
		}
	}
	
	/// <summary>
	/// 遊撃クエスト画面へ遷移処理
	/// </summary>
	private IEnumerator GoToRankingEventQuestSelect()
	{
		// 遊撃クエスト一覧情報取得
		QuestScene scene = VelveRix.SceneManager.CurrentScene as QuestScene;
		// Waiting on the request coroutine means the select menu opens only after the quest list
		// request has finished.
		yield return StartCoroutine(scene.RequestQuestRankingEventQuestList());
		// ランキングイベントクエスト選択画面に遷移
		AppSceneBase.OpenMenu((int)QuestScene.MenuType.RankingEventQuestSelect, true, true);
	}
	
	/// <summary>
	/// 次へボタンラベル設定
	/// </summary>
	/// <param name="_is_entry">If set to <c>true</c> is entry.</param>
	private void SetNextButtonLabel(bool _is_entry)
	{
		if(_is_entry)
		{
			m_NextButton.Label = TextData.GetText(40705);
		}
		else
		{
			m_NextButton.Label = TextData.GetText(40706);
		}
	}
	
	/// <summary>
	/// 次へボタン生成
	/// </summary>
	/// <param name="linkPrefab">Link prefab.</param>
	/// <param name="create">Create.</param>
	private void OnCreateNextButton(LinkPrefab linkPrefab, GameObject create)
	{
		// This replaces the serialized reference with the created instance, which SetData and
		// SetNextButtonLabel then use.
		m_NextButton = create.GetComponent<CmnDialogButton>();
	}
	
	
	
	
	/// <summary>
	/// ランキングを見るボタン押下コールバック
	/// </summary>
	public void OnClickRankingButton()
	{
		RankingRange range = new RankingRange();
		range.event_id = m_RankingEventData.event_data.event_id;
		// A single range is built from the event's range_list and passed as a one-element array.
		range.range_list = m_RankingEventData.range_list;
		
		AppSceneBase.CommonMenuManager.OpenRankingDialog(CmnRankingDialog.ViewType.eRankingEvent, m_RankingEventData.event_data.event_id, new RankingRange[]{ range }, null );
	}
	
	/// <summary>
	/// ランキングを見るボタン生成
	/// </summary>
	/// <param name="linkPrefab">Link prefab.</param>
	/// <param name="create">Create.</param>
	private void OnCreateRankingButton(LinkPrefab linkPrefab, GameObject create)
	{
		m_RankingButton = create.GetComponent<CmnDialogButton>();
		// The ranking button gets its text 40703 as soon as it is created.
		m_RankingButton.Label = TextData.GetText(40703);
	}
	
	
	
	/// <summary>
	/// 報酬一覧ボタン押下コールバック
	/// </summary>
	public void OnClickRewardListButton()
	{
		// The URL template is filled with the event id and the fixed value 1.
		string url = string.Format(URL.RANKING_EVENT_REWARD_LIST, m_RankingEventData.event_data.event_id, 1);
		AppSceneBase.CommonMenuManager.OpenWebViewDialog(TextData.GetText(40708), url, true, false, false, false);
	}
	
	/// <summary>
	/// ランキング報酬一覧ボタン生成
	/// </summary>
	/// <param name="linkPrefab">Link prefab.</param>
	/// <param name="create">Create.</param>
	private void OnCreateRewardListButton(LinkPrefab linkPrefab, GameObject create)
	{
		CmnDialogButton button = create.GetComponent<CmnDialogButton>();
		button.Label = TextData.GetText(40704);
	}
	
	
	
	
	
	/// <summary>
	/// ダイアログボタン押下コールバック
	/// </summary>
	private void OpenRewardDialog()
	{
		if(m_RankingEventData.point_reward_list == null || m_RankingEventData.point_reward_list.Length == 0)
		{
			// With no point rewards, no dialog is opened.
			return;
		}
		
		// point毎にソート
		Array.Sort( m_RankingEventData.point_reward_list, ( x, y ) => x.point_from != y.point_from ? x.point_from - y.point_from : x.sequence - y.sequence );
		
		List<CmnRewardListItem.Data> dataList = new List<CmnRewardListItem.Data>();
		EventPointReward lastRankingReward = null;
		
		int last_event_point = 0;
		
		foreach(EventPointReward reward in m_RankingEventData.point_reward_list)
		{
			// 新しいランキングポイントに入ったので、「～ポイントで」のテキスト
			if(lastRankingReward == null ||
			   lastRankingReward.point_from != reward.point_from)
			{
				// A text header row is inserted each time point_from changes, so every threshold's
				// rewards follow their own header.
				CmnRewardListItem.Data headerText = new CmnRewardListItem.Data();
				headerText.view_type = CmnRewardListItem.ViewType.TEXT;
				headerText.text = string.Format("{0}ポイント", reward.point_from);
				dataList.Add(headerText);

				if(lastRankingReward != null)
				{
					// After the loop this holds the gap between the two highest thresholds, or the
					// only threshold when there is one. It matches the repeat step used in
					// SetNextReward; for thresholds 100 and 300 it is 200.
					last_event_point = reward.point_from - lastRankingReward.point_from;
				}
				else
				{
					last_event_point = reward.point_from;
				}
			}
			
			// 報酬リストデータ生成
			CmnRewardListItem.Data data = new CmnRewardListItem.Data();
			data.view_type = CmnRewardListItem.ViewType.REWARD;
			data.reward_data = new RewardData();
			data.reward_data.reward_id = reward.reward_id;
			data.reward_data.item_id = reward.item_id;
			data.reward_data.num = reward.num;
			// A reward counts as achieved once the score is at or above its threshold.
			data.achieved = (reward.point_from <= m_UserRank.score);	// 現在のポイント以下なら獲得済み
			data.reward_data.level = 1;
			
			dataList.Add(data);
			
			lastRankingReward = reward;
		}
		
		// サーバにxpointで報酬があるかどうか聞くのが面倒くさいので、
		// 固定メッセージを表示することにしました
		{
			CmnRewardListItem.Data fixedText = new CmnRewardListItem.Data();
			fixedText.view_type = CmnRewardListItem.ViewType.TEXT;
			fixedText.text = string.Format("以降{0}ポイント獲得の度に獲得", last_event_point);
			dataList.Add(fixedText);
			
			{
				CmnRewardListItem.Data data = new CmnRewardListItem.Data();
				data.view_type = CmnRewardListItem.ViewType.REWARD;
				data.reward_data = new RewardData();
				// The repeat row reuses lastRankingReward, which after the sort is the
				// highest-sequence reward at the highest threshold. It is non-null because the
				// list was checked as non-empty.
				data.reward_data.reward_id = lastRankingReward.reward_id;
				data.reward_data.item_id = lastRankingReward.item_id;
				data.reward_data.num = lastRankingReward.num;
				data.reward_data.level = 1;
				
				dataList.Add(data);
				
				AppSceneBase.CommonMenuManager.OpenRewardListDialog( "報酬一覧", dataList.ToArray() );
			}
		}
	}
	
	
	
	
	
	/// <summary>
	/// イベント詳細ボタン押下コールバック
	/// </summary>
	public void OnClickEventDetailButton()
	{
		// This opens the same news_id that SetData shows once per event, but with a different
		// second flag.
		AppSceneBase.CommonMenuManager.OpenInfomationDialog( false, false, m_RankingEventData.news_id );
	}
	
	/// <summary>
	/// イベント詳細ボタン生成
	/// </summary>
	/// <param name="linkPrefab">Link prefab.</param>
	/// <param name="create">Create.</param>
	private void OnCreateEventDetailButton(LinkPrefab linkPrefab, GameObject create)
	{
		CmnDialogButton button = create.GetComponent<CmnDialogButton>();
		button.Label = TextData.GetText(40709);
	}
	
	
	
	
	
	/// <summary>
	/// 特別効果アイテムボタン押下コールバック
	/// </summary>
	public void OnClickEffectItemButton()
	{
		// The effect item dialog is opened by its QuestScene menu type.
		AppSceneBase.OpenDialog((int)QuestScene.MenuType.EventEffectItemDialog);
	}
	
	/// <summary>
	/// 特別効果アイテムボタン生成
	/// </summary>
	/// <param name="linkPrefab">Link prefab.</param>
	/// <param name="create">Create.</param>
	private void OnCreateEffectItemButton(LinkPrefab linkPrefab, GameObject create)
	{
		m_EffectItemButton = create.GetComponent<CmnDialogButton>();
		// The created button replaces the serialized reference that SetData shows or hides, and it
		// gets text 40710.
		m_EffectItemButton.Label = TextData.GetText(40710);
	}
	
	
	// ================= パーツ群 =================
	/// <summary>
	/// バナー生成
	/// </summary>
	/// <param name="linkPrefab">Link prefab.</param>
	/// <param name="create">Create.</param>
	private void OnCreateBanner(LinkPrefab linkPrefab, GameObject create)
	{
		// The created poster replaces the serialized reference that SetData fills with the event
		// resource.
		m_Banner = create.GetComponent<CmnBigBannerPoster>();
	}
	
	/// <summary>
	/// 自分の順位生成
	/// </summary>
	/// <param name="linkPrefab">Link prefab.</param>
	/// <param name="create">Create.</param>
	private void OnCreateRankingMe(LinkPrefab linkPrefab, GameObject create)
	{
		// This instance is the one SetData gives the player's ranking data to.
		m_RankingMe = create.GetComponent<CmnRankingUser>();
	}
	
	/// <summary>
	/// 報酬アイテムアイコン(link)生成
	/// </summary>
	/// <param name="linkPrefab">Link prefab.</param>
	/// <param name="create">Create.</param>
	private void OnCreateRewardItemIcon(LinkPrefab linkPrefab, GameObject create)
	{
		// This icon is the one SetNextReward fills with the next reward's item master.
		m_RewardItemIcon = create.GetComponent<CmnItemIcon>();
	}
}
