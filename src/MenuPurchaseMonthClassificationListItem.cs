/*
 * A list row for one purchase record. It shows the item's icon and name from the item master, the
 * deposit amount, and the purchase date formatted with a pattern from the text data. The icon
 * component comes from OnCreateLinkItemIcon, which has to run before rows are shown.
 */
using System;
using VelveRix;
using UnityEngine;


public class MenuPurchaseMonthClassificationListItem : ListItemGeneric<PurchaseHistory>
{
    private CmnItemIcon m_ItemIcon = null;

    [DisplayName("アイテム名"), SerializeField]
    private UILabel m_ItemNameLabel = null;
	
    [DisplayName("購入日"), SerializeField]
    private UILabel m_PurchaseDateLabel = null;

    [DisplayName("アイテム数ラベル"), SerializeField]
    private UILabel m_ItemNumberLabel = null;

    private PurchaseHistory m_PurchaseData = null;

    protected void OnCreateLinkItemIcon(LinkPrefab linkPrefab, GameObject create)
    {
        m_ItemIcon = create.GetComponent<CmnItemIcon>();
    }

    /// <summary>
    /// データ配置終了コールバック
    /// </summary>
    protected override void OnItemShow(int index, PurchaseHistory purchase)
    {
        m_PurchaseData = purchase;
        // If the record, the icon, or a matching item master entry is missing, the labels are not
        // written.
        if (null == m_PurchaseData || null == m_ItemIcon)
        {
            return;
        }
		
		ItemMaster item_data = MasterDataManager.GetItemMaster(m_PurchaseData.item_id);
        if (null == item_data)
        {
            return;
        }

		m_ItemIcon.SetData(item_data);
		m_ItemNameLabel.SafeText(item_data.name);
		
		// 数字
		m_ItemNumberLabel.SafeText(TextData.GetText(100602, m_PurchaseData.deposit));
		
        // 購入日(今の所月まで)
		DateTime real_time = TimeUtility.UnixTimeToDateTime(m_PurchaseData.created_time);
        // The Unix created_time is converted to a DateTime and formatted by DateTime.ToString,
        // using text 100603 as the format pattern.
        m_PurchaseDateLabel.SafeText(real_time.ToString(TextData.GetText(100603)));
    }

    /// <summary>
    /// データ非表示コールバック
    /// </summary>
    /// <param name="index">インデックス番号</param>
    /// <param name="purchase">購入履歴データ</param>
    protected override void OnItemHide(int index, PurchaseHistory purchase)
    {
        // NOP
    }

    /// <summary>
    /// データ除外コールバック
    /// </summary>
    /// <param name="index">インデックス番号</param>
    /// <param name="purchase">購入履歴データ</param>
    protected override void OnItemRelease(int index, PurchaseHistory purchase)
    {
        // NOP
    }
}
