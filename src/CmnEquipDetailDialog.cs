/*
 * Shows details for one piece of equipment with up to three buttons. SetData stores the item,
 * shows the new-item mark from its inventory flag, passes the item to the linked detail display,
 * hides the SNS button, and sets up a single centre close button. Callers may then call
 * SetButtonStyle and the Set...Button methods to switch to a yes/no pair. Each click handler runs
 * its stored callback, if any, and then closes the dialog. Linked parts arrive through the
 * link-prefab callbacks.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// アイテム詳細ダイアログ
/// </summary>
public class CmnEquipDetailDialog : AppDialogBase
{
	[SerializeField][DisplayName("タイトルラベル")]	private UILabel m_TitleLabel;
	[SerializeField][DisplayName("装備詳細表示(Link)")] private CmnEquipDetailDisplay m_EquipDetailDisplay;
	
	[SerializeField][DisplayName("Newアイコンスプライト")]	private UISprite m_NewIconSprite;
	[SerializeField][DisplayName("SNSボタン(Link)")] private CmnButtonSNS m_SnsButton;
	
	[SerializeField]
	[BeginGroup("ボタン")]
	[DisplayName("真ん中ボタン(Link)")]	private CmnDialogButton m_ButtonCenter;
	[SerializeField]
	[DisplayName("ポジティブボタン(Link)")]	private CmnDialogButton m_ButtonPositive;
	[SerializeField]
	[DisplayName("ネガティブボタン(Link)")] [EndGroup]	private CmnDialogButton m_ButtonNegative;

	//////////////////////////////////////////////////////////////////////////////
	// メンバ変数
	EquipData m_Data;
	/// <summary>
	/// Recorded by SetButtonStyle; it only decides which buttons are visible.
	/// </summary>
	DialogButtonStyle m_ButtonStyle;
	
	/// <summary>
	/// Each click handler reads its own delegate. SetData clears the positive and negative
	/// delegates and sets the centre one.
	/// </summary>
	CommonDialog.OnButtonClickDelegate m_ButtonCenterClickDelegate = null;
	CommonDialog.OnButtonClickDelegate m_ButtonPositiveClickDelegate = null;
	CommonDialog.OnButtonClickDelegate m_ButtonNegativeClickDelegate = null;

	//////////////////////////////////////////////////////////////////////////////
	// プロパティ
	
	/// SNSボタン
	public CmnButtonSNS SnsButton
	{
		get { return this.m_SnsButton; }
	}
	
	/// 初期化
	public void SetData(string _title, EquipData _equip, CommonDialog.OnButtonClickDelegate center_callback = null)
	{
		// A null item leaves the previous contents and callbacks in place.
		if (_equip == null)
		{
			return;
		}
		
		this.m_Data = _equip;
		this.m_ButtonCenterClickDelegate = center_callback;
		this.m_ButtonPositiveClickDelegate = null;
		this.m_ButtonNegativeClickDelegate = null;
		
		if (this.m_TitleLabel != null)
		{
			this.m_TitleLabel.SafeText(_title);
		}
		
		if (this.m_NewIconSprite != null)
		{
			// The mark is shown only while the inventory flags the item as first obtained.
			this.m_NewIconSprite.gameObject.SafeActive( this.m_Data.InventoryData.is_firstget );
		}

		// Paramエリアの描画
		if (this.m_EquipDetailDisplay != null)
		{
			this.m_EquipDetailDisplay.SetData(this.m_Data);
		}
		
		if (this.m_SnsButton != null)
		{
			this.m_SnsButton.gameObject.SafeActive(false);
		}
		
		// Close style shows only the centre button. Because this runs at the end of SetData, a
		// later SetButtonStyle call from the caller overrides it.
		SetButtonStyle(DialogButtonStyle.Close);
		SetCenterButton(DialogButtonCategory.Neutral, TextData.GetText(20004), this.m_ButtonCenterClickDelegate);
	} // SetData()

	/// 差分表示
	public void SetBeforeAfter(EquipData _before_equip, EquipData _after_equip, CmnParamDisplay.ViewType _param_view_type)
	{
		// Switches the linked display to a before/after comparison of two items in the given
		// parameter view.
		if (this.m_EquipDetailDisplay != null)
		{
			this.m_EquipDetailDisplay.SetData(_before_equip, _after_equip, _param_view_type);
		}
	} // SetBeforeAfter()
	/// ボタン制御

	/// ボタンスタイル設定
	public void SetButtonStyle(DialogButtonStyle _style)
	{
		this.m_ButtonStyle = _style;

		// All three buttons are hidden first, so a style not handled by the switch leaves none
		// visible. YesNo shows the positive and negative buttons; OK and Close show the centre
		// one.
		this.m_ButtonCenter.gameObject.SafeActive(false);
		this.m_ButtonPositive.gameObject.SafeActive(false);
		this.m_ButtonNegative.gameObject.SafeActive(false);
		
		switch (m_ButtonStyle)
		{
		case DialogButtonStyle.YesNo:
			this.m_ButtonPositive.gameObject.SafeActive(true);
			this.m_ButtonNegative.gameObject.SafeActive(true);
			break;
		case DialogButtonStyle.OK:
		case DialogButtonStyle.Close:
			this.m_ButtonCenter.gameObject.SafeActive(true);
			break;
		}
	} // SetButtonStyle()

	/// 中央ボタン
	public void SetCenterButton(DialogButtonCategory _category, string _text, CommonDialog.OnButtonClickDelegate _callback = null)
	{
		if (this.m_ButtonCenter != null)
		{
			this.m_ButtonCenter.Category = _category;
			this.m_ButtonCenter.Label = _text;
		}
		// The callback is stored even when the button is missing, and it replaces any earlier
		// centre callback, including the one set by SetData.
		this.m_ButtonCenterClickDelegate = _callback;
	} // SetCenterButton()
	
	/// Positiveボタン
	public void SetPositiveButton(DialogButtonCategory _category, string _text, CommonDialog.OnButtonClickDelegate _callback = null)
	{
		if (this.m_ButtonPositive != null)
		{
			this.m_ButtonPositive.Category = _category;
			this.m_ButtonPositive.Label = _text;
		}
		this.m_ButtonPositiveClickDelegate = _callback;
	} // SetPositiveButton()
	
	/// Negativeボタン
	public void SetNegativeButton(DialogButtonCategory _category, string _text, CommonDialog.OnButtonClickDelegate _callback = null)
	{
		if (this.m_ButtonNegative != null)
		{
			this.m_ButtonNegative.Category = _category;
			this.m_ButtonNegative.Label = _text;
		}
		this.m_ButtonNegativeClickDelegate = _callback;
	} // SetNegativeButton()
	
	/// OKボタン
	public void OnClickButtonCenter()
	{
		if (this.m_ButtonCenterClickDelegate != null)
		{
			// The centre and positive buttons report OK and the negative button reports Cancel;
			// the dialog closes whether or not a callback is set.
			this.m_ButtonCenterClickDelegate.Invoke(DialogResult.OK);
		}
		this.Close();
	} // OnClickButtonCenter()

	/// Positiveボタン
	public void OnClickButtonPositive()
	{
		if (this.m_ButtonPositiveClickDelegate != null)
		{
			this.m_ButtonPositiveClickDelegate.Invoke(DialogResult.OK);
		}
		this.Close();
	} // OnClickButtonPositive()

	/// Negativeボタン
	public void OnClickButtonNegative()
	{
		if (this.m_ButtonNegativeClickDelegate != null)
		{
			this.m_ButtonNegativeClickDelegate.Invoke(DialogResult.Cancel);
		}
		this.Close();
	} // OnClickButtonNegative()

	
	// 以下、リンクプレハブ生成後の処理
	public void OnCreateEquipDetailDisplay(LinkPrefab linkPrefab, GameObject create)
	{
		this.m_EquipDetailDisplay = create.GetComponent<CmnEquipDetailDisplay>();
	} // OnCreateEquipDetailDisplay()

	public void OnCreateSnsButton(LinkPrefab linkPrefab, GameObject create)
	{
		this.m_SnsButton = create.GetComponent<CmnButtonSNS>();
	}

	public void OnCreateCenterButton(LinkPrefab linkPrefab, GameObject create)
	{
		this.m_ButtonCenter = create.GetComponent<CmnDialogButton>();
	}

	public void OnCreatePositiveButton(LinkPrefab linkPrefab, GameObject create)
	{
		this.m_ButtonPositive = create.GetComponent<CmnDialogButton>();
	}

	public void OnCreateNegativeButton(LinkPrefab linkPrefab, GameObject create)
	{
		this.m_ButtonNegative = create.GetComponent<CmnDialogButton>();
	}

} // class CmnEquipDetailDialog
