/*
 * A purchase-history list row that shows one month's year and month and, when clicked, passes that
 * month to the callback in its data; OnItemShow stores the data that OnClickFunc later uses.
 */
using VelveRix;
using UnityEngine;


public class MenuPurchaseHistoryListItem : ListItemGeneric<MenuPurchaseHistoryListItem.Data>
{
	public class Data
	{
		public MenuPurchaseHistoryTopController.MonthData purchase_month  = null;	// 表示する月
		public MenuPurchaseHistoryTopController.OnHistoryClickDelegate click_func = null;	// クリック時に呼ばれてほしいファンクション
	}

    [DisplayName("月データラベル"), SerializeField]
    private UILabel m_MonthLabel = null;
	
	private Data m_Data = null;
	
    public void OnClickFunc()
    {
        // Nothing happens until OnItemShow has stored data that has a callback.
        if (m_Data != null && m_Data.click_func != null)
		{
            m_Data.click_func(m_Data.purchase_month);
		}
    }
	
    /// <summary>
    /// Link配置終了コールバック
    /// </summary>
    protected void OnCreateLinkItemIcon(LinkPrefab linkPrefab, GameObject create)
    {
    }
	
    /// <summary>
    /// データ配置終了コールバック
    /// </summary>
    protected override void OnItemShow(int index, Data data)
    {
		
		// The data is stored even when its month is null, so a later click forwards null to the
		// callback.
		m_Data = data;
		if (m_Data == null || m_Data.purchase_month == null)
		{
			return;
		}
		
		m_MonthLabel.SafeText(TextData.GetText(100600, m_Data.purchase_month.year, m_Data.purchase_month.month));
    }

    /// <summary>
    /// データ非表示コールバック
    /// </summary>
    protected override void OnItemHide(int index, Data data)
    {
        // NOP
    }

    /// <summary>
    /// データ除外コールバック
    /// </summary>
    protected override void OnItemRelease(int index, Data data)
    {
        // NOP
    }
}
