/*
 * A paged tutorial dialog. SetData turns each texture name into a list item whose click advances
 * the adapter by one page, stores the per-page titles and the page count, and hides the close
 * button. IndexChangeFunc is called once from SetData and then on adapter index changes once Start
 * has subscribed it. It shows the title for the current page and reveals the close button on the
 * last page. Closing runs the stored callback before the dialog closes.
 */
using System.Collections.Generic;
using UnityEngine;
using VelveRix;

/// <summary>
/// サブチュート用ダイアログ
/// </summary>
public class CmnSubTutorialDialog : AppDialogBase {

	// ダイアログのタイトル
	[SerializeField]
	[DisplayName("タイトル")]
	private UILabel m_DialogTitle;

	// アダプタ
	[DisplayName("アダプタ")]
	[SerializeField]
	private ListItemAdapter m_Adapter;

	/// <summary>
	/// SetData hides this button and it is shown on reaching the last page, so the reader pages
	/// through before it appears.
	/// </summary>
	[SerializeField]
	[DisplayName("閉じるボタンオブジェクト")]
	private GameObject m_CloseBtnObject;

	// タイトル群
	private string[] m_TitleList;

	// ページ数
	private int m_PageCount;
	
	// 閉じる際のコールバック
	private System.Action m_CloseCallback;

	/// <summary>
	/// データのセットアップ
	/// </summary>
	/// <param name="_title_list">タイトル群</param>
	/// <param name="_texture_list">表示数分のテクスチャ名</param>
	/// <param name="_callback">閉じる際のコールバック</param>
	public void SetData(
		string[] _title_list,
		string[] _texture_list,
		System.Action _callback
	)
	{
		if(this.m_DialogTitle != null) {
			this.m_DialogTitle.SafeText(string.Empty);
		}

		this.m_TitleList = _title_list;
		// The page count comes from the textures, not from the titles. Titles beyond the page
		// count are never shown, and pages without a title show an empty title.
		this.m_PageCount = _texture_list.Length;
		this.m_CloseCallback = _callback;

		// 表示初期化
		if(this.m_CloseBtnObject != null) {
			this.m_CloseBtnObject.SafeActive(false);
		}

		List<CmnSubTutorialListItem.Data> data = new List<CmnSubTutorialListItem.Data>();
		foreach(string texture_name in _texture_list) {
			CmnSubTutorialListItem.Data d = new CmnSubTutorialListItem.Data();
			d.resource_name = texture_name;
			// Tapping any page runs OnClickScroll, which moves forward one page.
			d.click_func = this.OnClickScroll;
			data.Add(d);
		}

		if(this.m_Adapter != null) {
			this.m_Adapter.Create(data.ToArray());
		}

		// Called directly so the title and close-button state are applied right away instead of
		// waiting for an index change.
		this.IndexChangeFunc();
	}

	private void Start()
	{
		if(this.m_Adapter != null) {
			// Subscribed in Start and removed in OnDestroy, so the handler stays attached for the
			// lifetime of the dialog.
			this.m_Adapter.OnIndexChanged += this.IndexChangeFunc;
		}
	}

	private void OnDestroy()
	{
		if(this.m_Adapter != null) {
			this.m_Adapter.OnIndexChanged -= this.IndexChangeFunc;
		}
	}

	/// <summary>
	/// インデックスの変更があったときの処理
	/// </summary>
	public void IndexChangeFunc()
	{
		if(this.m_Adapter == null) {
			return;
		}

		if(this.m_DialogTitle != null) {
			// Requires SetData to have stored m_TitleList. An index outside the title array's
			// bounds shows an empty title.
			if(0 <= this.m_Adapter.Index && this.m_Adapter.Index < this.m_TitleList.Length) {
				this.m_DialogTitle.SafeText(this.m_TitleList[this.m_Adapter.Index]);
			} else {
				this.m_DialogTitle.SafeText(string.Empty);
			}
		}

		if(this.m_CloseBtnObject != null) {
			// The last page is judged by the page count. The close button is
			// never hidden again once shown.
			if(this.m_Adapter.Index == this.m_PageCount - 1) {
				// For example, with three textures m_PageCount is 3 and the button appears when
				// the index reaches 2.
				this.m_CloseBtnObject.SafeActive(true);
			}
		}
	}

	// リストアイテムクリック時
	private void OnClickScroll()
	{
		if(null != this.m_Adapter) {
			this.m_Adapter.MoveScrollByPage(1);
		}
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void OnClickCloseButton()
	{
		if(this.m_CloseCallback != null) {
			// The callback runs before Close, while the dialog is still open.
			m_CloseCallback();
		}
		this.Close();
	}

	void OnCreateCloseButton(LinkPrefab linkPrefab, GameObject create)
	{
		// The label is read from the created object itself, not from its children.
		UILabel label = create.GetComponent<UILabel>();
		label.SafeText(TextData.GetText(160300));
	}
}
