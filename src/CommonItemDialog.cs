/*
 * Shows one item, by ID or by ItemData, in the common dialog with a single OK-style button,
 * filling its icon, name and count labels.
 */
using UnityEngine;
using VelveRix;

//! アイテム用汎用ダイアログ
public class CommonItemDialog : CommonDialog {
	[DisplayName("アイテム名ラベル")][SerializeField] private UILabel m_LabelItemName;
	[DisplayName("アイテム数ラベル")][SerializeField] private UILabel m_LabelItemNum;
	
	private CmnItemIcon m_Icon;
	
	private void OnCreateLinkItenIcon(LinkPrefab linkPrefab, GameObject create)
	{
		// Stays null if the linked prefab has no CmnItemIcon, and both SetData overloads then skip
		// the icon.
		m_Icon = create.GetComponent<CmnItemIcon>();
	}
	
	//! データをセットする
	public void SetData(int itemID, int num,
						string title = null, string notice = null,
						OnButtonClickDelegate callback = null) {
		// A null title or notice falls back to looked-up text; the message is passed as null,
		// which the base shows as empty.
		title = title ?? TextData.GetText(30100);
		notice = notice ?? TextData.GetText(30101);
		
		this.SetData(null, title, notice, DialogButtonStyle.OK, callback);
		
		if(null != m_Icon) {
			m_Icon.SetData(itemID);
		}
		
		m_LabelItemNum.SafeText(TextData.GetText(50200, num));
		
		ItemMaster master = MasterDataManager.GetItemMaster(itemID);
		// Without a master record the name label keeps whatever it showed before.
		if(master != null) {
			m_LabelItemName.SafeText(master.name);
		}
	}

	//! データをセットする
	public void SetData(ItemData item,
						string title = null, string notice = null,
						OnButtonClickDelegate callback = null) {
		title = title ?? TextData.GetText(30100);
		notice = notice ?? TextData.GetText(30101);

		this.SetData(null, title, notice, DialogButtonStyle.OK, callback);

		if(null != m_Icon) {
			m_Icon.SetData(item);
		}
		
		// item is read without a null check, so it must not be null.
		m_LabelItemName.SafeText(item.name);
		m_LabelItemNum.SafeText(TextData.GetText(50200, item.num));
	}
}
