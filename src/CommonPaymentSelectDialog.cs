/*
 * Lets the player choose whether to pay an amount with free or charged currency. SetData must run
 * first: it fills the labels and buttons from a Data object and stores the data and callbacks that
 * the click handlers later read. The linked-prefab creation handlers capture the button
 * components. The free button reports its choice directly. The charged button first compares the
 * current charged balance with the amount; when short, it opens a shortage dialog whose purchase
 * callback re-checks the balance and completes the choice. Closing runs the cancel callback when
 * one was given, and otherwise closes the dialog itself.
 */
using UnityEngine;
using VelveRix;

public class CommonPaymentSelectDialog : AppDialogBase
{
	public delegate void OnDecideDelegate(CurrencyType type, PaymentData select);

	/// <summary>
	/// Amount and text ID drive the button display; customData is not read here and is handed back
	/// untouched to the decide callback.
	/// </summary>
	public struct PaymentData
	{
		public int amount;
		public int textID;
		public object customData;
	}

	public class Data
	{
		public PaymentData freeVMoneyData;
		public PaymentData chargeVMoneyData;
		public string title;
		public string message;
		public string buttonLabel;
		public string notice;
		public int shopcategory;
		public bool freeVMoneyVisible = true;
		public bool chargeVMoneyVisible = true;
	}

	[SerializeField]
	[DrawSeparator(false)]
	[DisplayName("タイトルラベル")]
	protected UILabel m_LabelTitle;

	[SerializeField]
	[DisplayName("本文ラベル")]
	protected UILabel m_LabelMessage;

	[SerializeField]
	[DisplayName("注意文ラベル")]
	protected UILabel m_NoticeLabel;

	[SerializeField]
	[DisplayName("所持無料石数ラベル")]
	protected UILabel m_LabelFreeVMoneyHave;

	[SerializeField]
	[DisplayName("無料石オブジェクト")]
	protected GameObject m_ObjFreeVMoney;

	[SerializeField]
	[DisplayName("所持課金石数ラベル")]
	protected UILabel m_LabelChargeVMoneyHave;

	[SerializeField]
	[DisplayName("課金石オブジェクト")]
	protected GameObject m_ObjChargeVMoney;

	[SerializeField]
	[DisplayName("グリッド")]
	protected UIGrid m_Grid;

	/// <summary>
	/// Set by the link creation handlers below; they stay null until the linked prefabs have been
	/// created.
	/// </summary>
	private PaymentSelectButton m_ButtonFreeVMoney;
	private PaymentSelectButton m_ButtonChargeVMoney;
	private CmnDialogButton m_ButtonClose;

	private Data m_Data;
	private OnDecideDelegate m_DecideDelegate;
	private System.Action m_CancelDelegate;

	#region 生成イベント
	protected void OnCreateLinkButtonFreeVMoney(LinkPrefab linkPrefab, GameObject create)
	{
		m_ButtonFreeVMoney = create.GetComponent<PaymentSelectButton>();
	}

	protected void OnCreateLinkButtonChargeVMoney(LinkPrefab linkPrefab, GameObject create)
	{
		m_ButtonChargeVMoney = create.GetComponent<PaymentSelectButton>();
	}

	protected void OnCreateLinkButtonClose(LinkPrefab linkPrefab, GameObject create)
	{
		m_ButtonClose = create.GetComponent<CmnDialogButton>();
	}
	#endregion

	#region データ設定
	public virtual void SetData(Data data, OnDecideDelegate callback, System.Action cancelCallback = null)
	{
		// Picks the text entry for each balance label by whether the balance covers the required
		// amount, e.g. FreeVMoney 50 with amount 100 gives 30006, while a balance of 100 or more
		// gives 30005.
		int wordIndexFreeVMoney = RuntimeData.FreeVMoney < data.freeVMoneyData.amount ? 30006 : 30005;
		int wordIndexChargeVMoney = RuntimeData.ChargeVMoney < data.chargeVMoneyData.amount ? 30006 : 30005;

		m_LabelTitle.SafeText(data.title ?? TextData.GetText(30000));	//使用するアイテムを選択してください。
		// A null title or message falls back to fixed text entries, but an empty string is shown
		// as empty.
		m_LabelMessage.SafeText(data.message ?? TextData.GetText(30001));
		m_LabelFreeVMoneyHave.SafeText(TextData.GetText(wordIndexFreeVMoney, RuntimeData.FreeVMoney));//T{0}:無料石
		m_LabelChargeVMoneyHave.SafeText(TextData.GetText(wordIndexChargeVMoney, RuntimeData.ChargeVMoney));//K{0}:課金石
		// If SetData runs before the linked buttons exist, the buttons are simply left
		// unconfigured.
		if(null != m_ButtonFreeVMoney)
		{
			m_ButtonFreeVMoney.SetData(CurrencyType.FreeVMoney, data.freeVMoneyData.amount, data.freeVMoneyData.textID);
		}
		if(null != m_ButtonChargeVMoney)
		{
			m_ButtonChargeVMoney.SetData(CurrencyType.ChargeVMoney, data.chargeVMoneyData.amount, data.chargeVMoneyData.textID);
		}
		// The close label is replaced only by a non-empty string; otherwise the button keeps its
		// current label.
		if(null != m_ButtonClose && false == string.IsNullOrEmpty(data.buttonLabel))
		{
			m_ButtonClose.Label = data.buttonLabel;
		}

		// A null notice clears the label rather than leaving text from an earlier use.
		m_NoticeLabel.SafeText(data.notice ?? string.Empty);
		
		if(null != m_ObjFreeVMoney)
		{
			m_ObjFreeVMoney.SafeActive(data.freeVMoneyVisible);
		}

		if(null != m_ObjChargeVMoney)
		{
			m_ObjChargeVMoney.SafeActive(data.chargeVMoneyVisible);
		}

		// Repositions after the currency objects are shown or hidden, so the layout matches the
		// visible set.
		if(null != m_Grid)
		{
			m_Grid.enabled = true;
			m_Grid.Reposition();
		}

		// The click handlers read these fields, so SetData must precede any button click.
		m_Data = data;
		m_DecideDelegate = callback;
		m_CancelDelegate = cancelCallback;
	}
	#endregion

	#region ボタンイベント
	public void OnButtonClickFreeVMoney()
	{
		if(null != m_DecideDelegate)
		{
			// Hands back the stored free-currency data, including customData, unchanged.
			m_DecideDelegate(CurrencyType.FreeVMoney, m_Data.freeVMoneyData);
		}
	}

	public void OnButtonClickChargeVMoney()
	{
		// When short, the shortage dialog is asked for the difference, e.g. amount 100 with a
		// balance of 30 requests 70.
		if(RuntimeData.ChargeVMoney < m_Data.chargeVMoneyData.amount)
		{
			//課金石が足りない
			AppSceneBase.CommonMenuManager.OpenShortageChargeVMoneyDialog(m_Data.chargeVMoneyData.amount - RuntimeData.ChargeVMoney, OnStockChargeVMoneyFromShortageChargeVMoneyComingness, true);
		}
		else
		{
			if(null != m_DecideDelegate)
			{
				m_DecideDelegate(CurrencyType.ChargeVMoney, m_Data.chargeVMoneyData);
			}
		}

	}

	//課金石不足ダイアログから課金石を購入した時の呼ばれる
	private void OnStockChargeVMoneyFromShortageChargeVMoneyComingness()
	{
		//invalidate_wallet_dataが送られてくるが、厳格にすぐ反映させるためにボタンを再設定する
		m_LabelFreeVMoneyHave.SafeText(RuntimeData.FreeVMoney.ToString());
		// Refreshes both balances, then completes the charged choice only if the new balance
		// covers the amount; otherwise the dialog stays as it is.
		m_LabelChargeVMoneyHave.SafeText(RuntimeData.ChargeVMoney.ToString());
		
		//石を買ったら、ボタンをinvoke
		if(RuntimeData.ChargeVMoney >= m_Data.chargeVMoneyData.amount)
		{
			if(null != m_DecideDelegate)
			{
				m_DecideDelegate(CurrencyType.ChargeVMoney, m_Data.chargeVMoneyData);
			}
		}
	}

	/// <summary>
	/// A given cancel callback replaces the default close, so that callback is then responsible for
	/// closing the dialog.
	/// </summary>
	public void OnButtonClickClose()
	{
		if(null != m_CancelDelegate)
		{
			m_CancelDelegate();
		}
		else
		{
			Close();
		}
	}
	#endregion
}
