/*
 * Confirms one product purchase: it shows the product in a list-item view when that view is
 * assigned, then sets up a yes/no dialog whose message embeds the product's price formatted
 * through text entry 50201, and the caller's callback receives the button result.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// 購入確認ダイアログ
/// </summary>
public class CommonPurchaseConfirmDialog : CommonDialog
{
	[DrawSeparator(false)]
	[SerializeField]
	[DisplayName("販売物表示オブジェクト")]
	private CmnPurchaseListItem m_PurchaseItem;

	/// <summary>
	/// データをセット
	/// </summary>
	public void SetData(ShopProductItemData item, OnButtonClickDelegate callback)
	{
		if(null != m_PurchaseItem)
		{
			var data = new CmnPurchaseListItem.Data();

			data.view_type = CmnPurchaseListItem.ViewType.Purchase;
			data.data = item;
			m_PurchaseItem.SetData(data);
		}

		string message = TextData.GetText(30004, TextData.GetText(50201, item.price));//T30004:｛0}を購入しますか？
		SetData(message, TextData.GetText(30003), null, DialogButtonStyle.YesNo, callback);//T30003:課金確認
	}
}
