/*
 * Lists purchasable charged-currency products. SetData sets up a close-only dialog, stores the
 * monthly limit and the selection callback, and clears the list. The products are fetched each
 * time the dialog starts opening, through a server request followed by a store lookup for prices.
 * Products the store does not return are left out, and each remaining one is marked buyable from
 * the limit and the amount already billed. Pressing an item's buy button hands its product data to
 * the selection callback.
 */
using UnityEngine;
using VelveRix;
using System;
using System.Collections.Generic;

/// <summary>
/// 課金商品一覧ダイアログ
/// </summary>
public class CommonPurchaseListDialog : CommonDialog
{
	public delegate void OnSelectDelegate(ShopProductItemData item);

	[SerializeField]
	[DisplayName("ListItemAdapter")]
	private ListItemAdapter m_Adapter;
	private int m_PurchaseLimit;
	private OnSelectDelegate m_SelectCallback;

	protected override void Awake()
	{
		base.Awake();
		// Hooking the open event means every opening triggers a fresh server and store fetch.
		OnOpenStart += OnDialogOpenStart;
	}

	private new void Destroy()
	{
		// Removes the handler registered in Awake.
		OnOpenStart -= OnDialogOpenStart;
	}

	/// <summary>
	/// データセット
	/// </summary>
	public void SetData(int limit, OnSelectDelegate onSelect)
	{
		base.SetData(null, TextData.GetText(30400), null, DialogButtonStyle.Close, null);//T30400:チャージ（課金石のご購入）
		m_PurchaseLimit = limit;
		m_SelectCallback = onSelect;
		if(null != m_Adapter)
		{
			// Clears the previous entries so stale products are not shown before the new fetch
			// completes.
			m_Adapter.Clear();
		}
	}

	/// <summary>
	/// 特定商取引法ボタンクリック
	/// </summary>
	public void OnClickTokusyoButton()
	{
		AppSceneBase.CommonMenuManager.OpenWebViewDialog(TextData.GetText(51122), URL.SPECIFIED_COMMERCIAL_TRANSACTION_LAW, true, false, true, false);
	}

	/// <summary>
	/// ダイアログのオープン時
	/// </summary>
	/// <param name="dlg"></param>
	private void OnDialogOpenStart(DialogBase dlg)
	{
		if(null != m_Adapter)
		{
			AppHttpRequest.Send<ResponseData_ShopProductList>(APINames.SHOP_PRODUCTLIST, new RequestData_ShopProductList(), (response) =>
			{
				var items = response.product_list;
				// A null product list creates nothing, and the list stays empty after SetData's
				// Clear.
				if(null != items)
				{
					int itemNum = items.Length;
					var productIdList = new string[itemNum];
					for(int i = 0 ; i < itemNum ; i++)
					{
						productIdList[i] = items[i].product_id;
					}

					// ストア側の商品一覧をリクエスト
					AppPurchaseRequest.LoadProductList(productIdList, (productList) =>
					{
						// 1ヶ月の課金上限から残りの課金可能額を求める
						int remaining = m_PurchaseLimit > 0 ?
							response.billing_amount <= m_PurchaseLimit ?
							m_PurchaseLimit - response.billing_amount :
							0 :
							-1;

						// order_noで昇順ソート
						Array.Sort(items, (ShopProductItemData a, ShopProductItemData b) =>
						{
							// Sorts items in place by ascending order_no; productIdList was built
							// before this, so its order is unaffected.
							return a.order_no - b.order_no;
						});

						var dataList = new List<CmnPurchaseListItem.Data>(itemNum);
						for(int i = 0 ; i < itemNum ; i++)
						{
							// Products unknown to the store are skipped, so the list can be
							// shorter than itemNum.
							if(!productList.ContainsKey(items[i].product_id))
							{
								continue;
							}

							// The price comes from the store, and the int cast drops any
							// fractional part.
							items[i].price = (int)productList[items[i].product_id].Price;
							// With a limit of 0 or less, every item is buyable; otherwise the
							// price must fit the remaining amount, e.g. limit 10000 and billed
							// 9000 leave 1000, so a 1200 item is disabled, and billing above the
							// limit leaves 0.
							items[i].buy_enable = m_PurchaseLimit <= 0 || items[i].price <= remaining;

							var data = new CmnPurchaseListItem.Data();
							data.view_type = CmnPurchaseListItem.ViewType.Purchase;
							data.data = items[i];
							data.click_button_func = OnButtonClickBuy;
							data.button_label = TextData.GetText(30420);//T30420:購入
							dataList.Add(data);
						}

						m_Adapter.Create(dataList.ToArray());
					});
				}
			});
		}
	}

	/// <summary>
	/// 購入ボタンクリック
	/// </summary>
	private void OnButtonClickBuy(CmnPurchaseListItem.Data data)
	{
		// The item's data object is assumed to be a ShopProductItemData, as set when the list was
		// built.
		ShopProductItemData item = (ShopProductItemData)data.data;
		if(null != m_SelectCallback)
		{
			m_SelectCallback(item);
		}
	}
}
