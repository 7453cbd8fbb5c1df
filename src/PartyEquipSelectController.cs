/*
 * Drives the screen where one unit picks equipment for a single category. SetData stores the owned
 * equipment, the unit and the category, and builds a preview unit from a copy of the unit's
 * equipment array. It then fills the before and after panels and lists only the owned items that
 * fit. Tapping an item in EquipSelectFunc applies it, or a removal, to the preview only and
 * redraws the after panel. The decide button sends the preview's full slot list to the server,
 * first asking for confirmation if another unit wears the item. On success it updates the real
 * unit data, recalculates parameters and goes back one menu.
 */
using System;
using UnityEngine;
using VelveRix;

/// <summary>
/// 装備装着モードの処理
/// </summary>
public class PartyEquipSelectController : AppMenuBase
{
    [Serializable]
    private class EquipInfoGroup
    {
        [SerializeField, DisplayName("汎用装備情報")]
        private CmnEquipInfoDisplay m_EquipInfoDisp;
        public CmnEquipInfoDisplay EquipInfoDisp { get { return m_EquipInfoDisp; } }

        [SerializeField, DisplayName("パラメータ")]
        private CmnParamDisplay m_Param;
        public CmnParamDisplay Param { get { return m_Param; } }

        [SerializeField, DisplayName("スキル")]
        private CmnSkillInfoDisplay m_Skill;
        public CmnSkillInfoDisplay Skill { get { return m_Skill; } }
    }

    [SerializeField, DisplayName("変更前情報")]
    private EquipInfoGroup m_EquipInfoBefore = null;
    [SerializeField, DisplayName("変更後情報")]
    private EquipInfoGroup m_EquipInfoAfter = null;

    [SerializeField, DisplayName("装備リスト表示コンポーネント")]
    private CmnItemListDisplay m_ItemListDisp = null;
    #region Labels
    [SerializeField, DisplayName("現在装備ラベル")]
    private UILabel m_CurrentEquipTitleLabel;
    [SerializeField, DisplayName("装備一覧ラベル")]
    private UILabel m_EquipListTitleLabel;
    #endregion

    /// <summary>
    /// Set only in OnCreateDecideButton, and SetDecideButtonStatu uses it without a check, so the
    /// button has to exist before SetData or EquipSelectFunc runs.
    /// </summary>
    private CmnDialogButton m_DecideButton;

    private EquipData[] m_EquipDataList;
    private UnitData    m_CurrentUnitData;           
    private int         m_CurrentCategory;          //現在親クラスで指定しているカテゴリー
    /// <summary>
    /// Null until the first tap in the list; SetData resets it to null, which puts the decide
    /// button back into its disabled state.
    /// </summary>
    private CmnItemListDisplayListItem.Data m_SelectItemData;   //選択したアイテムのデータ
    /// <summary>
    /// Receives every tap's change so the real unit stays untouched until the server accepts the
    /// request; RequestEquipChange reads its slots to build the request.
    /// </summary>
    private UnitData local_unitData;                        //変更した結果を表示するための、ダミーデータ

    public void SetData( EquipData[] _list,                       //所持している装備のリスト
                         UnitData _currnt_unit,         //表示しているユニットデータ
                         int _category)         //変更したいアイテムのカテゴリー
    {
        m_EquipDataList = _list;
        m_CurrentUnitData = _currnt_unit;
        m_CurrentCategory = _category;

        m_SelectItemData = null;
        // The preview is rebuilt on each SetData, so a selection from an earlier visit does not
        // carry over; it gets a Clone of the equipment array rather than the unit's own array.
        local_unitData = new UnitData(m_CurrentUnitData.InventoryData, m_CurrentUnitData.DispEquipList.Clone() as EquipData[]);

        if (m_EquipInfoBefore != null)
        {
            // 汎用装備情報
            m_EquipInfoBefore.EquipInfoDisp.SetData(m_CurrentUnitData.GetEquipData(m_CurrentCategory), m_CurrentCategory, 0);
            // パラメータ
            m_EquipInfoBefore.Param.SetData(m_CurrentUnitData);
            // スキル情報
            m_EquipInfoBefore.Skill.SetData( m_CurrentUnitData.GetEquipData(m_CurrentCategory) );
        }

        // At first the after panel shows the current item and passes the unit's Param as both the
        // old and the new values, because nothing has been chosen yet.
        if (m_EquipInfoAfter != null)
        {
            // 汎用装備情報
            m_EquipInfoAfter.EquipInfoDisp.SetData( m_CurrentUnitData.GetEquipData(m_CurrentCategory), m_CurrentCategory, 0);
            // パラメータ
            m_EquipInfoAfter.Param.SetData(m_CurrentUnitData.Param, m_CurrentUnitData.Param, CmnParamDisplay.ViewType.Replace);
            // スキル情報
            m_EquipInfoAfter.Skill.SetData(m_CurrentUnitData.GetEquipData(m_CurrentCategory));

        }

        // 装備リスト
        var equip_list = new System.Collections.Generic.List<EquipData>();
        // An item is kept only if its master category equals the current category and the unit's
        // EquipCategoryMaster has an entry with the same equip_category. For example, a category-2
        // item whose equip_category is missing from that list is skipped even when category 2 is
        // being edited.
        foreach (EquipData _equip in m_EquipDataList)
        {
            //表示するのは、現在操作しているカテゴリの装備のみ
            if (_equip.Master.category != m_CurrentCategory)
            {
                continue;
            }

            //装着可能条件を満たしているか
            if (Array.Exists(
                m_CurrentUnitData.EquipCategoryMaster,
                x => x.equip_category == _equip.Master.equip_category
            ) == false)
            {
                continue;
            }
            equip_list.Add(_equip);
        }

        if (m_ItemListDisp != null)
        {
            // This class's full type name is passed as the key for the list's sort state.
            m_ItemListDisp.SetSortState(GetType().FullName);
            // Taps are routed to EquipSelectFunc and long presses to EquipLongPressFunc.
            m_ItemListDisp.SetData(
                CmnItemListDisplayListItem.ViewType.eEquip,
                equip_list.ToArray(),
                EquipSelectFunc,
                EquipLongPressFunc,
                true
            );
        }

        // The shown entries are read back after SetData, so the masking below edits the entries
        // the list actually displays; Refresh then redraws them.
        var list = m_ItemListDisp.GetAllDispList();

        //選択しようとしている装備を装着しているユニットと、現在操作しているユニットが同じだったら、選択できないようにする
        foreach (var item in list)
        {
            // An item whose unit_slot_no equals this unit's slot_no is already worn by this unit,
            // so it is moved to low priority, masked with text 80805 and made unclickable.
            if (item.equip_data.InventoryData.unit_slot_no == m_CurrentUnitData.InventoryData.slot_no)
            {
                item.low_priority = true;
                item.mask = true;
                item.mask_message = TextData.GetText(80805);
                item.click_enabled = false;
            }
        }
        m_ItemListDisp.Refresh();


        //ラベルに文字を設定する
        if (m_CurrentEquipTitleLabel != null)
        {
            m_CurrentEquipTitleLabel.SafeText(TextData.GetText(80801));
        }
        if (m_EquipListTitleLabel != null)
        {
            m_EquipListTitleLabel.SafeText(TextData.GetText(80802));
        }

        // 装着するアクション
        SetDecideButtonStatu();
    }

    public void EquipSelectFunc( CmnItemListDisplayListItem _item )
    {
        // The flag is cleared on the previous entry first, so only one entry is marked selected.
        if (m_SelectItemData != null)
        {
            m_SelectItemData.selected = false;
        }

        // サムネイル選択
        m_SelectItemData = _item.GetData();
        m_SelectItemData.selected = true;

        m_ItemListDisp.Refresh();


        //外す以外だったら、操作中の装備を変更する
        if (m_SelectItemData.view_type == CmnItemListDisplayListItem.ViewType.eRemove)
        {
            // A remove entry empties the category slot in the preview, and any other entry puts
            // its equipment there. Only local_unitData changes here.
            local_unitData.SetEquipData(m_CurrentCategory, null, false);
        }
        else
        {
            local_unitData.SetEquipData(m_CurrentCategory, m_SelectItemData.equip_data, false);
        }

        // 変更後情報のユニットの装備したのデータだけ変える
        if (m_EquipInfoAfter != null)
        {
            // 汎用装備情報
            m_EquipInfoAfter.EquipInfoDisp.SetData(local_unitData.GetEquipData(m_CurrentCategory), m_CurrentCategory,0);
            // パラメータ
            m_EquipInfoAfter.Param.SetData(m_CurrentUnitData.Param, local_unitData.Param, CmnParamDisplay.ViewType.Replace);
            // スキル情報
            m_EquipInfoAfter.Skill.SetData(local_unitData.GetEquipData(m_CurrentCategory) );
        }

        // Any tap, including the remove entry, leaves m_SelectItemData non-null and so turns the
        // decide button Positive.
        SetDecideButtonStatu();
    }

    //長押しすると、装備詳細画面へ遷移する
    public void EquipLongPressFunc(CmnItemListDisplayListItem _item)
    {
        // Entries without equipment data are ignored, because the detail screen needs an item.
        if (_item == null) { return; }
        if (_item.GetData() == null) { return; }
        if (_item.GetData().equip_data == null) { return; }

        // The item reaches the detail dialog through PartyScene.Param.detail_equip, so it is
        // stored before the dialog opens.
        PartyScene.Param.detail_equip = _item.GetData().equip_data;
        AppSceneBase.OpenDialog((int)PartyScene.MenuType.EquipInfo);

    }

    public void OnClickSortButton()
    {
        
        m_ItemListDisp.OpenEquipSortDialog();
    }


    //指定した装備ボタンを作成する
    private void OnCreateDecideButton(LinkPrefab linkPrefab, GameObject create)
    {
        // The component is looked up only on the first create, but the label is set again on every
        // create call.
        if (m_DecideButton == null)
        {
            m_DecideButton = create.GetComponent<CmnDialogButton>();
        }
        m_DecideButton.Label = TextData.GetText(80804);
    }

    //装備決定ボタンの表示状態を変更
    private void SetDecideButtonStatu()
    {
        // Positive when an entry is selected, otherwise Disable.
        DialogButtonCategory new_cate = DialogButtonCategory.Positive;

        if(m_SelectItemData == null)
        {
            new_cate = DialogButtonCategory.Disable;
        }

        m_DecideButton.Category = new_cate;
    }


    //装備ボタンを押した時に呼ばれるコールバック
    private void OnClickDecideButton()
    {
        // A non-zero unit_slot_no means some unit wears the item, and items worn by this unit are
        // unclickable, so here it means another unit. That case waits for the confirm dialog,
        // while remove entries and unworn items send the request at once.
        if( m_SelectItemData.view_type != CmnItemListDisplayListItem.ViewType.eRemove &&
            m_SelectItemData.equip_data.InventoryData.unit_slot_no != 0
            )
        {
            var s = VelveRix.SceneManager.CurrentScene as PartyScene;
            // The scene carries the callback, so it is assigned before the dialog opens; the
            // request starts only when that dialog reports OK.
            s.MemberEquipConfirmFunc = MemberEquipConfirmFunc;
            AppSceneBase.OpenDialog((int)PartyScene.MenuType.EquipMemberEquipConfirm);
        }
        else
        {
            StartCoroutine(RequestEquipChange());
        }
    }
    private void MemberEquipConfirmFunc( DialogResult _result)
    {
        // Any result other than OK leaves the preview and the real data unchanged.
        if (_result == DialogResult.OK)
        {
            StartCoroutine(RequestEquipChange());
        }
    }

    private System.Collections.IEnumerator RequestEquipChange()
    {
        System.Collections.Generic.List<int> tmp_list = new System.Collections.Generic.List<int>();
        // Builds one inventory slot number per preview slot, in slot order, with 0 for an empty,
        // inventory-less or default entry. For example, the slots [item with slot 12, null,
        // default item] become [12, 0, 0].
        foreach (var _equip in local_unitData.DispEquipList)
        {
            if (_equip == null || _equip.InventoryData == null || _equip.IsDefault)
            {
                tmp_list.Add(0);
            }
            else
            {
                tmp_list.Add(_equip.InventoryData.slot_no);
            }
        }

        var req = new RequestData_EquipChange();
        // The server finds the unit by its inventory slot_no.
        req.unit_slot_no = m_CurrentUnitData.InventoryData.slot_no;
        req.equip_slot_list = tmp_list.ToArray();

        // 逐次処理
        yield return AppHttpRequest.Send<ResponseData_EquipChange>(APINames.EQUIP_CHANGE, req,
            ( ResponseData_EquipChange response) =>
            {
                //元々装着していたユニットの、装着していた装備の情報を削除する
                m_CurrentUnitData.RemoveEquip(m_CurrentCategory);

                //外すだけなら、前回装着していた装備を削除するだけで良い
                //外すでなかったら、

                if (m_SelectItemData.view_type != CmnItemListDisplayListItem.ViewType.eRemove)
                {
                    //選択した装備を現在操作しているユニットに装着する
                    //選択した装備を、前回装着していたユニットから見えないようにする
                    if (m_SelectItemData.equip_data.InventoryData.unit_slot_no != 0)
                    {
                        //前回装着していたユニットを取得し、装着していた装備の情報を削除する
                        var last_set_unit = PartyScene.Param.GetUnitData(m_SelectItemData.equip_data.InventoryData.unit_slot_no);
                        // This is in the success callback. The previous wearer is looked up before
                        // SetEquipData runs on the current unit, and if no unit has that slot
                        // number the removal is skipped.
                        if( last_set_unit != null)
                        {
                            // Removing by m_CurrentCategory matches the moved item's slot, because
                            // the list only offered items of that category.
                            last_set_unit.RemoveEquip(m_CurrentCategory);
                        }
                    }

                    //現在操作しているユニットに、選択した装備を装着する
                    m_CurrentUnitData.SetEquipData(m_CurrentCategory, m_SelectItemData.equip_data, true );

                }
                //パーティ編成シーン側のパラメータを再計算する
                PartyScene.Param.CalcParamsAll();
                //親画面に戻る
                AppSceneBase.BackMenu(1, true);
            }
        );
    }
}
