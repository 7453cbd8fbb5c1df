/*
 * Lists every prize won from a draw in a scrolling adapter. SetData sorts the given array by
 * rarity in descending order, fills the fixed texts, and resets the buttons to a single close
 * button that carries the caller's callback. Each button handler invokes its delegate, if any, and
 * then always closes the dialog. The button references come from the link callbacks at the end and
 * must be set before SetData, because SetButtonStyle uses them without null checks.
 */
using System;
using UnityEngine;
using VelveRix;

/// <summary>
/// ガシャ結果一覧ダイアログクラスです.
/// </summary>
public class GachaResultListDialog : AppDialogBase
{
	[DisplayName("タイトル")]
	[SerializeField]
	private UILabel m_LabelTitle;

	[DisplayName("本文ラベル")]
	[SerializeField]
	protected UILabel m_LabelMessage;

	[DisplayName("警告文ラベル")]
	[SerializeField]
	protected UILabel m_LabelNotice;

	[DisplayName("アダプタ")]
	[SerializeField]
	private ListItemAdapter m_Adapter;

	[BeginGroup("ボタン")]
	[DisplayName("真ん中ボタン(Link)")]
	[SerializeField]
	private CmnDialogButton m_ButtonCenter;

	[DisplayName("ポジティブボタン(Link)")]
	[SerializeField]
	private CmnDialogButton m_ButtonPositive;

	[EndGroup()]
	[DisplayName("ネガティブボタン(Link)")]
	[SerializeField]
	private CmnDialogButton m_ButtonNegative;

    /** 取得報酬情報リスト */
	private GachaPrizeData[] m_PrizeList;

	/** ボタンスタイル */
	private DialogButtonStyle m_ButtonStyle;
	/// <summary>
	/// A null delegate means that button only closes the dialog.
	/// </summary>
	private CommonDialog.OnButtonClickDelegate m_ButtonCenterClickDelegate;
	private CommonDialog.OnButtonClickDelegate m_ButtonPositiveClickDelegate;
	private CommonDialog.OnButtonClickDelegate m_ButtonNegativeClickDelegate;

	/// <summary>
	/// 取得報酬情報をセット
	/// </summary>
	/// <param name="_prize_list">取得報酬情報リスト</param>
	/// <param name="center_callback">真ん中ボタン押下時処理</param>
	public void SetData(GachaPrizeData[] _prize_list ,CommonDialog.OnButtonClickDelegate center_callback = null)
	{
		// The array is kept by reference, so the in-place sort below also reorders the caller's
		// array.
		m_PrizeList = _prize_list;
		m_ButtonCenterClickDelegate = center_callback;
		// Positive and negative callbacks are cleared on every SetData, so a callback from an
		// earlier use cannot fire.
		m_ButtonPositiveClickDelegate = null;
		m_ButtonNegativeClickDelegate = null;

		// タイトル
		if(m_LabelTitle != null) 
		{
			m_LabelTitle.SafeText(TextData.GetText(90100));	
		}

		// 本文ラベル
		if(m_LabelMessage != null) {
			m_LabelMessage.SafeText(TextData.GetText(90101));	
		}

		// 注意文ラベル
		if(m_LabelNotice != null) 
		{
			m_LabelNotice.SafeText(TextData.GetText(90102));
		}

		// リスト
		if(m_Adapter != null) 
		{
			if(m_PrizeList != null ) 
			{
				// レアリティの高い順に並べる（１行目に最高レアリティが来るよう表示）
				System.Array.Sort(m_PrizeList, (x,y)=> y.Master.rarity - x.Master.rarity);
				// Resets the scroll to the top before rebuilding the list. After the sort,
				// rarities 1, 3, 2 appear in the order 3, 2, 1.
				m_Adapter.Scroll(0);

				m_Adapter.Create(m_PrizeList);
			}
			else 
			{
				// A null list empties the adapter instead of leaving the earlier rows.
				m_Adapter.Clear();
			}
		}

		SetButtonStyle(DialogButtonStyle.Close);
		// The center callback is passed again because SetCenterButton overwrites
		// m_ButtonCenterClickDelegate.
		SetCenterButton(DialogButtonCategory.Neutral, TextData.GetText(90104), m_ButtonCenterClickDelegate);
	}

	/// <summary>
	/// ボタンのスタイルを決定
	/// </summary>
	/// <param name="_style">ボタンスタイル</param>
	public void SetButtonStyle(DialogButtonStyle _style)
	{
		m_ButtonStyle = _style;

		// All three buttons are hidden first, then the chosen style shows its set. Any style
		// without a case leaves all of them hidden.
		m_ButtonCenter.gameObject.SafeActive(false);
		m_ButtonPositive.gameObject.SafeActive(false);
		m_ButtonNegative.gameObject.SafeActive(false);
		
		switch(m_ButtonStyle)
		{
			case DialogButtonStyle.YesNo:
				m_ButtonPositive.gameObject.SafeActive(true);
				m_ButtonNegative.gameObject.SafeActive(true);
			break;

			case DialogButtonStyle.OK:
			case DialogButtonStyle.Close:
				m_ButtonCenter.gameObject.SafeActive(true);
			break;
		}
	}

	/// <summary>
	/// ボタンの情報をセット
	/// </summary>
	/// <param name="_category">ボタンカテゴリ</param>
	/// <param name="_text">ボタンテキスト</param>
	/// <param name="_callback">ボタン押下時ハンドラ</param>
	public void SetCenterButton(DialogButtonCategory _category, string _text, CommonDialog.OnButtonClickDelegate _callback = null)
	{	
		if(m_ButtonCenter != null)
		{
			m_ButtonCenter.Category = _category;
			m_ButtonCenter.Label = _text;
		}
		// The callback is stored even when the center button is not linked.
		m_ButtonCenterClickDelegate = _callback;
	}

	/// <summary>
	/// ボタンの情報をセット
	/// </summary>
	/// <param name="_category">ボタンカテゴリ</param>
	/// <param name="_text">ボタンテキスト</param>
	/// <param name="_callback">ボタン押下時ハンドラ</param>
	public void SetPositiveButton(DialogButtonCategory _category, string _text, CommonDialog.OnButtonClickDelegate _callback = null)
	{
		if(m_ButtonPositive != null)
		{
			m_ButtonPositive.Category = _category;
			m_ButtonPositive.Label = _text;
		}
		m_ButtonPositiveClickDelegate = _callback;
	}

	/// <summary>
	/// ボタンの情報をセット
	/// </summary>
	/// <param name="_category">ボタンカテゴリ</param>
	/// <param name="_text">ボタンテキスト</param>
	/// <param name="_callback">ボタン押下時ハンドラ</param>
	public void SetNegativeButton(DialogButtonCategory _category, string _text, CommonDialog.OnButtonClickDelegate _callback = null)
	{
		if(m_ButtonNegative != null)
		{
			m_ButtonNegative.Category = _category;
			m_ButtonNegative.Label = _text;
		}
		m_ButtonNegativeClickDelegate = _callback;
	}

	#region リンク関数

	/// <summary>
	/// 真ん中ボタン押下処理
	/// </summary>
	public void OnClickButtonCenter()
	{
		if(m_ButtonCenterClickDelegate != null)
		{
			// Center and positive report OK, and negative reports Cancel. The dialog closes after
			// the callback whether or not one was set.
			m_ButtonCenterClickDelegate.Invoke(DialogResult.OK);
		}
		Close();
	}

	/// <summary>
	/// ポジティブボタン押下処理
	/// </summary>
	public void OnClickButtonPositive()
	{
		if(m_ButtonPositiveClickDelegate != null)
		{
			m_ButtonPositiveClickDelegate.Invoke(DialogResult.OK);
		}
		Close();
	}

	/// <summary>
	/// ネガティブボタン押下処理
	/// </summary>
	public void OnClickButtonNegative()
	{
		if(m_ButtonNegativeClickDelegate != null)
		{
			m_ButtonNegativeClickDelegate.Invoke(DialogResult.Cancel);
		}
		Close();
	}

	/// <summary>
	/// 真ん中ボタンの作成
	/// </summary>
	public void OnCreateCenterButton(LinkPrefab linkPrefab, GameObject create)
	{
		// Link callback that replaces the serialized center button with the created instance.
		m_ButtonCenter = create.GetComponent<CmnDialogButton>();
	}

	/// <summary>
	/// ポジティブボタンの作成
	/// </summary>
	public void OnCreatePositiveButton(LinkPrefab linkPrefab, GameObject create)
	{
		m_ButtonPositive = create.GetComponent<CmnDialogButton>();
	}

	/// <summary>
	/// ネガティブボタンの作成
	/// </summary>
	public void OnCreateNegativeButton(LinkPrefab linkPrefab, GameObject create)
	{
		m_ButtonNegative = create.GetComponent<CmnDialogButton>();
	}
	#endregion
}
