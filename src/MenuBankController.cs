/*
 * Drives the piggy-bank purchase screen. It scales the piggy sprite by how many distinct prize
 * thresholds the saved points have reached, shows the point total and one featured prize, and
 * shows a buy button next to the player's balance in that payment's currency. SetData stores the
 * server response and draws everything, and a successful purchase request replaces the point total
 * and redraws in the same order. DisplayPrizeData must run before DisplayPriceData, because it
 * sets m_CanBuySomething, which enables the buy button. DisplayPriceData then picks the payment
 * entry and currency that OnMoneyChanged reads. Balance changes arrive through runtime-value
 * listeners added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// ゲーム内状況：メニュー > 課金 > 貯金箱
/// </summary>
public class MenuBankController : AppMenuBase
{
	#region メンバー
	/// <summary>ぶーちゃんスプライト</summary>
	[DisplayName("ぶーちゃんスプライト")]
	[SerializeField]
    private UISprite m_PiggySprite;
			
    [BeginGroup("貯金ポイント")]
    [DisplayName("貯金ポイントラベル")]
    [SerializeField]
    private UILabel m_BankPointLabel;

    [DisplayName("貯金ポイント(数値)ラベル")]
    [SerializeField]
    private UILabel m_BankPointNumLabel;

    [DisplayName("貯金ポイント上限説明ラベル")]
    [EndGroup]
    [SerializeField]
    private UILabel m_BankPointMaxLabel;
	
    [BeginGroup("景品情報")]
    [DisplayName("景品説明ラベル１")]
    [SerializeField]
    private UILabel m_RewardDescriptionLabel1;

    [DisplayName("景品説明ラベル２")]
    [SerializeField]
    private UILabel m_RewardDescriptionLabel2;

    [DisplayName("景品必要ポイントラベル")]
    [SerializeField]
    private UILabel m_RewardRequirePointLabel;

    [DisplayName("景品アイテム名ラベル")]
    [SerializeField]
    private UILabel m_RewardItemNameLabel;

    [DisplayName("景品アイテム数ラベル")]
    [SerializeField]
    private UILabel m_RewardItemNumLabel;
    
    [DisplayName("景品アイテムアイコン(link)")]
    [SerializeField]
    private CmnItemIcon m_RewardItemIcon;

    [DisplayName("景品一覧ボタン(link)")]
    [SerializeField]
    private CmnDialogButton m_RewardListButton;

    [DisplayName("貯金ポイント不足ラベル")]
    [EndGroup]
    [SerializeField]
    private UILabel m_BankPointShortageLabel;


    [BeginGroup("購入情報")]
    [DisplayName("購入ボタン(link)")]
    [SerializeField]
    private PaymentSelectButton m_BuyButton;

    [DisplayName("初回アイコンスプライト")]
    [SerializeField]
    private UISprite m_FirstIconSprite;

    [DisplayName("所持金アイコンスプライト")]
    [SerializeField]
    private UISprite m_MoneySprite;

    [DisplayName("所持金ラベル")]
    [EndGroup]
    [SerializeField]
    private UILabel m_MoneyLabel;
	
	/// <summary>
	/// Server data for this bank; bank_point is overwritten with the server's value after each
	/// successful purchase.
	/// </summary>
	private ResponseData_BankInit m_Data = null;
	/// <summary>
	/// Converted once in SetData; each redraw re-sorts and re-scans this same array.
	/// </summary>
	private PaymentData[] m_PaymentDataList = null;
	/// <summary>
	/// Payment entry chosen by DisplayPriceData; its master supplies the price, the item id and the
	/// payment id used by the buy flow and OnMoneyChanged.
	/// </summary>
	private PaymentData m_TargetPaymentData = null;
	/// <summary>
	/// Currency of the chosen payment, set in DisplayPriceData and read by OnMoneyChanged to decide
	/// which balance to show.
	/// </summary>
	private CurrencyType m_CurrentCurrencyType = CurrencyType.ChargeVMoney;
    /// <summary>
    /// True when at least one prize's required points are within the current bank points;
    /// DisplayPrizeData sets it and DisplayPriceData uses it to enable the buy button.
    /// </summary>
    private bool m_CanBuySomething = false;
	#endregion
	#region AppMenuBase
	/// <summary>
	/// Subscribes to all three balances, so the money label refreshes whichever currency the chosen
	/// payment uses.
	/// </summary>
	protected override void Awake()
	{
		VelveRix.RuntimeValue.AddChanged(RuntimeValueKind.eGameMoney, OnMoneyChanged);
		VelveRix.RuntimeValue.AddChanged(RuntimeValueKind.eChargeVMoney, OnMoneyChanged);
		VelveRix.RuntimeValue.AddChanged(RuntimeValueKind.eFreeVMoney, OnMoneyChanged);
	}
	
	private void OnDestroy()
	{
		VelveRix.RuntimeValue.RemoveChanged(RuntimeValueKind.eGameMoney, OnMoneyChanged);
		VelveRix.RuntimeValue.RemoveChanged(RuntimeValueKind.eChargeVMoney, OnMoneyChanged);
		VelveRix.RuntimeValue.RemoveChanged(RuntimeValueKind.eFreeVMoney, OnMoneyChanged);
	}
	#endregion
	#region 公開メソッド	
    /// <summary>
    /// Draws the whole screen from a bank response: the piggy size, points and prize first, then
    /// the payment list, which needs m_CanBuySomething from the prize pass.
    /// </summary>
    public void SetData(ResponseData_BankInit _data)
    {
		m_Data = _data;
		
		SetPiggySize();
		DisplayBankPoint();
		DisplayPrizeData();
		
		m_PaymentDataList = m_Data.payment_data_group.Convert();
		DisplayPriceData();

		// Tutorial state is loaded for the current user before it is queried; the bank
		// sub-tutorial dialog opens only once the main tutorial is finished and this sub-tutorial
		// is not yet cleared.
		TutorialManager.Initialize(RuntimeData.UserID);
		if (TutorialManager.IsFinished() == true)
		{
			if (TutorialManager.IsClearSubTutorial(SubTutorialType.BANK) == false)
			{
				// まだ解放されていないようであれば、ダイアログを開く
				AppSceneBase.CommonMenuManager.OpenSubTutorialDialog(SubTutorialType.BANK);
			}
		}
    }
    #endregion
    #region 非公開メソッド
    /// <summary>
    /// Grows the piggy from the min to the max constant in equal steps, one step per distinct prize
    /// threshold reached. Example: min 50, max 100, thresholds 100, 300, 300, 500 give 3 distinct
    /// values and a step of 50/3; with 320 points, 2 are reached, so the scale is (50 + 33.3) / 100
    /// ≈ 0.83.
    /// </summary>
    private void SetPiggySize()
	{
		if(m_PiggySprite == null) return;
			
		float min = MasterDataManager.GetConstantMaster<float>("piggy_bank_size_min");
		float max = MasterDataManager.GetConstantMaster<float>("piggy_bank_size_max");
		// Prizes sharing a require_point add only one entry, so each threshold is one step.
		List<int> pointList = new List<int>();
		foreach (BankPrizeMaster _prize in m_Data.bank_prize_list)
		{
            if (pointList.Exists(x => x == _prize.require_point) == false)
            {
                pointList.Add(_prize.require_point);
            }
		}
		
		float sizeOffset = (max - min) / pointList.Count;
		int[] getPrize = pointList.FindAll(x => x <= m_Data.bank_point).ToArray();
		// The constants are divided by 100, so a value of 50 becomes a scale of 0.5.
		float scale = (min + (sizeOffset * getPrize.Length)) / 100;
		// The two-argument Vector3 constructor leaves z at 0.
		m_PiggySprite.transform.localScale = new Vector3(scale, scale);
	}

    /// <summary>
    /// 貯金ポイントを描画
    /// </summary>
    private void DisplayBankPoint()
    {
        m_BankPointLabel.SafeText(TextData.GetText(100900));
        m_BankPointNumLabel.SafeText(TextData.GetText(100902, m_Data.bank_point));
        m_BankPointMaxLabel.SafeText(TextData.GetText(100903));
        // The limit note is visible only while bank_point has reached max_point.
        m_BankPointMaxLabel.gameObject.SafeActive(m_Data.bank_point >= m_Data.max_point);
    }

    /// <summary>
    /// 景品情報を描画
    /// </summary>
    private void DisplayPrizeData()
    {
        // min_rest_prize becomes the cheapest prize not yet reached, and max_get_prize the most
        // expensive prize overall, with the lower bank_prize_id winning ties in both. Example:
        // with 250 points and thresholds 100, 300 and 500, the featured prize is 300. With 600
        // points nothing is unreached, so 500 is shown.
        BankPrizeMaster min_rest_prize = null;
        // Starts from the first entry, so the comparison below has a prize to compare against.
        BankPrizeMaster max_get_prize = m_Data.bank_prize_list[0];

        m_CanBuySomething = false;
        foreach (BankPrizeMaster _prize in m_Data.bank_prize_list)
        {
            // 次の条件達成の景品を探す
			if (_prize.require_point > m_Data.bank_point)
			{
				if (min_rest_prize == null	// 見つかっていない場合
					|| _prize.require_point < min_rest_prize.require_point	// 現状の景品よりも鞘に入りやすい景品であれば
					|| (_prize.require_point == min_rest_prize.require_point && _prize.bank_prize_id < min_rest_prize.bank_prize_id))	// 同値の場合は master id が若い景品を選択する
				{
					min_rest_prize = _prize;
				}
			}
            
            // 必要貯金ポイントが最も高い景品を探す
            if (_prize.require_point > max_get_prize.require_point
                || (_prize.require_point == max_get_prize.require_point && _prize.bank_prize_id < max_get_prize.bank_prize_id))
            {
				// 現状の景品よりも必要貯金ポイントが高いか、同値で id が若い景品で書き換え
				max_get_prize = _prize;
			}

            if (m_CanBuySomething == false)
            {   // 現在、景品を1つでも購入可能であれば
                if (_prize.require_point <= m_Data.bank_point)
                {   // 購入可能フラグを建てる
                    m_CanBuySomething = true;
                }
            }
        }

        // Label 1 announces the next goal; label 2 is used instead when every prize has been
        // reached, and the other label is hidden in each case.
        BankPrizeMaster show_prize = null;
        if (min_rest_prize != null)
        {
            m_RewardDescriptionLabel1.SafeText(TextData.GetText(100904));
            m_RewardDescriptionLabel1.gameObject.SafeActive(true);
            m_RewardDescriptionLabel2.gameObject.SafeActive(false);

            show_prize = min_rest_prize;
        }
        else
        {
            m_RewardDescriptionLabel1.gameObject.SafeActive(false);
            m_RewardDescriptionLabel2.SafeText(TextData.GetText(100905));
            m_RewardDescriptionLabel2.gameObject.SafeActive(true);

            show_prize = max_get_prize;
        }

        // One item lookup serves the name label and the icon.
        ItemMaster itemData = MasterDataManager.GetItemMaster(show_prize.item_id);
        m_RewardRequirePointLabel.SafeText(TextData.GetText(100917, show_prize.require_point));
        m_RewardItemNameLabel.SafeText(itemData.name);
        m_RewardItemNumLabel.SafeText(TextData.GetText(100906, show_prize.num));
        
        m_RewardItemIcon.SetData(itemData);
        // The shortage label is optional in the prefab; when present, it shows only when no prize
        // is within reach.
        if (m_BankPointShortageLabel != null)
        {
            m_BankPointShortageLabel.gameObject.SafeActive(!m_CanBuySomething);
            m_BankPointShortageLabel.SafeText(TextData.GetText(100916));
        }
    }

    /// <summary>
    /// 購入情報を描画
    /// </summary>
    private void DisplayPriceData()
    {
		m_TargetPaymentData = null;
		// Stays true only if every payment entry is available; a single unavailable one hides the
		// first-time icon.
		bool isFirstChance = true;
		// Sorts by order_no, descending (y minus x). Example: order_no 1, 3, 2 becomes 3, 2, 1.
		System.Array.Sort(m_PaymentDataList, (x, y) => y.Master.order_no - x.Master.order_no);
        // Each available entry overwrites the target, so the last one wins: the available entry
        // with the lowest order_no. Example: with 3 and 2 available and 1 not, the target is 2.
        foreach (PaymentData _data in m_PaymentDataList)
        {
            if (_data.IsAvailable())
            {
                m_TargetPaymentData = _data;
            }
            else
            {
				isFirstChance = false;
            }
        }

        ItemMaster itemData = MasterDataManager.GetItemMaster(m_TargetPaymentData.Master.item_id);
        // Set before OnMoneyChanged below, which reads it to choose the balance.
        m_CurrentCurrencyType = AppUtil.getCurrencyTypeFromItemId(m_TargetPaymentData.Master.item_id);
		m_BuyButton.SetData(m_CurrentCurrencyType, m_TargetPaymentData.Master.num, 100908);
		// The button is enabled only when a prize is reachable, as computed by DisplayPrizeData.
		m_BuyButton.SetEnable(m_CanBuySomething);
		m_FirstIconSprite.gameObject.SafeActive(isFirstChance);
        m_MoneySprite.spriteName = itemData.resource;
		// Called directly so the balance label matches the newly chosen currency without waiting
		// for a change event.
		OnMoneyChanged();
    }
    
	/// <summary>
	/// 所持金変更時のイベント
	/// </summary>
	private void OnMoneyChanged()
	{
		// A currency outside these three cases leaves the shown balance at 0.
		int possession = 0;
		switch(m_CurrentCurrencyType)
		{
		case CurrencyType.GameMoney:	possession = RuntimeData.GameMoney;							break;
		case CurrencyType.ChargeVMoney:	possession = RuntimeData.ChargeVMoney;						break;
		case CurrencyType.FreeVMoney:	possession = RuntimeData.FreeVMoney;						break;
		}
		// Text 100909 is used when the balance covers the price, and 100915 when it falls short.
		if (possession >= m_TargetPaymentData.Master.num)
		{
			m_MoneyLabel.SafeText(TextData.GetText(100909, possession));
		}
		else
		{
			m_MoneyLabel.SafeText(TextData.GetText(100915, possession));
		}
	}
	#endregion
	#region View callback
    public void OnClickRewardListButton()
    {
        // The prize list page URL is built by inserting this bank's id into the format string.
        string url = string.Format(URL.BANK_PRIZE_LIST, m_Data.bank_id);
        AppSceneBase.CommonMenuManager.OpenWebViewDialog(TextData.GetText(100907), url, true, false, false, false);

        DWDebug.Log("MenuBankController.OnClickRewardListButton : url=" + url);
    }

    public void OnClickBuyButton()
    {
		// The payment master and the result callback go through MenuScene.Param before the confirm
		// dialog opens, which is how that dialog receives them.
		MenuScene.Param.bank_peyment_master = m_TargetPaymentData.Master;
        MenuScene.Param.bank_open_confirm_callback = OnBankOpenConfirmDialog;
        AppSceneBase.OpenDialog((int)MenuScene.MenuType.BankOpenConfirm);
    }

    private void OnBankOpenConfirmDialog(DialogResult result)
    {
        // Only OK sends the purchase request; any other result does nothing.
        switch (result)
        {
        case DialogResult.OK:
            StartCoroutine(RequestOpenBank());
            break;
        }
    }

    /// <summary>
    /// Sends the purchase; the success callback updates balances, counts and points, shows the
    /// granted prizes, then redraws.
    /// </summary>
    private IEnumerator RequestOpenBank()
    {
        RequestData_BankOpen req = new RequestData_BankOpen();
        req.bank_id = m_Data.bank_id;
        req.payment_id = m_TargetPaymentData.Master.payment_id;
        yield return AppHttpRequest.Send<ResponseData_BankOpen>(APINames.BANK_OPEN, req,
            (response) =>
            {
                // Applies the payment with the flag false; granted prizes below use true.
                AppUtil.UpdateCurrencyByItemId(response.payment_item.item_id, response.payment_item.num, false);

                // Updates the same object held in m_PaymentDataList, so the DisplayPriceData call
                // at the end re-evaluates it with the new count.
                m_TargetPaymentData.SetData(m_TargetPaymentData.Master, response.payment_count_data);

                // The old and new point totals are both kept for the result dialog text.
                int bank_point_old = m_Data.bank_point;
                m_Data.bank_point = response.bank_point;
                int bank_point_new = m_Data.bank_point;

                List<CmnItemListItem.Data> datas = new List<CmnItemListItem.Data>();
                foreach (int _prize_id in response.bank_prize_id_list)
                {
                    // Prize ids missing from the local list are skipped, so they are neither shown
                    // nor credited here.
                    BankPrizeMaster _prize = getBankPrizeMaster(_prize_id);
                    if (_prize == null)
                    {   // まずありえない状況
                        continue;
                    }

                    ItemMaster itemData = MasterDataManager.GetItemMaster(_prize.item_id);
                    CmnItemListItem.Data data = new CmnItemListItem.Data(itemData, _prize.num, _prize.level);
                    datas.Add(data);

                    // Credits each granted prize by its item category.
                    AppUtil.UpdateCurrency(itemData.category, _prize.num, true);
                }

                AppSceneBase.CommonMenuManager.OpenItemListDialog(datas.ToArray(),
                        TextData.GetText(100913, bank_point_old, bank_point_new), TextData.GetText(100912), TextData.GetText(100914),
                        DialogButtonStyle.OK, null);

				// Redraws in the same order as SetData, so m_CanBuySomething is fresh before the
				// buy button is enabled.
				SetPiggySize();
                DisplayBankPoint();
                DisplayPrizeData();
				DisplayPriceData();
            }
            );
    }

    /// <summary>
    /// Linear search by id; returns null when no prize matches.
    /// </summary>
    private BankPrizeMaster getBankPrizeMaster(int bank_prize_id)
    {
        foreach (BankPrizeMaster _prize in m_Data.bank_prize_list)
        {
            if (_prize.bank_prize_id == bank_prize_id)
            {
                return _prize;
            }
        }
        return null;
    }
	#endregion
	#region link callback
	/// <summary>
	/// Link callbacks replace the serialized references with components from the instantiated
	/// linked prefabs.
	/// </summary>
	public void OnCreateRewardItemIcon(LinkPrefab linkPrefab, GameObject create)
    {
        m_RewardItemIcon = create.GetComponentInChildren<CmnItemIcon>();
    }
	
    public void OnCreateRewardListButton(LinkPrefab linkPrefab, GameObject create)
    {
        m_RewardListButton = create.GetComponentInChildren<CmnDialogButton>();
        // The list button's label is set as soon as it is created.
        m_RewardListButton.Label = TextData.GetText(100907);
    }
	
	public void OnCreateBuyButton(LinkPrefab linkPrefab, GameObject create)
    {
        m_BuyButton = create.GetComponentInChildren<PaymentSelectButton>();
    }
	#endregion
}
