/*
 * Drives a party menu screen that switches, through tab buttons, between an equipment list and
 * three item lists filtered by category, and lets the player mark up to MAX_SALE_NUM unequipped
 * equipment entries for sale. SetData stores the lists, fills in labels and replays the current
 * tab through ButtonClickFunc. Each tab either rebuilds the equipment list with its sale masks or
 * fills the item display for one category. Selection lives in m_BadgeItemList, which the select
 * handler, the release button, the sale area and the sale callback all share. The OnCreate
 * handlers collect tabs and buttons as linked prefabs are created, and they must run before
 * SetData, which loops over m_ButtonTabList.
 */
using System;
using System.Collections.Generic;
using VelveRix;
using UnityEngine;

public class PartyItemListController : AppMenuBase
{
	/// <summary>
	/// Values double as tab indexes: SetData gives tab i the index i and ButtonClickFunc casts it
	/// back, so this order must match the tab order.
	/// </summary>
	public enum DisplayType
	{
		Equipment,
		EvolveMaterial,
		LimitbreakMaterial,
		GrowthItem
	}

	/// <summary>
	/// Cap on m_BadgeItemList; EquipSelectFunc stops adding at this count, and CreateEquipList then
	/// masks every unselected entry.
	/// </summary>
	public const int MAX_SALE_NUM = 10;

	[SerializeField]
	[DisplayName("ボタンタブの数")]
	private int m_ButtonTabNum = 4;

	private CmnButtonTabDisplay[] m_ButtonTabList;

	[SerializeField]
	[DisplayName("長押しで詳細Obj")]
	private GameObject m_AttentionObj;

	[SerializeField]
	[DisplayName("所持率TOP")]
	private GameObject m_PossessionTopObj;

	[SerializeField]
	[DisplayName("所持数タイトルラベル")]
	private UILabel m_PossessionTitleLabel;

	[SerializeField]
	[DisplayName("所持率ラベル")]
	private UILabel m_PossessionLabel;

	[SerializeField]
	[DisplayName("空ラベルTopObj")]
	private GameObject m_EmptyTopObj;

	[DisplayName("空ラベル")]
	[SerializeField]
	private UILabel m_EmptyLabel;

	/// <summary>
	/// Not serialized; this and the other unserialized buttons are set by the matching OnCreate
	/// handlers.
	/// </summary>
	private CmnDialogButton m_ExpandButton;

	private GameObject m_SortButtonObj;

	[SerializeField]
	[DisplayName("装備リスト表示コンポーネント")]
	[BeginGroup("装備リスト関連")]
	private CmnItemListDisplay m_EquipListDisp;

	[DisplayName("アイテムリスト表示コンポーネント")]
	[SerializeField]
	private CmnItemListDisplay m_ItemListDisp;

	[SerializeField]
	[DisplayName("装備リストTopObj")]
	[EndGroup]
	private GameObject m_EquipListTopObj;

	[SerializeField]
	[BeginGroup("アイテムリスト関連")]
	[DisplayName("アイテムリストTopObj")]
	private GameObject m_ItemListTopObj;

	[SerializeField]
	[DisplayName("素材名ポップアップ(link)")]
	[EndGroup]
	private PartyEvolveMaterialNamePopup m_MaterialNamePopup;

	[DisplayName("売却マニータイトルラベル")]
	[BeginGroup("売却関連")]
	[SerializeField]
	private UILabel m_MoneyTitleLabel;

	[DisplayName("売却マニーラベル")]
	[SerializeField]
	private UILabel m_MoneyLabel;

	[EndGroup]
	[DisplayName("売却関係ボタンTOP")]
	[SerializeField]
	private GameObject m_SaleButtonTopObj;

	private CmnDialogButton m_SaleButton;

	private CmnDialogButton m_SaleReleaseButton;

	/// <summary>
	/// Starts as Equipment, the first value, so the first SetData opens the equipment tab; later
	/// calls reopen whichever tab was last shown.
	/// </summary>
	private DisplayType m_CurrentDispType;

	private List<EquipData> m_EquipList;

	private ItemData[] m_ItemList;

	private int m_EquipSlotMax;

	/// <summary>
	/// Display entries chosen for sale, in the order they were picked; each entry's badge number is
	/// its position plus one.
	/// </summary>
	private List<CmnItemListDisplayListItem.Data> m_BadgeItemList;

	public void SetData(EquipData[] equip_data_list, ItemData[] item_list, int equip_slot_max)
	{
		// A fresh list, so the removals in SaleDialogCallback never touch the caller's array.
		m_EquipList = new List<EquipData>();
		if (equip_data_list != null)
		{
			m_EquipList.AddRange(equip_data_list);
		}
		// A null item list keeps the array from an earlier call.
		if (item_list != null)
		{
			m_ItemList = item_list;
		}
		m_EquipSlotMax = equip_slot_max;
		m_BadgeItemList = new List<CmnItemListDisplayListItem.Data>();
		for (int i = 0; i < m_ButtonTabList.Length; i++)
		{
			// Tab labels use consecutive text ids, so tabs 0 to 3 read 80500 to 80503.
			m_ButtonTabList[i].SetData(i, TextData.GetText(80500 + i), ButtonClickFunc);
		}
		if (m_SaleButton != null)
		{
			m_SaleButton.Label = TextData.GetText(80520);
		}
		if (m_SaleReleaseButton != null)
		{
			m_SaleReleaseButton.Label = TextData.GetText(80521);
		}
		if (m_ExpandButton != null)
		{
			m_ExpandButton.Label = TextData.GetText(80522);
		}
		if (m_PossessionTitleLabel != null)
		{
			m_PossessionTitleLabel.SafeText(TextData.GetText(80526));
		}
		if (m_PossessionLabel != null)
		{
			// Picks text 80523 while the count fits the slot limit and 80525 once it exceeds it,
			// e.g. 120 items with 100 slots uses 80525. SaleDialogCallback and
			// PossessExtendSuccessCallback repeat this rule.
			int num = ((m_EquipList.Count <= m_EquipSlotMax) ? 80523 : 80525);
			m_PossessionLabel.SafeText(TextData.GetText(num, m_EquipList.Count, m_EquipSlotMax));
		}
		if (m_MoneyTitleLabel != null)
		{
			m_MoneyTitleLabel.SafeText(TextData.GetText(80527));
		}
		if (m_EmptyTopObj != null)
		{
			m_EmptyTopObj.SafeActive(enable: false);
		}
		if (m_MaterialNamePopup != null)
		{
			m_MaterialNamePopup.Close();
		}
		// The sort state is keyed by this class's full type name.
		m_EquipListDisp.SetSortState(GetType().FullName);
		m_EquipListDisp.SetData(CmnItemListDisplayListItem.ViewType.eEquip, m_EquipList.ToArray(), EquipSelectFunc, EquipLongPressFunc);
		ButtonClickFunc((int)m_CurrentDispType);
	}

	public void CreateEquipList()
	{
		CmnItemListDisplayListItem.Data[] array = null;
		if (m_EquipListDisp != null)
		{
			array = m_EquipListDisp.GetAllDispList();
			// Equipped entries (nonzero slot) are always masked and unclickable; below the cap
			// every unequipped entry is clickable; at the cap only already-selected entries stay
			// clickable, so they can still be deselected.
			foreach (CmnItemListDisplayListItem.Data data in array)
			{
				if (data.equip_data.InventoryData.unit_slot_no != 0)
                {
					data.click_enabled = false;
					data.mask = true;
				}
				else if (m_BadgeItemList.Count < MAX_SALE_NUM)
                {
					data.click_enabled = true;
					data.mask = false;
				}
				else
                {
					data.click_enabled = data.selected;
					data.mask = !data.selected;
				}
			}
			m_EquipListDisp.CreateList();
			m_EquipListDisp.Refresh();
		}
		// The empty message also shows when there is no equipment display at all.
		if (array != null && array.Length > 0)
        {
			if (m_EmptyTopObj != null)
            {
				m_EmptyTopObj.SafeActive(enable: false);
			}
		}
		else
        {
			if (m_EmptyTopObj != null)
            {
				m_EmptyTopObj.SafeActive(enable: true);
			}
			if (m_EmptyLabel != null)
            {
				m_EmptyLabel.SafeText(TextData.GetText(80530));
			}
		}
	}

	public void CreateItemList(int category)
	{
		List<ItemData> list = new List<ItemData>();
		if (m_ItemList != null)
		{
			for (int i = 0; i < m_ItemList.Length; i++)
			{
				if (m_ItemList[i].category != category)
				{
					continue;
				}
				// Stacks above 9999 are split into several entries of at most 9999 each; for 25000
				// the loop yields 9999, 9999 and 5002.
				if (m_ItemList[i].num > 9999)
				{
					for (long num = m_ItemList[i].num; num > 0; num += -9999L)
					{
						ItemData itemData = m_ItemList[i].Clone();
						itemData.num = (int)Math.Min(num, 9999L);
						list.Add(itemData);
					}
				}
				else
				{
					list.Add(m_ItemList[i]);
				}
			}
		}
		// With no matching items, the display gets no new data; ButtonClickFunc has already
		// cleared it before calling here.
		if (m_ItemListDisp != null && list.Count > 0)
        {
			// Sorts by item_id ascending and, for equal ids, larger counts first, so full split
			// stacks come before the remainder.
			list.Sort((ItemData a, ItemData b) => (a.item_id == b.item_id) ? (b.num - a.num) : (a.item_id - b.item_id));
			m_ItemListDisp.SetData(list.ToArray());
			if (m_EmptyTopObj != null)
            {
				m_EmptyTopObj.SafeActive(enable: false);
			}
		}
		else
        {
			if (m_EmptyTopObj != null)
            {
				m_EmptyTopObj.SafeActive(enable: true);
			}
			if (m_EmptyLabel != null)
            {
				m_EmptyLabel.SafeText(TextData.GetText(80531));
			}
		}
	}

	public void RefreshSaleArea()
	{
		// Both sale buttons stay disabled while nothing is selected.
		if (m_BadgeItemList.Count == 0)
        {
			m_SaleButton.Category = DialogButtonCategory.Disable;
			m_SaleReleaseButton.Category = DialogButtonCategory.Disable;
		}
		else
        {
			m_SaleButton.Category = DialogButtonCategory.Positive;
			m_SaleReleaseButton.Category = DialogButtonCategory.Negative;
		}
		int num = 0;
		// Total sale price is the sum of each selected entry's sell_price, e.g. 100, 250 and 50
		// give 650.
		for (int i = 0; i < m_BadgeItemList.Count; i++)
		{
			num += m_BadgeItemList[i].equip_data.Master.sell_price;
		}
		m_MoneyLabel.SafeText(num.ToString());
	}

	public void ButtonClickFunc(int type)
	{
		if (m_CurrentDispType != (DisplayType)type)
		{
			m_CurrentDispType = (DisplayType)type;
		}
		// Each item tab passes its own category code to CreateItemList. Unknown values return
		// before the tab highlighting below.
		switch ((DisplayType)type)
        {
		case DisplayType.Equipment:
			CreateEquipList();
			m_SaleButtonTopObj.SafeActive(enable: true);
			RefreshSaleArea();
			m_PossessionTopObj.SafeActive(enable: true);
			m_AttentionObj.SafeActive(enable: true);
			m_SortButtonObj.SafeActive(enable: true);
			m_EquipListTopObj.SafeActive(enable: true);
			m_ItemListTopObj.SafeActive(enable: false);
			break;
		case DisplayType.EvolveMaterial:
			m_SaleButtonTopObj.SafeActive(enable: false);
			m_PossessionTopObj.SafeActive(enable: false);
			m_AttentionObj.SafeActive(enable: false);
			m_SortButtonObj.SafeActive(enable: false);
			m_EquipListTopObj.SafeActive(enable: false);
			m_ItemListTopObj.SafeActive(enable: true);
			m_ItemListDisp.Clear();
			CreateItemList(306);
			break;
		case DisplayType.LimitbreakMaterial:
			m_SaleButtonTopObj.SafeActive(enable: false);
			m_PossessionTopObj.SafeActive(enable: false);
			m_AttentionObj.SafeActive(enable: false);
			m_SortButtonObj.SafeActive(enable: false);
			m_EquipListTopObj.SafeActive(enable: false);
			m_ItemListTopObj.SafeActive(enable: true);
			m_ItemListDisp.Clear();
			CreateItemList(305);
			break;
		case DisplayType.GrowthItem:
			m_SaleButtonTopObj.SafeActive(enable: false);
			m_PossessionTopObj.SafeActive(enable: false);
			m_AttentionObj.SafeActive(enable: false);
			m_SortButtonObj.SafeActive(enable: false);
			m_EquipListTopObj.SafeActive(enable: false);
			m_ItemListTopObj.SafeActive(enable: true);
			m_ItemListDisp.Clear();
			CreateItemList(304);
			break;
		default:
			return;
		}
		// Only the tab whose index equals type is shown as active.
		for (int i = 0; i < m_ButtonTabList.Length; i++)
		{
			if (i == type)
			{
				m_ButtonTabList[i].SetActive(enable: true);
			}
			else
			{
				m_ButtonTabList[i].SetActive(enable: false);
			}
		}
	}

	public void OnClickSortButton()
	{
		m_EquipListDisp.OpenEquipSortDialog();
	}

	public void OnClickExpandButton()
	{
		PartyScene partyScene = VelveRix.SceneManager.CurrentScene as PartyScene;
		// The callback is registered before the dialog opens so the dialog can report a successful
		// extension back here.
		partyScene.PossessExtendSuccessFunc = PossessExtendSuccessCallback;
		AppSceneBase.OpenDialog((int)PartyScene.MenuType.PossessExtend);
	}

	public void OnClickSaleButton()
	{
		PartyScene partyScene = VelveRix.SceneManager.CurrentScene as PartyScene;
		partyScene.SaleConfirmFunc = SaleDialogCallback;
		// The dialog receives an array snapshot of the current selection.
		PartyScene.Param.sale_list_item = m_BadgeItemList.ToArray();
		AppSceneBase.OpenDialog((int)PartyScene.MenuType.SaleConfirm);
	}

	public void OnClickSaleReleaseButton()
	{
		// Flags are reset before clearing because these Data objects are the ones the equipment
		// display shows; CreateEquipList then recomputes the masks.
		for (int i = 0; i < m_BadgeItemList.Count; i++)
		{
			m_BadgeItemList[i].badge_num = 0;
			m_BadgeItemList[i].selected = false;
		}
		m_BadgeItemList.Clear();
		RefreshSaleArea();
		CreateEquipList();
	}

	public void EquipSelectFunc(CmnItemListDisplayListItem _item)
	{
		// Equipped entries cannot be selected.
		if (_item.GetData().equip_data.InventoryData.unit_slot_no != 0)
		{
			return;
		}
		// Clicking a selected entry deselects it; at the cap, clicking an unselected entry changes
		// nothing.
		if (m_BadgeItemList.Contains(_item.GetData()))
        {
			_item.GetData().badge_num = 0;
			_item.GetData().selected = false;
			m_BadgeItemList.Remove(_item.GetData());
		}
        else if (m_BadgeItemList.Count < MAX_SALE_NUM)
        {
			m_BadgeItemList.Add(_item.GetData());
		}
		// Renumbers badges so they stay 1 to n; removing badge 2 of 3 turns the old badge 3 into
		// 2.
		for (int i = 0; i < m_BadgeItemList.Count; i++)
		{
			m_BadgeItemList[i].badge_num = i + 1;
			m_BadgeItemList[i].selected = true;
		}
		RefreshSaleArea();
		CreateEquipList();
	}

	public void EquipLongPressFunc(CmnItemListDisplayListItem _item)
	{
		PartyScene.Param.detail_equip = _item.GetData().equip_data;
		AppSceneBase.OpenDialog((int)PartyScene.MenuType.EquipInfo);
	}

	public void SaleDialogCallback()
	{
		// Sold entries are removed from the owned list by their equip_data.
		foreach (CmnItemListDisplayListItem.Data item in m_BadgeItemList)
		{
			m_EquipList.Remove(item.equip_data);
		}
		m_BadgeItemList.Clear();
		RefreshSaleArea();
		// Publishes the reduced list to the scene parameters.
		PartyScene.Param.equip_list = m_EquipList.ToArray();
		if (m_PossessionLabel != null)
		{
			int num = ((m_EquipList.Count <= m_EquipSlotMax) ? 80523 : 80525);
			m_PossessionLabel.SafeText(TextData.GetText(num, m_EquipList.Count, m_EquipSlotMax));
		}
		// The display is given the reduced list before masks are recomputed, so sold entries
		// disappear.
		m_EquipListDisp.SetData(CmnItemListDisplayListItem.ViewType.eEquip, m_EquipList.ToArray(), EquipSelectFunc, EquipLongPressFunc);
		CreateEquipList();
	}

	public void PossessExtendSuccessCallback(int after_slot_max)
	{
		// Only the slot limit and its label change; the lists are not rebuilt.
		m_EquipSlotMax = after_slot_max;
		PartyScene.Param.equip_slot_max = m_EquipSlotMax;
		if (m_PossessionLabel != null)
		{
			int num = ((m_EquipList.Count <= m_EquipSlotMax) ? 80523 : 80525);
			m_PossessionLabel.SafeText(TextData.GetText(num, m_EquipList.Count, m_EquipSlotMax));
		}
	}

	public void OnCreateTab(LinkPrefab linkPrefab, GameObject create)
	{
		// The first created tab allocates the array for all tabs.
		if (m_ButtonTabList == null)
        {
			m_ButtonTabList = new CmnButtonTabDisplay[m_ButtonTabNum];
		}
		CmnButtonTabDisplay component = create.GetComponent<CmnButtonTabDisplay>();
		if (component != null)
        {
			m_ButtonTabList[linkPrefab.Number] = component;
		}
	}

	public void OnCreateSortButton(LinkPrefab linkPrefab, GameObject create)
	{
		// Only the first created sort button is kept; later ones are ignored.
		if (!m_SortButtonObj)
        {
			m_SortButtonObj = create;
		}
	}

	public void OnCreateSaleButton(LinkPrefab linkPrefab, GameObject create)
	{
		if (!m_SaleButton)
        {
			m_SaleButton = create.GetComponent<CmnDialogButton>();
			m_SaleButton.SEName = "SE_SE_0001";
		}
	}

	public void OnCreateSaleReleaseButton(LinkPrefab linkPrefab, GameObject create)
	{
		if (!m_SaleReleaseButton)
        {
			m_SaleReleaseButton = create.GetComponent<CmnDialogButton>();
		}
	}

	public void OnCreateExpandButton(LinkPrefab linkPrefab, GameObject create)
	{
		if (!m_ExpandButton)
        {
			m_ExpandButton = create.GetComponent<CmnDialogButton>();
		}
	}

	public void OnCreateEvloveMaterialNamePopup(LinkPrefab linkPrefab, GameObject create)
	{
		// Unlike the other handlers, each call replaces the popup reference.
		m_MaterialNamePopup = create.GetComponent<PartyEvolveMaterialNamePopup>();
	}
}
