using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using VelveRix;

/// <summary>
/// ステージリスト表示
/// </summary>
public class QuestStageListDisplay : DWBehaviour
{
	/// <summary>
	/// ステージアダプタ
	/// </summary>
	[DisplayName("アダプタ(CenterFocus)")]
	[SerializeField]
	private CenterFocusListItemAdapter m_Adapter = null;

	/// <summary>
	/// 左矢印
	/// </summary>
	[DisplayName("矢印左(link)")]
	[SerializeField]
	private GameObject m_LeftArrowObj = null;

	/// <summary>
	/// 右矢印
	/// </summary>
	[DisplayName("矢印右(link)")]
	[SerializeField]
	private GameObject m_RightArrowObj = null;

	/// <summary>
	/// ステージフォーカス変更時イベント
	/// </summary>
	private Action<StageData> m_OnIndexChangedFunc = null;

	/// <summary>
	/// ステージ選択時のイベント
	/// </summary>
	private Action<StageData> m_OnStageSelectFunc = null;

	/// <summary>
	/// ステージ変更時関数
	/// </summary>
	public Action<StageData> OnIndexChangedFunc
	{
		get { return m_OnIndexChangedFunc; }
		set { m_OnIndexChangedFunc = value; }
	}

	/// <summary>
	/// ステージ選択時関数
	/// </summary>
	public Action<StageData> OnStageSelectFunc
	{
		get { return m_OnStageSelectFunc; }
		set { m_OnStageSelectFunc = value; }
	}

	/// <summary>
	/// クリックイベント
	/// </summary>
	/// <param name="_stage"></param>
	public void ItemClickFunc(StageData _stage)
	{
		if (m_OnStageSelectFunc != null)
		{
			m_OnStageSelectFunc(_stage);
		}
	}

	/// <summary>
	/// フォーカスイベント
	/// </summary>
	/// <param name="_stage"></param>
	private void ItemFocusFunc(StageData _stage)
	{
		// The arrows are refreshed on every focus change, before the controller is notified.
		ChangeArrowVisible();
		if (m_OnIndexChangedFunc != null)
		{
			m_OnIndexChangedFunc(_stage);
		}
	}

	/// <summary>
	/// ステージデータ設定
	/// </summary>
	public void SetData(StageData[] _stage_list)
	{
		//ステージごとにリストアイテムに渡すデータを生成して
		List<QuestStageListItem.Data> item_data_list = new List<QuestStageListItem.Data>();
		// One item is made per stage, in the same order, so adapter indices match indices into the
		// stage array and the controller's focus index.
		foreach (StageData stage_data in _stage_list)
		{
			QuestStageListItem.Data data = new QuestStageListItem.Data();

			//ステージ情報
			data.stage_data = stage_data;

			//コールバック
			data.click_func = ItemClickFunc;
			// Both callbacks point back here, so arrow updates happen before the handlers set by
			// the controller run.
			data.focus_func = ItemFocusFunc;

			item_data_list.Add(data);
		}

		//アダプタに定義、生成
		if(m_Adapter != null)
		{
			// Clear runs before Create so items from a previously shown quest do not remain.
			m_Adapter.Clear();
			m_Adapter.Create(item_data_list.ToArray());
		}

		//矢印表示切り替え
		ChangeArrowVisible();
	}

	/// <summary>
	/// フォーカスインデックスにスクロールを合わせるすコルーチンを呼ぶ
	/// </summary>
	/// <param name="_focus_index"></param>
	/// <returns></returns>
	public IEnumerator yieldScroll(int _focus_index)
	{
		if (m_Adapter != null)
		{
			//一番前(無いとリストのセンタリング位置が変わる)
			m_Adapter.Scroll(0);
		}
		// Waiting one frame lets the scroll to the front take effect before moving to the focus
		// index.
		yield return null;

		if (m_Adapter != null)
		{
			//フォーカスインデックスに移動
			m_Adapter.Scroll(_focus_index);
		}
	}

	/// <summary>
	/// スクロールビューの
	/// 矢印表示切り替え
	/// </summary>
	private void ChangeArrowVisible()
	{
		//リストが渡されていないとき
		if (m_Adapter == null) 
		{ 
			// その時は両矢印を非表示設定にして
			if (m_LeftArrowObj != null) { m_LeftArrowObj.SetActive(false); }
			if(m_RightArrowObj != null) { m_RightArrowObj.SetActive(false);}

			//ここで処理を返す
			return ;
		}

		// 渡されているならリストのインデックスをいただく（中央表示のステージがまずどこか）
		int index = m_Adapter.Index;

		// アダプタ要素を持つかの判定変数
		bool is_left_end = (index <= 0);
		// With one item, both flags are true and both arrows hide. At index 2 of 3 items, only the
		// right arrow hides.
		bool is_right_end = (index >= m_Adapter.ItemCount - 1);

		// 矢印のアクティブフラグ設定
		//
		// 矢印は「存在するなら」左に行く矢印、右に行く矢印があるのが今の仕様
		//
		// 端にきたらActive　= falseにしたい。
		//
		// is_left_endが「左にこれ以上もうアダプタ無い」だったら
		// 左矢印は表示しない！ -> そうでなければ表示！
		//
		// is_right_endが「右にこれ以上もうアダプタ無い」だったら
		// 右矢印は表示しない！ -> そうでなければ表示！
		if (m_LeftArrowObj != null)  { m_LeftArrowObj.SetActive(!is_left_end);}
		if (m_RightArrowObj != null) { m_RightArrowObj.SetActive(!is_right_end);}
	}

	/// <summary>
	/// 左ボタン押下時
	/// </summary>
	public void OnClickLeftArrow()
	{
		// Moves one item toward the front; the adapter is expected to be assigned here.
		m_Adapter.MoveScrollByLine(-1);
	}

	/// <summary>
	/// 右ボタン押下時
	/// </summary>
	public void OnClickRightArrow()
	{
		m_Adapter.MoveScrollByLine(+1);
	}

	/// <summary>
	/// 左矢印生成時
	/// </summary>
	/// <param name="linkPrefab"></param>
	/// <param name="create"></param>
	public void OnCreateLeftArrow(LinkPrefab linkPrefab, GameObject create)
	{
		// The arrows come from linked prefabs and are stored when created, so ChangeArrowVisible
		// only affects them after these callbacks have run.
		m_LeftArrowObj = create;
	}

	/// <summary>
	/// 右矢印生成時
	/// </summary>
	/// <param name="linkPrefab"></param>
	/// <param name="create"></param>
	public void OnCreateRightArrow(LinkPrefab linkPrefab, GameObject create)
	{
		m_RightArrowObj = create;
	}
}
