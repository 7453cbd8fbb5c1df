/*
 * A dialog with a close button that lists one month's purchases under the given title, newest
 * first.
 */
using VelveRix;
using System;
using UnityEngine;


public class MenuPurchaseMonthClassificationDialog : CommonDialog
{
    // ===============================================================
    // serialize members

    [SerializeField, DisplayName("ListItemAdapter")]
    private ListItemAdapter m_Adapter = null;

    // ===============================================================
    // methods

	public void SetData(MenuPurchaseHistoryTopController.MonthData purchase_month, string title)
	{
		// ダイアログ設定
		SetData(string.Empty, title, string.Empty, DialogButtonStyle.Close, null);
		
		// リスト設定
		SetData(purchase_month.purchase_list.ToArray());
	}

	/// <summary>
	/// ハードにデータ設定
	/// </summary>
	private void SetData(PurchaseHistory[] purchase_list)
	{
		if (null != m_Adapter)
		{
			if (purchase_list != null)
			{
				// Sorts by created_time, newest first; the array comes from List.ToArray, so the
				// month's own purchase_list keeps its order.
				Array.Sort(
					purchase_list,
					(a, b) =>
					{
						return (b.created_time - a.created_time); // int の戻り値はOK
					}
				);

                m_Adapter.Create(purchase_list);
			}
			else
			{
				m_Adapter.Clear();
			}
		}
	}
}
