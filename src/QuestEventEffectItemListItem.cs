/*
 * Renders one row of the effect item list. The adapter calls OnItemShow with a Data object;
 * OnItemShow lifts the row's child panel above its parent panel, then fills the name, scrolling
 * text, icon and detail button from the item master. SetData keeps that master for
 * OnClickDetailButton, which picks the detail dialog by category.
 */
using UnityEngine;


public class QuestEventEffectItemListItem :
		DWBehaviour,
		VelveRix.IListItem {

	public class Data {
		
		public int item_id = 0;
		
		public string text = string.Empty;
	};
	
	
	[DisplayName("マーキー用Depth")]
	[SerializeField] private int m_MarqueeDepth = 300;
	
	[DisplayName("アイテム名ラベル")]
	[SerializeField] private UILabel m_ItemNameLabel;
	
	[DisplayName("説明テキストマーキー")]
	[SerializeField] private CmnMarquee m_DescriptionMarquee;
	
	[DisplayName("アイテムアイコン(link)")]
	[SerializeField] private CmnItemIcon m_ItemIcon;
	
	[DisplayName("詳細ボタン(link)")]
	[SerializeField] private CmnDialogButton m_DetailButton;

	private Data m_Data;
	
	
	private ItemMaster m_Master;

	public void SetData(Data _data) {

		m_Data = _data;
		
		if (m_Data == null) {
			return;
		}

		// If the lookup fails, the row keeps whatever it showed before.
		m_Master = MasterDataManager.GetItemMaster (_data.item_id);
		
		if (m_Master == null) {
			return;
		}

		if (m_ItemNameLabel != null) {

			m_ItemNameLabel.SafeText (m_Master.name);
		}

		if (m_DescriptionMarquee != null) {
			
			m_DescriptionMarquee.SetTelop (_data.text);
		}

		if (m_ItemIcon != null) {

			m_ItemIcon.SetData (m_Master);
		}
		
		if (m_DetailButton != null) {
			
			// The detail button is shown only for categories 501, 502, 503 and 401; any other
			// category hides it.
			switch (m_Master.category) {
			case 501:
			case 502:
			case 503:
			case 401:
				
				m_DetailButton.gameObject.SafeActive (true);

				break;
			default:

				m_DetailButton.gameObject.SafeActive (false);
			
				break;
			}
		}		
	}
	
	public void OnItemShow (
			int index, object item, VelveRix.ListItemAdapter adapter) {

		// The child panel's depth is the parent depth plus m_MarqueeDepth, e.g. 10 + 300 = 310, so
		// the scrolling text draws above the list.
		UIPanel _panel = GetComponentInParent<UIPanel> ();
		
		UIPanel _child_panel = GetComponentInChildren<UIPanel> ();
		
		if (_panel != null && _child_panel != null) {

			_child_panel.depth = _panel.depth + m_MarqueeDepth;
		}

		SetData (item as Data);
	}

	public void OnItemHide (
			int index, object item, VelveRix.ListItemAdapter adapter) {
		
	}
	
	public void OnItemRelease (
			int index, object item, VelveRix.ListItemAdapter adapter) {
		
	}
	
	public void OnClickDetailButton () {

		// Uses the master from the last SetData: category 401 opens a unit info dialog for that
		// id, and every other category opens an equip detail dialog.
		if (m_Master.category == 401) {
			
			AppSceneBase.CommonMenuManager.OpenCharaInfoDialog (
					50100.ToText (),
					new UnitData (m_Master.item_id, 1),
					false,
					true);				
		}
		else {

			AppSceneBase.CommonMenuManager.OpenEquipDetailDialog (
					new EquipData (m_Master.item_id, 0, 0),
					null,
					null,
					true);	
		}
	}
	
	private void OnCreateItemIcon (
			VelveRix.LinkPrefab linkPrefab, GameObject create) {

		// Replaces the serialized reference with the component of the instantiated link prefab.
		m_ItemIcon = create.GetComponent<CmnItemIcon> ();
	}
	
	private void OnCreateDetailButton (
			VelveRix.LinkPrefab linkPrefab, GameObject create) {
		
		// The button label is set here, when the prefab is created, rather than in SetData.
		m_DetailButton = create.GetComponent<CmnDialogButton> ();

		m_DetailButton.Label = 40803.ToText ();
	}
}
