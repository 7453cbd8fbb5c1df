/*
 * Drives the material selection menu for equipment reinforcement: it lists candidate equipment,
 * tracks the chosen materials in tap order and keeps a PartyReinforceInfoDisplay preview in step
 * with the selection. SetData must run first; it builds the list without the base equipment and,
 * when the player returns from the base-equip menu, restores the earlier selection saved in
 * PartyScene.Param. Every change goes through DisplayRefresh, which recomputes the preview, masks
 * items that may not be picked and updates both buttons, whose references come from the
 * link-prefab creation callbacks. The decide and base-icon handlers pass the selection on to other
 * menus through PartyScene.Param.select_equip_list.
 */
using UnityEngine;
using VelveRix;
using System;
using System.Collections.Generic;

public class PartyReinforceMaterialSelectController : AppMenuBase
{
    #region member

    /// <summary>装備強化情報表示</summary>
    [SerializeField, DisplayName("装備強化情報表示")]
    private PartyReinforceInfoDisplay m_ReinforceInfo;

    /// <summary>装備リスト表示コンポーネント</summary>
    [SerializeField, DisplayName("装備リスト表示コンポーネント")]
    private CmnItemListDisplay m_EquipListDisp;

    /// <summary>説明ラベル</summary>
    [SerializeField, DisplayName("説明ラベル")]
    private UILabel m_MessageLabel;

    /// <summary>長押し説明ラベル</summary>
    [SerializeField, DisplayName("長押し説明ラベル")]
    private UILabel m_LongPressLabel;

    /// <summary>強化上限注意文ラベル</summary>
    [SerializeField, DisplayName("強化上限注意文")]
    private UILabel m_LevelMaxAttentionLabel;

    /// <summary>所持数タイトル名ラベル</summary>
    [SerializeField, DisplayName("所持数タイトルラベル")]
    private UILabel m_PossessionTitleLabel;

    /// <summary>所持数ラベル</summary>
    [SerializeField, DisplayName("所持率ラベル")]
    private UILabel m_PossessionLabel;

    /// <summary>決定ボタン</summary>
    private CmnDialogButton m_DecideButton;

    /// <summary>リセットボタン</summary>
    private CmnDialogButton m_ReleaseButton;

    /// <summary>素材装備最大数</summary>
    public const int MAX_MATERILAL_NUM = 10;

    /// <summary>ベース装備</summary>
    private EquipData m_BaseEquip;
    /// <summary>選択可能装備</summary>
    private EquipData[] m_EquipList;
    /// <summary>素材リスト</summary>
    private List<CmnItemListDisplayListItem.Data> m_MaterialList;

    #endregion

    /// <summary>
    /// セットアップ
    /// </summary>
    public void SetData(EquipData _base,EquipData[] _list)
    {
        m_BaseEquip = _base;
        m_EquipList = _list;
        // A fresh list on each call drops any earlier selection; its entries are the list
        // display's own data objects, so their badge and selected flags are edited in place.
        m_MaterialList = new List<CmnItemListDisplayListItem.Data>();
        if (m_EquipListDisp != null)
        {
            // The sort state is keyed by this class's full name.
            m_EquipListDisp.SetSortState(this.GetType().FullName);
            // ベース装備は剥く
            EquipData[] _equiplist_condition = Array.FindAll<EquipData>(m_EquipList, x => x.InventoryData.slot_no != m_BaseEquip.InventoryData.slot_no);
            // The candidates leave out the base by slot number, so the base can never be picked as
            // its own material.
            m_EquipListDisp.SetData(
                CmnItemListDisplayListItem.ViewType.eEquip, 
                _equiplist_condition , 
                EquipSelectFunc, 
                EquipLongPressFunc, 
                false);
            // Set by OnClickBaseEquipIcon and cleared at once, so a later SetData starts with an
            // empty selection.
            if( PartyScene.Param.return_to_material_select )
            {
                // もどってきた場合
                PartyScene.Param.return_to_material_select = false;
                // Replays the saved selection in its saved order and skips the base.
                foreach (var _equip in PartyScene.Param.select_equip_list)
                {
                    if( _equip.InventoryData.slot_no == m_BaseEquip.InventoryData.slot_no )
                    {
                        // ベース装備はそのまま
                        continue;
                    }
                    var _displaylistitems = m_EquipListDisp.GetAllDispList();
                    foreach (var _displaylistitem in _displaylistitems)
                    {
                        if (_displaylistitem == null) continue;
                        if (_displaylistitem.equip_data == null) continue;
                        if (_displaylistitem.equip_data.InventoryData.slot_no == _equip.InventoryData.slot_no)
                        {
                            // 選択装備スロット番号とリスト表示装備のスロット番号が同じなら、
                            // バッジナンバー付与、選択フラグをtrueにする
                            if (m_ReinforceInfo != null)
                            {
                                // The preview is recomputed with the materials restored so far, so
                                // IsExpectLevelMax tells whether this one may still be added. It
                                // is kept if the cap is not yet reached, or if it shares the
                                // base's skill and that skill is not maxed; DisplayRefresh masks
                                // by the same rule. Example: if the first three saved materials
                                // already reach max level, a fourth with another skill is dropped.
                                m_ReinforceInfo.SetData(m_BaseEquip, GetSelectMaterialEquipList());
                                if (!m_ReinforceInfo.IsExpectLevelMax || 
                                    (m_BaseEquip.Master.normal_skill_id == _displaylistitem.equip_data.Master.normal_skill_id &&
                                        !m_BaseEquip.NormalSkillData.IsMaxLevel())     )
                                {
                                    m_MaterialList.Add(_displaylistitem);
                                }
                            }
                            // Slot numbers identify one item, so the search stops at the first
                            // match.
                            break;
                        }
                    }
                }
                // バッジナンバー付与
                for (int i = 0; i < m_MaterialList.Count; i++)
                {
                    // Badges run from 1 to n in selection order.
                    m_MaterialList[i].badge_num = i + 1;
                    m_MaterialList[i].selected = true;
                }
            }
        }

        // 説明ラベル
        if(m_MessageLabel != null)
        {
            m_MessageLabel.SafeText(TextData.GetText(80900));
        }
        // 長押し説明ラベル
        if(m_LongPressLabel != null)
        {
            m_LongPressLabel.SafeText(TextData.GetText(80901));
        }
        // 強化上限注意文ラベル
        if(m_LevelMaxAttentionLabel != null)
        {
            m_LevelMaxAttentionLabel.SafeText(TextData.GetText(80911));
        }

        // 所持タイトルラベル
        if(m_PossessionTitleLabel != null)
        {
            m_PossessionTitleLabel.SafeText(TextData.GetText(80526));
        }

        // 装備所持数ラベル
        if(m_PossessionLabel != null)
        {
            // The text id depends on whether owned equipment exceeds the slot limit; both texts
            // get the count and the limit.
            int text_id = (PartyScene.Param.equip_list.Length <= PartyScene.Param.equip_slot_max) ? 80523 : 80525;
            m_PossessionLabel.SafeText(
                TextData.GetText(
                text_id,
                new object[] { 
                    PartyScene.Param.equip_list.Length ,
                    PartyScene.Param.equip_slot_max 
                } 
            ));
        }

        // Applies masks, preview and button states for the initial or restored selection.
        DisplayRefresh();
    }

    private void DisplayRefresh()
    {
        if (m_ReinforceInfo)
        {
            // The preview must be recomputed before IsExpectLevelMax is read below.
            m_ReinforceInfo.SetData(m_BaseEquip, GetSelectMaterialEquipList());
        }
        if (m_EquipListDisp)
        {
            // 優先表示
            m_EquipListDisp.EnabledPrior = m_BaseEquip.Master.max_level <= m_BaseEquip.InventoryData.level;

            bool expect_level_max = m_ReinforceInfo.IsExpectLevelMax;
            if( m_LevelMaxAttentionLabel != null)
            {
                m_LevelMaxAttentionLabel.enabled = expect_level_max;
            }
            var _dispitems = m_EquipListDisp.GetAllDispList();
            foreach (var _dispitem in _dispitems)
            {
                // Equipment worn by a unit is masked and unclickable, whatever the other rules
                // say.
                if( _dispitem.equip_data.InventoryData.unit_slot_no != 0 )
                {
                    // キャラ装備中
                    _dispitem.low_priority = true;
                    _dispitem.mask = true;
                    _dispitem.mask_message = TextData.GetText(80905);
                    _dispitem.click_enabled = false;
                    continue;
                }
                // Once the selection reaches max level, only items that can still raise the base's
                // skill stay open. Unselected others are masked with their own message; selected
                // ones stay clickable so that they can be removed.
                if( expect_level_max )
                {
                    // レベル上限掛けたときのスキルレベル処理
                    if(  (m_BaseEquip.Master.normal_skill_id != _dispitem.equip_data.Master.normal_skill_id) ||
                        (m_BaseEquip.NormalSkillData.IsMaxLevel() ))
                    {
                        // 選択されてないものは対象外
                        if (!_dispitem.selected)
                        {
                            _dispitem.low_priority = true;
                            _dispitem.mask = true;
                            _dispitem.mask_message = TextData.GetText(80909);
                            _dispitem.click_enabled = false;
                            continue;
                        }
                    }
                }
                // Under the limit of 10, every remaining item is open; at the limit only selected
                // items stay clickable, so deselecting is the only possible action.
                if( m_MaterialList.Count < MAX_MATERILAL_NUM  )
                {
                    _dispitem.mask = false;
                    _dispitem.click_enabled = true;
                }
                else
                {
                    _dispitem.mask = !_dispitem.selected;
                    _dispitem.click_enabled = _dispitem.selected;
                }
            }
            // 装備アイテムリスト表示更新

            m_EquipListDisp.CreateList();
            // The list is rebuilt and redrawn so the flag changes above take effect.
            m_EquipListDisp.Refresh();
        }

        //　ボタン状態更新
        SetDecideButtonStatu();
        // Both button updates rely on the creation callbacks having already set the button
        // references.
        SetReleaseButtonStatu();
    }

    /// <summary>
    /// 選択している素材リストを取得
    /// </summary>
    private EquipData[] GetSelectMaterialEquipList()
    {
        // Keeps m_MaterialList order, which is selection order, and returns a new array on each
        // call.
        var _ret = new List<EquipData>();
        foreach (var _material in m_MaterialList)
        {
            _ret.Add(_material.equip_data);
        }

        return _ret.ToArray();
    }

    /// <summary>
    /// ベース装備アイコン押下処理
    /// </summary>
    public void OnClickBaseEquipIcon()
    {
        // The flag and the saved selection let SetData restore the choice when this menu is
        // reopened.
        PartyScene.Param.return_to_material_select = true;
        PartyScene.Param.select_equip_list = GetSelectMaterialEquipList();
        AppSceneBase.OpenMenu((int)PartyScene.MenuType.EquipReinforce, true, true, false);
    }

    /// <summary>
    /// 装備アイコンタップコールバック
    /// </summary>
    public void EquipSelectFunc(CmnItemListDisplayListItem _item)
    {
        // Membership is by the item's data object, so tapping a selected item removes it and
        // tapping any other item adds it; there is no limit check here because DisplayRefresh
        // turns off clicks at the limit.
        if (m_MaterialList.Contains(_item.GetData()))
        {
            // 選択解除
            _item.GetData().badge_num = 0;
            // Cleared before removal, because the renumbering loop below only touches items still
            // in the list.
            _item.GetData().selected = false;
            m_MaterialList.Remove(_item.GetData());
        }
        else
        {
            m_MaterialList.Add(_item.GetData());
        }
            
        // バッジナンバー付与
        for(int i = 0;i < m_MaterialList.Count;i ++)
        {
            // Renumbering keeps badges contiguous: with A=1, B=2 and C=3, removing B gives A=1 and
            // C=2.
            m_MaterialList[i].badge_num = i + 1;
            m_MaterialList[i].selected = true;
        }

        DisplayRefresh();
    }

    /// <summary>
    /// 装備アイコン長押しコールバック
    /// </summary>
    public void EquipLongPressFunc(CmnItemListDisplayListItem _item)
    {
        // The detail dialog reads the equipment from PartyScene.Param.detail_equip.
        PartyScene.Param.detail_equip = _item.GetData().equip_data;
        AppSceneBase.OpenDialog((int)PartyScene.MenuType.EquipInfo);
    }

    /// <summary>
    /// ソートボタン押下コールバック
    /// </summary>
    public void OnClickSortButton()
    {
        m_EquipListDisp.OpenEquipSortDialog();
    }
    
    /// <summary>
    /// 決定ボタン作成コールバック
    /// </summary>
    private void OnCreateDecideButton(LinkPrefab linkPrefab, GameObject create)
    {
        if (m_DecideButton == null)
        {
            // Keeps the first button found; the label is reapplied on every call.
            m_DecideButton = create.GetComponent<CmnDialogButton>();
        }
        m_DecideButton.Label = TextData.GetText(80904);
    }

    /// <summary>
    /// 決定ボタンの状態の更新(無効or能動)
    /// </summary>
    private void SetDecideButtonStatu()
    {
        DialogButtonCategory status = DialogButtonCategory.Disable;
        // 素材リストに一つでも入っていたら能動ボタン
        if (m_MaterialList.Count > 0)
        {
            // Decide is enabled only when at least one material is selected.
            status = DialogButtonCategory.Positive;
        }
        m_DecideButton.Category = status;
    }

    /// <summary>
    /// 決定ボタン押下コールバック
    /// </summary>
    public void OnClickDecideButton()
    {
        // The confirm dialog reads the selection from PartyScene.Param.
        PartyScene.Param.select_equip_list = GetSelectMaterialEquipList();
        AppSceneBase.OpenDialog((int)PartyScene.MenuType.EquipReinforceConfirm);
    }

    /// <summary>
    /// リセットボタン作成コールバック
    /// </summary>
    private void OnCreateReleaseButton(LinkPrefab linkPrefab, GameObject create)
    {
        if (m_ReleaseButton == null)
        {
            m_ReleaseButton = create.GetComponent<CmnDialogButton>();
        }
        m_ReleaseButton.Label = TextData.GetText(80903);
    }

    /// <summary>
    /// リセットボタンの状態の更新(無効or能動)
    /// </summary>
    private void SetReleaseButtonStatu()
    {
        DialogButtonCategory status = DialogButtonCategory.Disable;
        // 素材リストに一つでも入っていたら能動ボタン
        if (m_MaterialList.Count > 0)
        {
            // Reset uses the Negative category when there is something to clear and Disable
            // otherwise.
            status = DialogButtonCategory.Negative;
        }
        m_ReleaseButton.Category = status;
    }

    /// <summary>
    /// リセットボタン押下コールバック
    /// </summary>
    public void OnClickReleaseButton()
    {
        foreach(var _material in m_MaterialList)
        {
            // Badges and flags are cleared before Clear, since afterwards the list no longer
            // references these items.
            _material.badge_num = 0;
            _material.selected = false;
        }
        m_MaterialList.Clear();
        DisplayRefresh();
    }
}
