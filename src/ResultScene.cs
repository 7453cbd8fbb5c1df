/*
 * Result scene that follows a battle. It owns the scene parameter type that carries the battle
 * result and maps menu ids to the result screen's menus and dialogs. The static Param reads and
 * writes the shared scene control parameter as a ResultSceneParam, and ResultData mostly forwards
 * to the server response it holds. Initialize loads advice data only for tutorial results and
 * registers a pre-fade hook. OpenMenuCore and OpenDialogCore turn a MenuType value into calls on
 * ResultMenuManager, building item list data from the result's reward arrays along the way, and
 * PlayAdv runs a named advice to its end.
 */
using UnityEngine;
using System.Collections;
using VelveRix;
using System.Collections.Generic;

/// <summary>
/// Resultシーン
/// </summary>
public class ResultScene : AppSceneBase {

#region param
	// Param用
	public static new ResultSceneParam Param
	{
		// The as-cast yields null when the shared parameter is not a ResultSceneParam, so callers
		// get null rather than an exception.
		get { return AppSceneBase.CtrlParam as ResultSceneParam; }
		set { AppSceneBase.CtrlParam = value; }
	}

	// メニュー命令列挙
	public enum MenuType
	{
		/// <summary>
		/// The integer value of each member is the menu id passed to OpenMenuCore and
		/// OpenDialogCore, so reordering members changes which menu an id opens.
		/// </summary>
		Top,			// トップ画面
		// リザルト
		AutoSale,			// 自動売却
		FirstClearReward,	// 初回クリア報酬
		StaminaShard,		// スタミナ回復
		StageMission,		// ステージミッション
		StageMissionDetail,	// ステージミッション詳細
		StageMissionReward,	// ステージミッション達成報酬

		RankEventPtReward,	// ランクイベントポイント獲得

		FriendRequest,		// フレンド申請リクエスト
		FriendFollow,		// フレンド申請
		FriendList,			// フレンドリスト
		Notice,				// 通知
	}

	/// <summary>
	/// Most members are read-only views of response, so response must be set before they are read;
	/// party, helper, timing and tutorial fields are filled separately.
	/// </summary>
	public class ResultData
	{
		public PartyData party_data;					// 使用パーティーデータ
		public PersonDataGroup helper_data;			// 助っ人データ

		public bool is_new_recode { get { return response.new_record; } }	// 新記録フラグ
		public bool is_resume_battle;					// 戦闘継続フラグ
		public int get_exp { get { return response.exp; } }					// 獲得経験値
		public int sale_price { get { return response.sale_price; } }		// 売却による獲得貨幣数
		public int pickup_money { get { return response.pickup_money; } }	// 反映される獲得貨幣数

		/// <summary>
		/// 獲得素材
		/// </summary>
		public RewardData[] clear_reward { get { return response.clear_reward_list; } }

		/// <summary>
		/// 初回クリア報酬
		/// </summary>
		public RewardData[] first_clear_reward { get { return response.first_reward_list; } }

		/// <summary>
		///  緊急クエストクリア報酬
		/// </summary>
		public RewardData[] mission_reward { get { return response.mission_reward_list; } }

		/// <summary>
		/// ドロップアイテムリスト
		/// </summary>
		public RewardData[] drop_reward { get { return response.drop_reward_list; } }
		/// <summary>
		/// 売ったものリスト
		/// </summary>
		public RewardData[] sale_reward { get { return response.sale_reward_list; } }
		/// <summary>
		/// ランクイベントポイントで獲得した商品のリスト
		/// </summary>
		public RewardData[] rank_event_pt_reward { get { return response.rank_event_pt_reward_list; } }
		/// <summary>
		/// 初回獲得アイテムIDリスト
		/// </summary>
		public int[] first_get_item_ids { get { return response.first_get_item_ids; } }

		/// <summary>
		/// Requestバトル開始時のデータ.
		/// </summary>
		public int quest_type = 1;
		public float clear_time;		// クリア時間
		public float max_energy;		// エナジー最大値
		public float damage_count;		// 被ダメ回数

		/// <summary>
		/// クリアミッションデータ取得
		/// </summary>
		public MissionContentsData[] mission_data { get { return response.m_MissionContentsData; } }
		/// <summary>
		/// アチーブクリアミッション配列
		/// </summary>
		public MissionAchievementData[] mission_achievement { get { return response.mission_achievement; } }

		public ResponseData_BattleResult response;	// レスポンスデータ
		public UserData before_user_data;		// ユーザーデータ(変動前)
		public UserData after_user_data { get { return response.user_data; } }		// ユーザーデータ(変動後)
		public NoticeData[] notice { get { return response.notice; } }
		/// <summary>
		/// A missing follow_quantity reads as 0 for both the count and the max.
		/// </summary>
		public int friend_num { get { return (response.follow_quantity == null ) ? 0 : response.follow_quantity.num; } }
		public int friend_max_num { get { return (response.follow_quantity == null ) ? 0 : response.follow_quantity.max; } }
		public int point_icon_id { get { return response.point_icon_id; } }
		public RankingRankChange short_ranking_change { get { return response.short_ranking; } }
		public RankingRankChange rankevent_ranking_change { get { return response.rank_event_ranking; } }
		public bool is_first_quest_clear { get { return response.is_first_quest_clear;} }
		public bool tutorial_enable;
	}

	// シーン引数クラス
	public class ResultSceneParam : SceneControlParam
	{
		public ResultData result_data;	// リザルトデータ
		public MissionData focus_mission = null; // フォーカスするミッション
	}
#endregion
	
#region 初期化・破棄
	// メニューマネージャ取得
	ResultMenuManager MenuManager
	{
		// The as-cast relies on CreateMenuManager returning a ResultMenuManager.
		get { return m_MenuManager as ResultMenuManager; }
	}

	// ここで初期化
	protected override IEnumerator Initialize()
	{
		// Advice data is loaded only for tutorial results, and every PlayAdv call shown here is
		// guarded by the same tutorial_enable flag.
		if (Param.result_data != null && Param.result_data.tutorial_enable)
		{
			// 戦闘前・戦闘後アドバイスデータ読み込み 
			yield return AdvManager.Load();
		}

		// PreFade is hooked here so it runs when the scene manager's pre-fade callbacks fire.
		SceneManager.PreFadeCallback.Add(PreFade, 127, true);
		yield break;
	}

	// メニュー操作クラス生成
	protected override MenuManager CreateMenuManager()
	{
		return new ResultMenuManager();
	}

	protected override SceneControlParam CreateSceneControlParam()
	{
		return new ResultSceneParam();
	}
#endregion

	// MenuIDに対応したメニュー開放
	protected override bool OpenMenuCore(int menuID)
	{
		// Only Top opens a full menu, and every other id returns false to report that it was not
		// handled.
		MenuType type = (MenuType)menuID;
		switch( type )
		{
			case MenuType.Top:
				MenuManager.OpenResultTop();
				break;
			default:
				return false;
		}
		return true;
	}

	// MenuIDに対応したダイアログ開放
	protected override bool OpenDialogCore(int menuID)
	{
		switch ( (MenuType)menuID ) 
		{
			case MenuType.AutoSale:
				// Each sold reward is converted to equipment data and wrapped as an equipment list
				// item for the sale confirmation dialog.
				List<EquipData> equip_list = new List<EquipData>();
				foreach ( RewardData data in Param.result_data.sale_reward )
				{
					equip_list.Add(data.ConvertToEquipData());
				}

				List<CmnItemListDisplayListItem.Data> data_list = new List<CmnItemListDisplayListItem.Data>();
				for (int i=0, length=equip_list.Count; i<length; ++i)
				{
					CmnItemListDisplayListItem.Data disp_data = new CmnItemListDisplayListItem.Data(
							equip_list[i],
							CmnItemListDisplayListItem.ViewType.eEquip, null, null);
					data_list.Add(disp_data);
				}

				MenuManager.OpenSaleConfirmationDialog(CmnSaleConfirmationDialog.DialogType.Result, data_list.ToArray());
				break;
			case MenuType.FirstClearReward:
				// Null entries are skipped and a null reward array yields an empty list, so the
				// dialog still opens with no items.
				List<CmnItemListItem.Data> data_rec_list = new List<CmnItemListItem.Data>();
				if (Param.result_data.first_clear_reward != null)
				{
					foreach (RewardData reward in Param.result_data.first_clear_reward)
					{
						if (reward != null)
						{
							CmnItemListItem.Data data = new CmnItemListItem.Data(reward.item_id, reward.num, reward.level);
							data_rec_list.Add(data);
						}
					}
				}
				MenuManager.OpenItemListDialog(data_rec_list.ToArray(), TextData.GetText(70301), TextData.GetText(70300), null, DialogButtonStyle.OK, null);

				// The tutorial advice is started after the dialog open call, and this method
				// returns without waiting for the advice.
				if (Param.result_data.tutorial_enable)
				{
					ResultScene scene = SceneManager.CurrentScene as ResultScene;
					this.StartCoroutine(scene.PlayAdv("tu_battle_result_03"));
				}
				break;
			case MenuType.StaminaShard:
				MenuManager.OpenStaminaShard(Param.result_data.before_user_data.stamina_max, Param.result_data.after_user_data.stamina_max);
				break;

			case MenuType.StageMission:
				{
					// float配列
					float[] score_list = new float[]
					{
						Param.result_data.clear_time,
						Param.result_data.max_energy,
						Param.result_data.damage_count,
					};
					// Clear time, max energy and damage count are read by index in
					// ResultStageMissionDialog.SetData, so score i is paired with mission i.
					MenuManager.OpenResultStageMission(Param.result_data.mission_data, score_list);
				}
				break;
			case MenuType.StageMissionDetail:
				// focus_mission is set by ResultStageMissionDialog.OnClickItem just before it
				// opens this dialog id.
				MenuManager.OpenStageMissionDetailDialog(Param.focus_mission, true);
				break;
			case MenuType.StageMissionReward:
				// Built the same way as the first-clear list, with its own title and message text
				// ids.
				List<CmnItemListItem.Data> mission_reward_list = new List<CmnItemListItem.Data>();
				if (Param.result_data.mission_reward != null)
				{
					foreach (RewardData reward in Param.result_data.mission_reward)
					{
						if (reward != null)
						{
							CmnItemListItem.Data data = new CmnItemListItem.Data(reward.item_id, reward.num, reward.level);
							mission_reward_list.Add(data);
						}
					}
				}
				MenuManager.OpenItemListDialog(mission_reward_list.ToArray(), TextData.GetText(70311), TextData.GetText(70310), null, DialogButtonStyle.OK, null);
				break;
				
			case MenuType.RankEventPtReward:
				List<CmnItemListItem.Data> rank_event_pt_reward_list = new List<CmnItemListItem.Data>();
				if (Param.result_data.rank_event_pt_reward != null)
				{
					foreach (RewardData reward in Param.result_data.rank_event_pt_reward)
					{
						if (reward != null)
						{
							CmnItemListItem.Data data = new CmnItemListItem.Data(reward.item_id, reward.num, reward.level);
							rank_event_pt_reward_list.Add(data);
						}
					}
				}
				MenuManager.OpenItemListDialog(rank_event_pt_reward_list.ToArray(), TextData.GetText(70321), TextData.GetText(70320), null, DialogButtonStyle.OK, null);
				break;

			case MenuType.FriendRequest:
				// The counts may both be 0 when the response lacks follow data, and the dialog
				// then treats the friend list as full.
				MenuManager.OpenResultFriendRequest(Param.result_data.helper_data, Param.result_data.friend_num, Param.result_data.friend_max_num);
				break;
			case MenuType.Notice:
				foreach (NoticeData data in Param.result_data.notice)
				{
					// One dialog is opened per notice, and its title text id is 71000 plus the
					// notice id, e.g. notice 3 uses 71003.
					MenuManager.OpenResultNotice(data.message, TextData.GetText(71000 + data.notice_id), string.Empty);
				}
				break;

			default:
				return false;
		}
		return true;
	}

	// アドバイス再生
	public IEnumerator PlayAdv( string _name )
	{
		// Waits for the Play coroutine first, then polls isPlaying each frame, so the caller
		// resumes only after the advice ends.
		AdvManager mng = AdvManager.Instance;
		yield return this.StartCoroutine(mng.Play(_name,false));

		while( mng.isPlaying )
		{ yield return null; }
		yield break;
	}

	private IEnumerator PreFade(SceneEventArgs _args)
	{
		DWDebug.Log("ResultScene.PreFade");
		// Clears ParamData.EnhanceEnabled when the pre-fade callbacks run, then yields one frame.
		ParamData.EnhanceEnabled = false;
		yield return null;
	}
}
