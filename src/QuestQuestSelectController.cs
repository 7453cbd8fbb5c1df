/*
 * Runs the quest selection screen. Tab buttons and the event popup arrive through LinkPrefab
 * callbacks. SetData labels the tabs, restores the tab from QuestScene.Param.quest_type, fills the
 * list and may open a sub-tutorial dialog. Switching tabs reads the scene's cached list for that
 * tab and requests it only when none is cached. Picking a quest records its id and type in
 * QuestScene.Param and opens the stage info menu, or the ranking event top menu once an init
 * request answers. Normal and force quests share one adapter; event quests use the other.
 */
using System.Collections;
using System.Collections.Generic;
using VelveRix;
using UnityEngine;

public class QuestQuestSelectController : AppMenuBase 
{
	/// <summary>
	/// Values match the tab indices. ButtonClickFunc casts the index each tab received in SetData
	/// back to this type, and SetTab compares it with its loop index.
	/// </summary>
	public enum TabButtonType
	{
		Normal = 0,
		Force,
		Event
	};

	[SerializeField]
	[DisplayName("ボタンタブの数")]
	private int m_ButtonTabNum = 3;

	private CmnButtonTabDisplay[] m_ButtonTabList;

	[SerializeField]
	[DisplayName("開催中Obj")]
	private GameObject m_EventIconObj;
	/// <summary>
	/// Taken from the created popup in OnCreateEventPopup. Until both icon fields are set,
	/// SetEventFukidashi does nothing.
	/// </summary>
	private UILabel m_EventIconLabel;

	[SerializeField]
	[DisplayName("アダプタ：通常クエスト")]
	private ListItemAdapter m_NormalQuestAdapter;

	[SerializeField]
	[DisplayName("アダプタ：イベントクエスト")]
	private ListItemAdapter m_EventQuestAdapter;

	[SerializeField]
	[DisplayName("注意文TopObj")]
	private GameObject m_AttentionTopObj;

	[SerializeField]
	[DisplayName("注意文ラベル")]
	private UILabel m_AttentionLabel;

	[SerializeField]
	[DisplayName("バナー")]
	private CmnBanner m_Banner;
	private BannerData[] m_BannerDataList;

	/// <summary>
	/// SetQuestList picks the adapter from this tab, so it must be set before the list is filled.
	/// </summary>
	private QuestQuestSelectController.TabButtonType m_Tab;

	/// <summary>
	/// データをセットする
	/// </summary>
	public void SetData(QuestData[] _quest_list, int _event_type, BannerData[] _banner_list)
	{
		// イベント種別の表示
		SetEventFukidashi(_event_type);


		// タブの作成
		for (int i = 0, num = m_ButtonTabList.Length; i < num; ++i)
		{
			// All m_ButtonTabNum tabs must have arrived through OnCreateTab first. Each tab gets
			// its own index, which it later passes to ButtonClickFunc.
			m_ButtonTabList[i].SetData(i, TextData.GetText(40100 + i), ButtonClickFunc);
		}

		// 移動時(戻り時)に保持されているタブをセットする
		switch (QuestScene.Param.quest_type)
		{
			case 1:			// 通常クエスト
			{
				m_Tab = QuestQuestSelectController.TabButtonType.Normal;
			}
			break;
			case 2:			// 強行クエスト
			{
				m_Tab = QuestQuestSelectController.TabButtonType.Force;
			}
			break;
			case 3:			// 通常イベント
			case 4:			// ランキングイベント
			{
				m_Tab = QuestQuestSelectController.TabButtonType.Event;
			}
			break;
		}
		// quest_type 3 and 4 both select the Event tab. Any other value keeps the previous tab,
		// which is Normal on first use.
		SetTab(m_Tab);

		SetQuestList(_quest_list);

		m_BannerDataList = _banner_list;
		if (m_Banner != null)
		{
			m_Banner.SetData(m_BannerDataList);
		}

		TutorialManager.Initialize(RuntimeData.UserID);
		if (TutorialManager.IsFinished())
		{
			if (!TutorialManager.IsClearSubTutorial(SubTutorialType.QUEST))
			{
				AppSceneBase.CommonMenuManager.OpenSubTutorialDialog(SubTutorialType.QUEST);
			}
			else if (!TutorialManager.IsClearSubTutorial(SubTutorialType.GO_PARTY))
			{
				int s1_01_stage_id = MasterDataManager.GetConstantMaster<int>("subtutorial_party_stage_id");
				// Opens the GO_PARTY sub-tutorial once for each listed quest that contains the
				// configured stage with that stage cleared.
				foreach (QuestData quest_data in _quest_list)
				{
					StageData s1_01_data = quest_data.GetStageData(s1_01_stage_id);
					if (s1_01_data == null)
					{
						continue;
					}

					if (s1_01_data.IsClear)
					{
						AppSceneBase.CommonMenuManager.OpenSubTutorialDialog(SubTutorialType.GO_PARTY);
					}
				}
			}
		}
	}

	private void SetEventFukidashi(int _event_type)
	{
		if (m_EventIconObj == null || m_EventIconLabel == null)
		{
			return;
		}

		string text = string.Empty;

		// Only event types 1 and 3 produce text; any other type leaves the text empty and hides
		// the icon.
		switch (_event_type)
		{
			case 1:
			{
				text = TextData.GetText(40110);
			}
			break;
			case 3:
			{
				text = TextData.GetText(40111);
			}
			break;
		}

		if (text != string.Empty)
		{
			m_EventIconObj.SafeActive(true);
			m_EventIconLabel.SafeText(text);
		}
		else
		{
			m_EventIconObj.SafeActive(false);
		}
	}

	public void SetTab(QuestQuestSelectController.TabButtonType _tab)
	{
		for (int i = 0; i < m_ButtonTabNum; ++i)
		{
			if (i == (int)_tab)
			{
				m_ButtonTabList[i].SetActive(true);
			}
			else
			{
				m_ButtonTabList[i].SetActive(false);
			}
		}
	}

	private void SetQuestList(QuestData[] _quest_list)
	{
		// 一度アイテムをすべて削除する
		if (m_NormalQuestAdapter != null)
		{
			// Both adapters are cleared, so the list of the tab not shown does not keep old rows.
			m_NormalQuestAdapter.Clear();
		}
		if (m_EventQuestAdapter != null)
		{
			m_EventQuestAdapter.Clear();
		}

		// 注意文の表示
		if (m_AttentionTopObj != null && m_AttentionLabel != null)
		{
			if (_quest_list == null || _quest_list.Length == 0)
			{
				m_AttentionTopObj.SafeActive(true);
				m_AttentionLabel.SafeText(TextData.GetText(40120));		// 探索クエストがありません
			}
			else
			{
				string attention_text = TextData.GetText(40121);
				if (string.IsNullOrEmpty(attention_text))
				{
					m_AttentionTopObj.SafeActive(false);
				}
				else
				{
					m_AttentionTopObj.SafeActive(true);
					m_AttentionLabel.SafeText(attention_text);
				}
			}
		}

		// またクエスト一覧が無い場合は何もできない
		if (_quest_list == null)
		{
			// A null list stops after the clearing and the no-quest note. An empty array still
			// reaches Create with no items.
			return;
		}

		// クエスト一覧を更新
		var item_list = new List<QuestQuestListItem.Data>();
		foreach (QuestData quest_data in _quest_list)
		{
			var data = new QuestQuestListItem.Data();

			data.quest_data = quest_data;
			data.click_func = ItemClickFunc;

			item_list.Add(data);
		}
		if (m_Tab == QuestQuestSelectController.TabButtonType.Normal || m_Tab == QuestQuestSelectController.TabButtonType.Force)
		{
			if (m_NormalQuestAdapter != null)
			{
				m_NormalQuestAdapter.Create(item_list.ToArray());
			}
		}
		else
		{
			if (m_EventQuestAdapter != null)
			{
				m_EventQuestAdapter.Create(item_list.ToArray());
			}
		}
	}

	public IEnumerator yieldChangeTab(QuestQuestSelectController.TabButtonType _tab)
	{
		// 保持しているタブと同じであれば何もしない
		if (m_Tab == _tab)
		{
			yield break;
		}

		// m_Tab is set before the request is awaited, so a second tap on the same tab while it
		// loads is ignored.
		m_Tab = _tab;
		QuestScene scene = SceneManager.CurrentScene as QuestScene;
		QuestData[] quest_list = null;

		// タブに合わせたクエスト一覧を取得・更新
		switch (m_Tab)
		{
			case TabButtonType.Normal:
			{
				// A null result means the list has not been fetched yet, so it is requested and
				// read again. If it is still null, SetQuestList shows the no-quest note.
				quest_list = scene.GetQuestList(1);
				if (quest_list == null)
				{
					yield return StartCoroutine(scene.RequestQuestNormalQuestList());
					quest_list = scene.GetQuestList(1);
				}
			}
			break;
			case TabButtonType.Force:
			{
				quest_list = scene.GetQuestList(2);
				if (quest_list == null)
				{
					yield return StartCoroutine(scene.RequestQuestForceQuestList());
					quest_list = scene.GetQuestList(2);
				}
			}
			break;
			case TabButtonType.Event:
			{
				quest_list = scene.GetQuestList(3);
				if (quest_list == null)
				{
					yield return StartCoroutine(scene.RequestQuestEventQuestList());
					quest_list = scene.GetQuestList(3);
				}
			}
			break;
		}

		// まずタブ表示を切り替える
		SetTab(m_Tab);

		// 次にクエストリストを更新
		SetQuestList(quest_list);

		// イベント種別の更新
		SetEventFukidashi(QuestScene.Param.current_event_type);
	}

	/// <summary>
	/// クエストアイテムをクリック
	/// </summary>
	/// <param name="_quest"></param>
	public void ItemClickFunc(QuestData _quest)
	{
		// The tab decides quest_type, which yieldChangeBattle on the party screen later uses to
		// choose the decision request.
		QuestScene.Param.select_quest_id = _quest.Master.quest_id;
		switch (m_Tab)
		{
			case TabButtonType.Normal:
			{
				QuestScene.Param.quest_type = 1;
			}
			break;
			case TabButtonType.Force:
			{
				QuestScene.Param.quest_type = 2;
			}
			break;
			case TabButtonType.Event:
			{
				QuestScene.Param.quest_type = 3;
			}
			break;
		}

		// ランキングイベントの場合
		if (_quest.Master.event_type == 3)
		{
			// quest_type は 4 になる
			QuestScene.Param.quest_type = 4;

			// ランキングイベントの場合はフラグが立っていないため内部で初期化リクエストを送る
			var request_data = new RequestData_Ranking_EventInit();
			// For ranking events, the menu opens only inside the response callback, after the
			// response is stored in QuestScene.Param.ranking_event.
			request_data.event_id = _quest.Master.event_id;

			AppHttpRequest.Send<ResponseData_Ranking_EventInit>(APINames.RANKING_EVENT_INIT, request_data,
				delegate(ResponseData_Ranking_EventInit response)
				{
					QuestScene.Param.ranking_event = response;

					// 現在のクエストを保持し、画面遷移
					AppSceneBase.OpenMenu((int)QuestScene.MenuType.RankingEventTop, true, true);
				}
			);
		}
		else
		{
			// 通常クエスト or 強行クエストで効果を持っているアイテムに関するマスタをクリアする
			ParamData.EffectItemMasterList = null;

			// 現在のクエストを保持し、画面遷移
			AppSceneBase.OpenMenu((int)QuestScene.MenuType.StageInfo, true, true);
		}
	}

	public void ButtonClickFunc(int type)
	{
		QuestQuestSelectController.TabButtonType tab = (QuestQuestSelectController.TabButtonType)type;

		// The tab change runs as a coroutine because it may wait for a list request.
		StartCoroutine(yieldChangeTab(tab));
	}

	/// <summary>
	/// エヴェントポップアップ読込後の処理
	/// </summary>
	/// <param name="linkPrefab"></param>
	/// <param name="create"></param>
	public void OnCreateEventPopup(LinkPrefab linkPrefab, GameObject create)
	{
		m_EventIconObj = create;
		m_EventIconLabel = create.GetComponentInChildren<UILabel>();
	}

	/// <summary>
	/// タブ読込後の処理
	/// </summary>
	/// <param name="linkPrefab"></param>
	/// <param name="create"></param>
	public void OnCreateTab(LinkPrefab linkPrefab, GameObject create)
	{
		if (m_ButtonTabList == null)
		{
			// Created on the first tab callback. Each tab is stored at its linkPrefab.Number, so
			// tabs may arrive in any order.
			m_ButtonTabList = new CmnButtonTabDisplay[m_ButtonTabNum];
		}

		CmnButtonTabDisplay tab_disp = create.GetComponent<CmnButtonTabDisplay>();
		if (tab_disp != null)
		{
			m_ButtonTabList[linkPrefab.Number] = tab_disp;
		}
	}
}
