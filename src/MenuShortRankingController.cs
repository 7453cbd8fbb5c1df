/*
 * Shows a short ranking event in the menu: SetData fills the period, reward-class and timer
 * widgets and then draws the player's rank and the top ranker slots. Linked prefabs call the
 * OnCreate handlers as they are created; these set button labels and store the CmnRankingUser
 * widgets that DisplayRankingInfo fills. The update button fetches fresh data and sends it back
 * through SetData, and the reward list comes from a cached m_RewardData, which SetData clears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// ミニゲームランキング制御(メニュー画面)
/// </summary>
public class MenuShortRankingController : AppMenuBase
{
	[BeginGroup("開催情報")]
	// 残期間(タイトル)
	[SerializeField][DisplayName("残り時間(タイトル)")]	private	UILabel			m_RemainingTimeTitle;
	// 残期間(値)
	[SerializeField][DisplayName("残り時間タイマーテキスト")]			private	CmnTimerText 	m_RemainingTimerText;
	// 開催期間(タイトル)
	[SerializeField][DisplayName("開催期間(タイトル)")]	private	UILabel			m_HoldingPeriodTitle;
	// 開催期間(値)
	[SerializeField][DisplayName("開催期間(値)")][EndGroup]
						private	UILabel			m_HoldingPeriodValue;

	[BeginGroup("報酬情報")]
	// 報酬クラス(タイトル)
	[SerializeField][DisplayName("報酬クラス(タイトル)")]			private	UILabel			m_RewardClassTitle;
	// 報酬クラス(アイコン)
	[SerializeField][DisplayName("報酬クラス(アイコン)")][EndGroup]			private	UISprite		m_RewardClassIcon;
	
	[BeginGroup("ランキング情報")]
	// ランキング情報(タイトル)
	[SerializeField][DisplayName("ランキング情報(タイトル)")]	private	UILabel			m_RankingTitle;
	// 自分の順位
	[SerializeField][DisplayName("自分の順位(link)")]	private	CmnRankingUser	m_RankingMe;
	// トップランカー
	[SerializeField][DisplayName("トップランカー(link)")][EndGroup]	private	CmnRankingUser[] m_RankingTopRanker;
	/// <summary>
	/// Size of the top ranker slot array when OnCreateRankingTopRanker has to create it.
	/// </summary>
	private static int TOP_RANKER_DISP_NUM = 3;

	// ランキングデータ
	private	ResponseData_Short_RankingInit m_ShortRankingData;
	// 報酬情報
	private	ResponseData_Short_RankingRewardList m_RewardData;

	/// <summary>
	/// データの設定
	/// </summary>
	/// <param name="data">ランキングデータ</param>
	public void	SetData(ResponseData_Short_RankingInit data)
	{
		// パラメータを保持
		// A null response leaves the labels and the held m_ShortRankingData as they were,
		// so the buttons keep reading the last data that arrived.
		if( data == null ){
			return;
		}
		// The held data is what the ranking and reward buttons read later; dropping m_RewardData
		// makes OpenRewardDialog fetch the reward list again for this data.
		m_ShortRankingData = data;
		// 再作成しなくてはいけない
		m_RewardData = null;

		// 残期間
		if( m_RemainingTimeTitle != null ){
			m_RemainingTimeTitle.SafeText( TextData.GetText( 110103 ) );	// "残り時間"
		}
		if( m_RemainingTimerText != null ){
			// The timer counts down to end_timestamp, and the fetched text goes with it.
			m_RemainingTimerText.SetData( m_ShortRankingData.end_timestamp, TextData.GetText( 110104 ) );	// "取得し忘れた報酬も受け取れなくなるまで\n"
		}

		// 開催期間
		if( m_HoldingPeriodTitle != null ){
			m_HoldingPeriodTitle.SafeText( TextData.GetText( 110101 ) );	// "開催期間"
		}
		if( m_HoldingPeriodValue != null ){
			// Both timestamps are turned into one period string, with times shown as "HH:mm".
			m_HoldingPeriodValue.SafeText( AppUtil.GetPeriodText( m_ShortRankingData.start_timestamp, m_ShortRankingData.end_timestamp, "HH:mm") );
		}

		// 報酬クラス
		if( m_RewardClassTitle != null ){
			m_RewardClassTitle.SafeText( TextData.GetText( 110105 ) );	// "報酬クラス"
		}
		if( m_RewardClassIcon != null ){
			AppUtil.ChangeRankingRewardClassSprite( m_RewardClassIcon, m_ShortRankingData.class_num );
		}

		// ランキング
		DisplayRankingInfo();

		// チュートリアル
		TutorialManager.Initialize(RuntimeData.UserID);

		// Sub-tutorial 4 opens only when the main tutorial is finished and that sub-tutorial has
		// not been cleared yet, so it appears on a later visit until it is cleared.
		if (TutorialManager.IsFinished() && TutorialManager.IsClearSubTutorial (4) == false) {
			AppSceneBase.CommonMenuManager.OpenSubTutorialDialog (4);
		}
	}

	/// <summary>
	/// ランキング情報初期化
	/// </summary>
	void	DisplayRankingInfo()
	{
		//	ランキング
		if( m_RankingTitle != null ){
			m_RankingTitle.SafeText( TextData.GetText( 110108 ) );	// "ゲームランキング"
		}
		
		// When the group is null only the title is set, and the own-rank and top-ranker widgets
		// keep what they showed before.
		if(m_ShortRankingData.ranking_user_list_group == null)
		{
			return;
		}
		// コンバート
		m_ShortRankingData.ranking_user_list_group.Convert();
		
		// 自分自身
		if( m_RankingMe != null ){
			// Convert has run just before this, and MyRankingData and RankingDataList are read
			// only after it.
			m_RankingMe.SetData( m_ShortRankingData.ranking_user_list_group.MyRankingData, true );
		}
		
		// トップランカー
		if( m_RankingTopRanker != null )
		{
			RankingUserData[]	toppers = m_ShortRankingData.ranking_user_list_group.RankingDataList;
			// Slots without a ranker are given null: with 3 slots and 2 rankers, slots 0 and 1
			// show rankers and slot 2 is cleared.
			for( int i = 0; i < m_RankingTopRanker.Length; ++i )
			{
				if( i < toppers.Length ){
					m_RankingTopRanker[i].SetData( toppers[i], true );
				}else{
					m_RankingTopRanker[i].SetData( null, true );
				}
			}
		}
	}

	/// <summary>
	/// 報酬一覧が押されたときの処理
	/// </summary>
	public void	OnButtonClickRewardListButton()
	{
		// The reward list URL gets the current reward_class_id.
		string	url = string.Format( URL.SHORT_RANKING_REWARD_LIST, m_ShortRankingData.reward_class_id );	// "ランキング報酬一覧"
		AppSceneBase.CommonMenuManager.OpenWebViewDialog( TextData.GetText( 110107 ) , url, true );
	}

	/// <summary>
	/// 全国ランキングが押されたときの処理
	/// </summary>
	public void	OnButtonClickRankingButton()
	{
		AppSceneBase.CommonMenuManager.OpenRankingDialog(CmnRankingDialog.ViewType.eShort, m_ShortRankingData.event_id, m_ShortRankingData.range_list, m_ShortRankingData.event_list );
	}

	/// <summary>
	/// ランキング情報の更新が押された時の処理
	/// </summary>
	public void	OnButtonClickRankingUpdateButton()
	{
		// 要求送成
		RequestData_Short_RankingInit req = new RequestData_Short_RankingInit();
		// The response goes to SetData, which redraws everything and clears the cached reward
		// list.
		AppHttpRequest.Send( APINames.SHORT_RANKING_INIT,
		                     req,
		                     delegate(ResponseData_Short_RankingInit response)
		                     {
			// 応答
			SetData(response);
		}
	    );
	}

	/// <summary>
	/// 報酬一覧のダイアログを開く
	/// 先に通信が必要ならば 通信後、ダイアログオープン
	/// </summary>
	private	IEnumerator	OpenRewardDialog()
	{
		// 報酬情報がなければ通信する
		if( m_RewardData == null )
		{
			// 要求送成
			RequestData_Short_RankingRewardList req = new RequestData_Short_RankingRewardList();
			// The request is sent only when nothing is cached, and it asks for the reward class of
			// the data held now.
			req.reward_class_id = m_ShortRankingData.reward_class_id;
			
			yield return AppHttpRequest.Send( APINames.SHORT_RANKING_REWARDLIST,
			                     										req,
			                     										delegate(ResponseData_Short_RankingRewardList response)
			{
				// 応答
				m_RewardData = response;
			}
		    );
		}

		// 報酬順位で並び変える
		System.Array.Sort( m_RewardData.rank_reward_list, delegate(RankReward x, RankReward y)
		{
			// Sorts by ascending rank_from, so tiers starting at 11, 1 and 4 are shown as 1, 4,
			// 11.
			return x.rank_from - y.rank_from;
		} );

		// リストに詰める情報
		List<CmnRewardListItem.Data>	item_list = new List<CmnRewardListItem.Data>();
		foreach( RankReward _tmp in m_RewardData.rank_reward_list )
		{
			// 順位情報を詰める
			CmnRewardListItem.Data	_rank_data = new CmnRewardListItem.Data();
			_rank_data.view_type = CmnRewardListItem.ViewType.TEXT;
			// A rank_to of 0 marks an open-ended tier: from 4 and to 10 gives "4～10位", and from 11
			// and to 0 gives "11位～".
			if( _tmp.rank_to != 0 ){
				//"{0}～{1}位"  
				_rank_data.text = string.Format( "{0}～{1}位", _tmp.rank_from, _tmp.rank_to );	
			}else{
				//"{0}位～" 
				_rank_data.text = string.Format( "{0}位～", _tmp.rank_from );	
			}
			item_list.Add( _rank_data );

			// 報酬情報詰める
			foreach( RewardData _reward in _tmp.reward_list )
			{
				CmnRewardListItem.Data	_reward_data = new CmnRewardListItem.Data();
				_reward_data.view_type = CmnRewardListItem.ViewType.REWARD;
				_reward_data.reward_data = _reward;
				// The list is flat, with each rank header followed by its reward rows in order
				// before the next tier.
				item_list.Add( _reward_data );
			}
		}

		AppSceneBase.CommonMenuManager.OpenRewardListDialog( "報酬一覧", item_list.ToArray() );
	}

	// =====================================
	// 生成時の処理
	// =====================================
	private void OnCreateRewardListButton(LinkPrefab linkPrefab, GameObject create)
	{
		CmnDialogButton	dialog = create.GetComponent <CmnDialogButton>();
		dialog.Label = TextData.GetText( 110106 );	// "報酬一覧"
	}
	private void OnCreateRankingMe(LinkPrefab linkPrefab, GameObject create)
	{
		m_RankingMe = create.GetComponent <CmnRankingUser>();
	}
	private void OnCreateRankingTopRanker(LinkPrefab linkPrefab, GameObject create)
	{
		if( m_RankingTopRanker == null || m_RankingTopRanker.Length == 0 )
		{
			// The array is created only on the first call, so later created rankers go into the
			// same array.
			m_RankingTopRanker = new CmnRankingUser[TOP_RANKER_DISP_NUM];
		}
		CmnRankingUser	ranker = create.GetComponent <CmnRankingUser>();
		// The prefab's Number is the slot index, and it has to lie between 0 and
		// TOP_RANKER_DISP_NUM - 1 when the array was created here.
		m_RankingTopRanker[linkPrefab.Number] = ranker;
	}
	private void OnCreateRankingButton(LinkPrefab linkPrefab, GameObject create)
	{
		CmnDialogButton	dialog = create.GetComponent <CmnDialogButton>();
		dialog.Label = TextData.GetText( 110110 );	// "全国ランキング"
		dialog.SEName = "SE_SE_0001";
	}
	private void OnCreateRankingUpdateButton(LinkPrefab linkPrefab, GameObject create)
	{
		CmnDialogButton	dialog = create.GetComponent <CmnDialogButton>();
		dialog.Label = TextData.GetText( 110109 );	// "更新する"
	}
}
