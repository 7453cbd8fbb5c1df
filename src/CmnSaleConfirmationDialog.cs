/*
 * Builds either the sell confirmation dialog or the sell result dialog from a list of selected
 * items. The public SetData sums the sell prices of equipment and unit entries. It chooses the
 * title, message and positive label from the dialog type and from whether any equipment is
 * present, and passes them to the base CommonDialog SetData. It then shows the total and two money
 * amounts capped by the game-money item's maximum, and fills the linked item slots. OnCreateItem
 * collects those slots and must run before SetData for any items to appear.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// 売却確認ダイアログ
/// </summary>
public class CmnSaleConfirmationDialog : CommonDialog {

	#region Inspector設定リスト
	/// <summary> 費用ラベル </summary>
	[DisplayName("費用ラベル")]
	[SerializeField]
	private UILabel	m_CostPriceLabel;
	/// <summary> 所持金変化ラベル </summary>
	[DisplayName("所持金変化ラベル")]
	[SerializeField]
	private UILabel	m_MoneyChangeLabel;
	// アイテム
	private CmnItemListDisplayListItem[] m_ItemList;
	/// <summary> 売却アイテム最大数 </summary>
	[DisplayName("売却アイテム最大数")]
	[SerializeField]
	private int		m_MaxSaleNum = 10;
	#endregion

	public enum DialogType
	{
		Confirm = 0,
		Result = 1,
	}


	#region メソッド
	// ダイアログ設定
	public void SetData( DialogType type, CmnItemListDisplayListItem.Data[] data_list, OnButtonClickDelegate callback){
		int totalPrice = 0;
		bool notUnequip = false;
		bool isHighRarity = false;
		// Only equipment and units add to the total; other view types cost nothing and raise no
		// warning.
		for(int i = 0, iMax = data_list.Length; i < iMax; i++){
			if(data_list[i].view_type == CmnItemListDisplayListItem.ViewType.eEquip){
				// 未装備装備のみ表示のため、未装備装備のみ有効
				// 外しましたで警告文表示
				notUnequip = true;
				// 売価計算
				if(data_list[i].equip_data.Master.rarity >= 3){
					// レア度が★3以上かで警告文表示
					isHighRarity = true;
				}
				totalPrice += data_list[i].equip_data.Master.sell_price;
			}else if(data_list[i].view_type == CmnItemListDisplayListItem.ViewType.eUnit){
				totalPrice += data_list[i].unit_data.Master.sell_price;
			}
		}
		string title = string.Empty;
		string message = string.Empty;
		string positiveMessage = TextData.GetText(50901);
		if(type == DialogType.Confirm){
			// notUnequip is true as soon as one equipment entry exists. A list that holds only
			// units takes the 50920 to 50922 texts, including a different positive label.
			if(notUnequip){
				title = TextData.GetText(50900);
				// The argument 3 passed to the warning text matches the rarity >= 3 check in the
				// loop.
				message = isHighRarity ? TextData.GetText(50902, new object[]{ 3 }) : string.Empty;
			}else{
				title = TextData.GetText(50920);
				positiveMessage = TextData.GetText(50921);
				message = TextData.GetText(50922);
			}
		}else if(type == DialogType.Result){
			title = TextData.GetText(50910);
			message = TextData.GetText(50911, new object[]{ 2 });
		}
		// Result uses a single close button and Confirm uses a yes/no pair. The same callback is
		// passed for both styles.
		SetData(positiveMessage, title, message, 
			type == DialogType.Result ? DialogButtonStyle.Close : DialogButtonStyle.YesNo, 
			callback
		);

		// 売却額
		m_CostPriceLabel.SafeText(totalPrice.ToString());
		// 所持変化金
		int nowPossessionGameMoney = type == DialogType.Result ? RuntimeData.GameMoney - totalPrice : RuntimeData.GameMoney;
		int prePossessionGameMoney = type == DialogType.Result ? RuntimeData.GameMoney : RuntimeData.GameMoney + totalPrice;
		ItemMaster itemData = MasterDataManager.GetItemMaster(ItemConst.GAME_MONEY_ITEM_ID);
		// When the item master is found, both values are clamped to num_max, so a cap of 1,200
		// turns 1,300 into 1,200. Without the master, the values are shown uncapped.
		if(itemData != null){
			nowPossessionGameMoney = Mathf.Min(nowPossessionGameMoney, itemData.num_max);
			prePossessionGameMoney = Mathf.Min(prePossessionGameMoney, itemData.num_max);
		}
		m_MoneyChangeLabel.SafeText(TextData.GetText( 50903, new object[]{
			nowPossessionGameMoney, prePossessionGameMoney 
		}));
		SetData(data_list);
	}
	/// <summary>
	/// 選択アイテムの表示情報を設定
	/// </summary>
	private void SetData(CmnItemListDisplayListItem.Data[] _data_list){
		// m_ItemList stays null until OnCreateItem runs. Without slots or without data, nothing is
		// updated.
		if(m_ItemList == null || _data_list == null){
			return;
		}

		// アイテムリストの更新
		for(int i = 0, iMax = m_ItemList.Length; i < iMax; i++){
			// Slots beyond the data length are hidden, and data beyond the slot count is ignored,
			// so at most m_MaxSaleNum items appear.
			if(i < _data_list.Length){
				CmnItemListDisplayListItem.Data data = _data_list[i].Clone(false, false);
				m_ItemList[i].SetData(data);
			}else{
				m_ItemList[i].gameObject.SafeActive(false);
			}
		}
	}

	/// <summary>
	/// アイテム追加
	/// </summary>
	public void OnCreateItem(LinkPrefab linkPrefab, GameObject create){
		if(m_ItemList == null){
			// The slot array is sized once from m_MaxSaleNum (10 by default). Each created item is
			// stored at its link number, so link numbers must lie between 0 and m_MaxSaleNum - 1.
			m_ItemList = new CmnItemListDisplayListItem[m_MaxSaleNum];
		}
		CmnItemListDisplayListItem item = create.GetComponent<CmnItemListDisplayListItem>();
		if(item != null){
			m_ItemList[linkPrefab.Number] = item;
		}
	}
	#endregion
}
