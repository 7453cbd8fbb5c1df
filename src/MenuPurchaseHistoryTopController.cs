/*
 * Groups purchase records into calendar months by their created_time, orders the months newest
 * first, and gives the adapter one list row per month. It shows an empty-state object when there
 * is nothing to list. Each row's click calls OnSelectItem, which stores the chosen month in
 * MenuScene.Param.focus_purchase_month and opens the purchase-history detail dialog.
 */
using System;
using UnityEngine;
using VelveRix;
using System.Collections.Generic;

public class MenuPurchaseHistoryTopController : AppMenuBase
{
	// 月ごとの分類データクラス
	public class MonthData
	{
		public int year = 0;
		public int month = 0;
		public List<PurchaseHistory> purchase_list = new List<PurchaseHistory>();
	}
	
	// 月ごとの分類リスト選択直後に呼ぶデリゲート
	public delegate void OnHistoryClickDelegate(MonthData purchase_month);

    [SerializeField, DisplayName("ListItemAdapter")]
    private ListItemAdapter m_Adapter = null;

    [SerializeField, DisplayName("空の場合の文言Top")]
    private GameObject m_EmptyTopObj = null;

	public void SortMonthList(ref List<MonthData> month_list)
	{
		// 新しい順に表示したい。今の所他の関数の都合でここでソートしているが、条件を足すならMenuPurchaseHistoryListItem.DataやMenuPurchaseHistoryTopcontrollerに渡してソートしてほしい（無駄使嫌い侍）
		month_list.Sort((a, b) =>
		{
			// Orders by year descending, then by month descending: for a = (year Y, month 3) and b
			// = (year Y, month 7), the month branch returns 1, so b comes before a.
			int value = b.year - a.year;
			if (value == 0)
			{
				if (b.month > a.month)
				{
					return  1;
				}
				else if (b.month < a.month)
				{
					return -1;
				}
				else
				{
					return 0;
				}
			}
			else
			{
				return value;
			}
			
		});
	}
	
    public void SetData(PurchaseHistory[] purchase_list)
    {
        // Without an adapter nothing changes, not even the empty-state object.
        if(null != m_Adapter)
        {
			if (purchase_list != null)
			{
				List<MonthData> month_list = new List<MonthData>();
				
				// ふや～っとした to月 リストを作る
				for (int i = 0, max = purchase_list.Length; i < max; ++i)
				{
					// payment_dateは現段階では他に使われてないのでcreated_timeを使用
					DateTime real_time = TimeUtility.UnixTimeToDateTime(purchase_list[i].created_time);
					// Each record joins the first existing group with the same year and month,
					// found by a linear scan; otherwise a new group is appended. Records keep
					// their input order inside a group.
					bool month_add = false;
					// 保存済みの月に入る
					for (int j = 0, max2 = month_list.Count; j < max2; ++j)
					{
						if (month_list[j].year == real_time.Year && month_list[j].month == real_time.Month)
						{
							month_list[j].purchase_list.Add(purchase_list[i]);
							month_add = true;
							break;
						}
					}
					
					// 存在しない月 新しいものを追加
					if (month_add == false)
					{
						MonthData tmp = new MonthData();
						tmp.year = real_time.Year;
						tmp.month = real_time.Month;
						tmp.purchase_list.Add(purchase_list[i]);
						month_list.Add(tmp);
					}
				}
				
				// 新しい順に表示したいので配列ソート
				SortMonthList(ref month_list);

				// ここからはデータ分類後の設定
				List<MenuPurchaseHistoryListItem.Data> data_list = new List<MenuPurchaseHistoryListItem.Data>();
                // 配列回し
				for (int i = 0, max = month_list.Count;  i < max; ++i)
                {
                    MenuPurchaseHistoryListItem.Data create_data = new MenuPurchaseHistoryListItem.Data();
					create_data.purchase_month = month_list[i];
                    create_data.click_func = OnSelectItem;
                    data_list.Add(create_data);
                }

                // An empty input array still reaches the adapter as an empty list, with the
                // empty-state object shown.
                if (data_list.Count > 0)
                {
                    m_EmptyTopObj.SafeActive(false);
                }
                else
                {
                    m_EmptyTopObj.SafeActive(true);
                }
                m_Adapter.Create(data_list.ToArray());
			}
			else
			{
				// A null array shows the empty state and clears the adapter instead of creating
				// rows.
				m_EmptyTopObj.SafeActive(true);
				m_Adapter.Clear();
			}
        }
    }
	
    /// <summary>
    /// 何かしらアイテムを選択した際呼ばれる関数
    /// </summary>
	public void OnSelectItem(MonthData _purchase_month)
	{
		// A null month is ignored, so such a row does not open the detail dialog.
		if (_purchase_month == null)
		{
			return;
		}
		
		// 月の情報
		MenuScene.Param.focus_purchase_month = _purchase_month;
		
		AppSceneBase.OpenDialog((int)MenuScene.MenuType.PurchaseHistoryDetail);
	}
}
