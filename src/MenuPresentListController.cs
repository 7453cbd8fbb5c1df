/*
 * Drives the present box screen: two tabs switch between presents waiting to be received and the
 * received history. Both lists are read from the shared MenuScene.Param and shown through a list
 * adapter with count and notice labels. The tab displays and the batch receive button are captured
 * by prefab-creation callbacks, which have to run before SetData indexes them. Receiving, single
 * or batch, stores the target ids in MenuScene.Param, sets the scene's success callback and opens
 * a dialog. When that callback runs, the current tab is rebuilt from the updated lists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

//======================================================================
// <summary>
// プレゼント一覧Listコントローラクラス
// </summary>
//======================================================================
public class MenuPresentListController : AppMenuBase
{
	/// <summary>
	/// The values equal tab indexes. SetData and ButtonClickFunc compare tab index i with them, and
	/// ButtonClickFunc casts the clicked index back to this type.
	/// </summary>
	public enum DisplayType
	{
		Receive  = 0,
		History  = 1
	}

	/// <summary>
	/// Sizes m_ButtonTabList and bounds every loop over the tabs.
	/// </summary>
	[DisplayName("ボタンタブの数")]
	[SerializeField]
	private int m_ButtonTabNum = 2;
	/// <summary>
	/// Filled slot by slot by OnCreateTab, using each link prefab's Number as the index.
	/// </summary>
	private CmnButtonTabDisplay[] m_ButtonTabList = null;

	[DisplayName("現在数/最大数ラベル")]
	[SerializeField]
	private UILabel m_PossessionLabel = null;
	[DisplayName("注意文")]
	[SerializeField]
	private UILabel m_AttentionLabel = null;
	[DisplayName("アダプター")]
	[SerializeField]
	private ListItemAdapter m_PresentListAdapter = null;
	[DisplayName("一括受取ボタンTOP")]
	[SerializeField]
	private GameObject m_BatchReceiveButtonTop = null;
	/// <summary>
	/// Taken from the first bottom button created, in OnCreateBottomButton.
	/// </summary>
	private CmnDialogButton m_BatchReceiveButton = null;

	/// <summary>
	/// Limits shown in the count and notice labels. The receive tab uses m_PresentMax and the
	/// history tab uses m_PresentHistoryMax.
	/// </summary>
	private int m_PresentMax = 0;
	private int m_PresentHistoryMax = 0;
	private DisplayType m_CurrentDispType = DisplayType.Receive;

	//======================================================================
	// <summary>
	// データ設定
	// </summary>
	//======================================================================
	public void SetData(int present_max, int present_history_max)
	{
		m_PresentMax = present_max;
		m_PresentHistoryMax = present_history_max;
		for (int i = 0; i < m_ButtonTabNum; i++)
		{
			// Tab labels come from consecutive text ids: tab 0 gets 100320 and tab 1 gets 100321.
			m_ButtonTabList[i].SetData(i, TextData.GetText(100320 + i), ButtonClickFunc);
		}
		m_BatchReceiveButton.Label = TextData.GetText(100331);
		for(int i = 0; i < m_ButtonTabNum; i++)
		{
			if(i == (int)m_CurrentDispType)
			{
				m_ButtonTabList[i].SetActive(true);
			}
			else
			{
				m_ButtonTabList[i].SetActive(false);
			}
		}
		switch(this.m_CurrentDispType)
		{
		case DisplayType.Receive:
			// The batch receive button is disabled when nothing is waiting to be received.
			if(MenuScene.Param.present_contents.Count == 0)
			{
				m_BatchReceiveButton.Category = DialogButtonCategory.Disable;
			}
			else
			{
				m_BatchReceiveButton.Category = DialogButtonCategory.Positive;
			}
			this.CreatePresentList(MenuScene.Param.present_contents.ToArray());
			break;
		case DisplayType.History:
			// Unlike YieldChangePresentList, SetData does not load a missing list before reading
			// it.
			this.CreatePresentList(MenuScene.Param.present_contents_history.ToArray());
			break;
		}
	}

	//======================================================================
	// <summary>
	// リスト作成
	// </summary>
	//======================================================================
	public void CreatePresentList(PresentContents[] contents)
	{
		if (null != m_PresentListAdapter)
		{
			if(contents != null)
			{
				var data_list = new List<MenuPresentListItem.Data>();
				for (int j = 0, size = contents.Length; j < size; j++)
				{
					var data = new MenuPresentListItem.Data();
					data.contents = contents[j];
					// Only receivable rows get a click action; history rows carry a null
					// click_func.
					if(this.m_CurrentDispType == DisplayType.Receive)
					{
						data.click_func = SingleReceiveFunc;
					}
					data_list.Add(data);
				}
				switch(this.m_CurrentDispType)
				{
				case DisplayType.Receive:
					m_PossessionLabel.SafeText(TextData.GetText(100332, contents.Length, m_PresentMax));
					m_AttentionLabel.SafeText(TextData.GetText(100330, m_PresentHistoryMax));
					break;
				case DisplayType.History:
					m_PossessionLabel.SafeText(TextData.GetText(100332, contents.Length, m_PresentHistoryMax));
					m_AttentionLabel.SafeText(TextData.GetText(100333, m_PresentHistoryMax));
					break;
				}
				m_PresentListAdapter.Create(data_list.ToArray());
				m_PresentListAdapter.Refresh();
			}
			else
			{
				// With null contents the count label shows 0 against m_PresentMax on either tab,
				// and the notice label keeps its previous text.
				m_PossessionLabel.SafeText(TextData.GetText(100332, 0, m_PresentMax));
				m_PresentListAdapter.Clear();
			}
		}
	}

	//======================================================================
	// <summary>
	// プレゼントリストインスタンス差し替えコルーチン
	// </summary>
	//======================================================================
	public IEnumerator YieldChangePresentList(DisplayType present_type)
	{
		MenuScene scene = SceneManager.CurrentScene as MenuScene;
		switch(present_type)
		{
		case DisplayType.Receive:
			// A list is loaded from the server only when it has never been loaded; after that the
			// cached list is reused.
			if(MenuScene.Param.present_contents == null)
			{
				yield return StartCoroutine(scene.RequestGetPresentBox(false));
			}
			if(MenuScene.Param.present_contents.Count == 0)
			{
				m_BatchReceiveButton.Category = DialogButtonCategory.Disable;
			}
			else
			{
				m_BatchReceiveButton.Category = DialogButtonCategory.Positive;
			}
			this.CreatePresentList(MenuScene.Param.present_contents.ToArray());
			break;
		case DisplayType.History:
			if(MenuScene.Param.present_contents_history == null)
			{
				yield return StartCoroutine(scene.RequestGetPresentBox(true));
			}
			this.CreatePresentList(MenuScene.Param.present_contents_history.ToArray());
			break;
		}
	}

	//======================================================================
	// <summary>
	// ボタンクリック処理
	// </summary>
	//======================================================================
	public void ButtonClickFunc(int type)
	{
		// The adapter is cleared only when the tab changes. Reselecting the current tab, as the
		// receive results do, rebuilds the list without clearing it first.
		if((int)this.m_CurrentDispType != type)
		{
			this.m_CurrentDispType = (DisplayType)type;
			m_PresentListAdapter.Clear();
		}
		for(int i = 0; i < m_ButtonTabNum; i++)
		{
			if(i == type)
			{
				m_ButtonTabList[i].SetActive(true);
			}
			else
			{
				m_ButtonTabList[i].SetActive(false);
			}
		}
		switch(type)
		{
		case (int)DisplayType.Receive:
			m_BatchReceiveButtonTop.SafeActive(true);
			StartCoroutine(YieldChangePresentList(DisplayType.Receive));
			break;
		case (int)DisplayType.History:
			m_BatchReceiveButtonTop.SafeActive(false);
			StartCoroutine(YieldChangePresentList(DisplayType.History));
			break;
		}
	}

	//======================================================================
	// <summary>
	// 単品受け取りボタンクリック
	// </summary>
	//======================================================================
	public void SingleReceiveFunc(PresentContents contents)
	{
		// A single receive sends a one-element id array through the same dialog path as the batch
		// receive.
		int[] present_box_ids = new int[] { contents.present_box_id };
		MenuScene.Param.target_present_box_ids = present_box_ids;
		MenuScene scene = SceneManager.CurrentScene as MenuScene;
		scene.NetworkSuccessFunc = ReceiveResultFunc;
		AppSceneBase.OpenDialog(16);
	}

	//======================================================================
	// <summary>
	// 一括受け取りボタンクリック
	// </summary>
	//======================================================================
	public void OnClickBatchReceiveButton()
	{
		List<int> present_box_ids = new List<int>();
		for (int i = 0, size = MenuScene.Param.present_contents.Count; i < size; i++)
		{
			present_box_ids.Add(MenuScene.Param.present_contents[i].present_box_id);
		}
		// Sorting and reversing gives descending ids before the cap. For example, [3, 9, 1, 7, 5]
		// with present_receive_max 3 becomes [9, 7, 5].
		present_box_ids.Sort();
		present_box_ids.Reverse();
		int max_num = MasterDataManager.GetConstantMaster<int>("present_receive_max");
		if (max_num < present_box_ids.Count)
		{
			present_box_ids = present_box_ids.GetRange(0, max_num);
		}
		MenuScene.Param.target_present_box_ids = present_box_ids.ToArray();
		MenuScene scene = SceneManager.CurrentScene as MenuScene;
		scene.NetworkSuccessFunc = BatchReceiveResultFunc;
		AppSceneBase.OpenDialog(16);
	}

	//======================================================================
	// <summary>
	// 単品受け取りダイアログ終了時
	// </summary>
	//======================================================================
	public void ReceiveResultFunc()
	{
		// Re-selecting the current tab rebuilds the list from the lists that the receive has just
		// updated.
		ButtonClickFunc((int)m_CurrentDispType);
	}

	//======================================================================
	// <summary>
	// 一括受け取りダイアログ終了時
	// </summary>
	//======================================================================
	public void BatchReceiveResultFunc()
	{
		ButtonClickFunc((int)m_CurrentDispType);
		// After a batch receive the list is also scrolled back to its first item.
		m_PresentListAdapter.Scroll(0);
	}

	//======================================================================
	// <summary>
	// リストのボタンタブが生成され...生成された場合に感知する
	// </summary>
	//======================================================================
	public void OnCreateTab(LinkPrefab linkPrefab, GameObject create)
	{
		if(this.m_ButtonTabList == null)
		{
			// The array is created when the first tab arrives, because tabs can be created in any
			// order.
			this.m_ButtonTabList = new CmnButtonTabDisplay[m_ButtonTabNum];
		}
		var button_tab_disp = create.GetComponent<CmnButtonTabDisplay>();
		if (null != button_tab_disp)
		{
			this.m_ButtonTabList[linkPrefab.Number] = button_tab_disp;
		}
	}

	//======================================================================
	// <summary>
	// リストのボタンが生成された...生成された場合に感知する
	// </summary>
	//======================================================================
	public void OnCreateBottomButton(LinkPrefab linkPrefab, GameObject create)
	{
		// Only the first bottom button created is kept.
		if (null == m_BatchReceiveButton)
		{
			m_BatchReceiveButton = create.GetComponent<CmnDialogButton>();
		}
	}
}
