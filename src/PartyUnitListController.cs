/*
 * Drives the owned-unit list used for selling. It shows every unit, masks those in any party, and
 * lets the user pick up to MAX_SALE_NUM units, which are numbered in pick order and their sell
 * prices totalled. The sale goes through the scene's SaleConfirm dialog, which gets the picks via
 * PartyScene.Param with SaleDialogCallback registered as its callback. That callback drops the
 * sold units from the local list and the shared unit_list, then rebuilds the display. Slot
 * extension works the same way through UnitPossessExtend and PossessExtendSuccessCallback.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// 所有ユニットメニューのコントローラクラス
/// </summary>
public class PartyUnitListController : AppMenuBase
{
    // 売却最大数
    public const int MAX_SALE_NUM = 10;
    [SerializeField, DisplayName("ユニットリスト表示コンポーネント")]
    private CmnUnitListDisplay m_UnitListDisp = null;
    [SerializeField, DisplayName("長押し説明ラベル")]
    private UILabel m_AttentionLabel = null;
    [SerializeField, DisplayName("所持数タイトルラベル")]
    private UILabel m_PossessionTitleLabel = null;
    [SerializeField, DisplayName("所持率ラベル")]
    private UILabel m_PossessionLabel = null;
    private CmnDialogButton m_ExpandButton = null;
    [SerializeField, DisplayName("売却マニータイトルラベル")]
    private UILabel m_MoneyTitleLabel = null;
    [SerializeField, DisplayName("売却マニーラベル")]
    private UILabel m_MoneyLabel = null;
    /// <summary>
    /// Sale and cancel buttons are assigned by their OnCreate callbacks; RefreshSaleArea
    /// dereferences both, so they must be created before SetData runs.
    /// </summary>
    private CmnDialogButton m_SaleButton = null;
    private CmnDialogButton m_SaleReleaseButton = null;

    /// <summary>
    /// Local copy of the owned units; sale removals happen here and are then written back to
    /// PartyScene.Param.unit_list.
    /// </summary>
    private List<UnitData> m_UnitList;
    /// <summary>
    /// Items picked for sale, in pick order. An item's index + 1 is its badge number, and the count
    /// never exceeds MAX_SALE_NUM.
    /// </summary>
    private List<CmnUnitListItem.Data> m_BadgeItemList;

    private int m_UnitSlotMax;

    /// <summary>
    /// データセッター
    /// </summary>
    /// <param name="_unit_data_list"></param>
    /// <param name="_unit_slot_max"></param>
    public void SetData(UnitData[] _unit_data_list, int _unit_slot_max)
    {
        // Copies into a fresh list, so a null input gives an empty list and later removals never
        // touch the caller's array.
        m_UnitList = new List<UnitData>();
        if (_unit_data_list != null)
        {
            m_UnitList.AddRange(_unit_data_list);
        }
        m_UnitSlotMax = _unit_slot_max;

        m_BadgeItemList = new List<CmnUnitListItem.Data>();

        InitUnitDisp();

        if (m_SaleButton != null)
        {
            m_SaleButton.Label = TextData.GetText(80604);
        }
        if (m_SaleReleaseButton != null)
        {
            m_SaleReleaseButton.Label = TextData.GetText(80605);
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
            // Picks one of two text codes by whether the count fits the slot maximum: 52 units
            // with 50 slots takes 80525, and 50 with 50 takes 80523.
            int text_code = m_UnitList.Count <= m_UnitSlotMax ? 80523 : 80525;
            m_PossessionLabel.SafeText(TextData.GetText(text_code, m_UnitList.Count, m_UnitSlotMax));
        }
        if (m_AttentionLabel != null)
        {
            m_AttentionLabel.SafeText(TextData.GetText(80602));
        }
        if (m_MoneyTitleLabel != null)
        {
            m_MoneyTitleLabel.SafeText(TextData.GetText(80603));
        }
        // With the selection just reset to empty, this disables both sale buttons and shows a
        // total of 0.
        RefreshSaleArea();
        RefreshUnitDisp();
    }

    /// <summary>
    /// ユニットリスト更新
    /// </summary>
    public void InitUnitDisp()
    {
        if (m_UnitListDisp != null)
        {
            // Sort state is keyed by this class's full name.
            m_UnitListDisp.SetSortState(this.GetType().FullName);
            m_UnitListDisp.SetData(CmnDetailUnitIcon.ViewType.eUnitList, m_UnitList.ToArray(), OnSelectFunc, OnLongPressFunc, false);
            // Collects slot numbers from every party so those units are flagged as party members;
            // a unit in two parties appears twice in the array.
            PartyData[] partyDatas = PartyScene.Param.party_list;
            List<int> slotNoList = new List<int>();
            foreach (PartyData partyData in partyDatas)
            {
                slotNoList.AddRange(partyData.GetUnitSlotNoList());
            }
            m_UnitListDisp.SetPartyUnit(slotNoList.ToArray(), false);
        }
    }

    public void RefreshUnitDisp()
    {
        CmnUnitListItem.Data[] _item_list = null;

        if (m_UnitListDisp != null)
        {
            _item_list = m_UnitListDisp.m_AllDispList;
            foreach (CmnUnitListItem.Data _item in _item_list)
            {
                // Below the cap, party members are masked and unclickable while all other units
                // stay selectable. At the cap, only picked units stay clickable so one can still
                // be unpicked; with 10 picked, every unpicked unit is masked.
                if (m_BadgeItemList.Count < MAX_SALE_NUM)
                {
                    _item.click_enabled = !_item.is_party;
                    _item.is_mask = _item.is_party;
                }
                else
                {
                    _item.click_enabled = _item.is_select;
                    _item.is_mask = !_item.is_select;
                }
            }
            m_UnitListDisp.CreateList();
            m_UnitListDisp.Refresh();
        }
    }

    public void RefreshSaleArea()
    {
        // Both buttons are disabled when nothing is picked; otherwise sale is Positive and cancel
        // is Negative.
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
        int _sale_price = 0;
        // Total of the master sell prices of all picked units; picks worth 100 and 250 show 350.
        for (int i=0, ie = m_BadgeItemList.Count ; i< ie ; i++)
        {
            _sale_price += m_BadgeItemList[i].unit_data.Master.sell_price;
        }
        m_MoneyLabel.SafeText(_sale_price.ToString());
    }

    /// <summary>
    /// ユニットリスト項目選択時
    /// </summary>
    /// <param name="_icon"></param>
    public void OnSelectFunc(CmnDetailUnitIcon _icon)
    {
        if (_icon == null)
        {
            return;
        }
        CmnUnitListItem.Data item_data = m_UnitListDisp.GetItemData(_icon.Unit);
        // Masked entries are ignored, which keeps party members and, at the cap, unpicked units
        // out of the selection.
        if (!item_data.click_enabled)
        {
            return;
        }
        // Tapping a picked unit unpicks it and clears its badge; otherwise it is added only while
        // the count is below the cap.
        if (m_BadgeItemList.Contains(item_data))
        {
            item_data.badge_num = 0;
            item_data.is_select = false;
            m_BadgeItemList.Remove(item_data);
        }
        else if(m_BadgeItemList.Count < MAX_SALE_NUM)
        {
            m_BadgeItemList.Add(item_data);
        }
        // Renumbers badges from 1 in list order after each change. For example, picking A, B and C
        // and then unpicking B leaves A = 1 and C = 2.
        for (int i = 0, ie = m_BadgeItemList.Count; i < ie; i++)
        {
            m_BadgeItemList[i].badge_num = i + 1;
            m_BadgeItemList[i].is_select = true;
        }
        RefreshSaleArea();
        RefreshUnitDisp();
    }

    /// <summary>
    /// ユニットリスト項目長押し時
    /// </summary>
    /// <param name="_unit"></param>
    public void OnLongPressFunc(UnitData _unit)
    {
        if (_unit == null)
        {
            return;
        }
        // Stores the slot for PartyScene's CharaInfo dialog, which looks the unit up by it.
        PartyScene.Param.focus_unit_slot_no = _unit.InventoryData.slot_no;
        AppSceneBase.OpenDialog((int)PartyScene.MenuType.CharaInfo);
    }

    /// <summary>
    /// ソートボタン
    /// </summary>
    public void OnClickSortButton()
    {
        if (m_UnitListDisp != null)
        {
            m_UnitListDisp.OpenSortDialog();
        }
    }

    /// <summary>
    /// 拡張ボタン
    /// </summary>
    public void OnClickExpandButton()
    {
        PartyScene _scene = VelveRix.SceneManager.CurrentScene as PartyScene;
        // Registers this controller's callback on the scene before opening, because the scene's
        // extension dialog reports success through PossessExtendSuccessFunc.
        _scene.PossessExtendSuccessFunc = PossessExtendSuccessCallback;
        AppSceneBase.OpenDialog((int)PartyScene.MenuType.UnitPossessExtend);
    }

    /// <summary>
    /// 売却ボタン
    /// </summary>
    public void OnClickSaleButton()
    {
        // 売却成功後のコールバックを渡す
        PartyScene _scene = VelveRix.SceneManager.CurrentScene as PartyScene;
        _scene.SaleConfirmFunc = SaleDialogCallback;

        // 売却リストをシーンに渡す
        List<CmnItemListDisplayListItem.Data> _list = new List<CmnItemListDisplayListItem.Data>();
        for (int i = 0, ie = m_BadgeItemList.Count; i<ie; i++)
        {
            // Wraps each picked unit's data for the sale dialog list, keeping pick order.
            CmnItemListDisplayListItem.Data _item = new CmnItemListDisplayListItem.Data(m_BadgeItemList[i].unit_data, null);
            _list.Add(_item);
        }
        PartyScene.Param.sale_list_item = _list.ToArray();

        AppSceneBase.OpenDialog((int)PartyScene.MenuType.SaleConfirm);
    }

    /// <summary>
    /// 売却取り消しボタン
    /// </summary>
    public void OnClickSaleReleaseButton()
    {
        for (int i=0, ie=m_BadgeItemList.Count ; i<ie ; i++)
        {
            m_BadgeItemList[i].badge_num = 0;
            m_BadgeItemList[i].is_select = false;
        }
        m_BadgeItemList.Clear();
        RefreshSaleArea();
        RefreshUnitDisp();
    }

    /// <summary>
    /// 売却ダイアログからのコールバック
    /// </summary>
    public void SaleDialogCallback()
    {
        // For each sold unit, RemoveEquip is called with three fixed arguments and the unit is
        // dropped from the local list. The picks are then cleared, and the shared unit_list is
        // replaced with the reduced array.
        foreach (CmnUnitListItem.Data _item in m_BadgeItemList)
        {
            _item.unit_data.RemoveEquip(501);
            _item.unit_data.RemoveEquip(502);
            _item.unit_data.RemoveEquip(503);
            m_UnitList.Remove(_item.unit_data);
        }
        m_BadgeItemList.Clear();
        RefreshSaleArea();
        PartyScene.Param.unit_list = m_UnitList.ToArray();

        if (m_PossessionLabel != null)
        {
            int text_code = m_UnitList.Count <= m_UnitSlotMax ? 80523 : 80525;
            m_PossessionLabel.SafeText(TextData.GetText(text_code, m_UnitList.Count, m_UnitSlotMax));
        }

        // ユニットリストを再生成する
        InitUnitDisp();
        // The display was rebuilt from the reduced list, and this refresh recomputes masks for the
        // now-empty selection.
        RefreshUnitDisp();
    }

    /// <summary>
    /// 拡張ダイアログ成功時
    /// </summary>
    /// <param name="after_slot_max"></param>
    public void PossessExtendSuccessCallback(int after_slot_max)
    {
        // Keeps the local and shared slot maximums in step, then re-evaluates the possession label
        // against the new limit.
        m_UnitSlotMax = after_slot_max;
        PartyScene.Param.unit_slot_max = m_UnitSlotMax;

        if (m_PossessionLabel != null)
        {
            int text_code = m_UnitList.Count <= m_UnitSlotMax ? 80523 : 80525;
            m_PossessionLabel.SafeText(TextData.GetText(text_code, m_UnitList.Count, m_UnitSlotMax));
        }
    }

    public void OnCreateSaleButton(VelveRix.LinkPrefab linkPrefab, GameObject create)
    {
        // Only the first created instance is kept; the sale button also gets its own sound effect
        // name.
        if (m_SaleButton == null)
        {
            m_SaleButton = create.GetComponent<CmnDialogButton>();
            // SEを変更する
            m_SaleButton.SEName = "SE_SE_0001";
        }
    }

    public void OnCreateSaleReleaseButton(VelveRix.LinkPrefab linkPrefab, GameObject create)
    {
        if (m_SaleReleaseButton == null)
        {
            m_SaleReleaseButton = create.GetComponent<CmnDialogButton>();
        }
    }

    public void OnCreateExpandButton(VelveRix.LinkPrefab linkPrefab, GameObject create)
    {
        if (m_ExpandButton == null)
        {
            m_ExpandButton = create.GetComponent<CmnDialogButton>();
        }
    }
}
