/*
 * Confirmation dialog for evolving one piece of equipment. SetData fills the labels and builds a
 * preview EquipData by cloning the base item's inventory record with item_id set to the master's
 * evolve_to. It gives the adapter two rows, parameters and skills, each pairing the base item with
 * that preview. It also shows the cost, the current money and the money after paying, and shows a
 * warning when either skill id changes. Yes sends one evolve request at a time; on success the
 * item, item list and money are updated from the response, parameters are recalculated, and the
 * dialog closes and opens the evolution movie menu.
 */
using UnityEngine;
using System.Collections;
using VelveRix;

/// <summary>
/// 装備進化
/// 確認ダイアログ
/// </summary>
public class PartyEvolveConfirmDialog : AppDialogBase
{    
    [SerializeField, DisplayName("タイトルラベル")]
    private UILabel m_TitleLabel;

    [SerializeField, DisplayName("説明ラベル")]
    private UILabel m_MessageLabel;

    [SerializeField, DisplayName("進化前ラベル")]
    private UILabel m_BeforeLabel;

    [SerializeField, DisplayName("進化後ラベル")]
    private UILabel m_AfterLabel;

    [SerializeField, DisplayName("アダプタ")]
    private ListItemAdapter m_Adapter;

    [SerializeField, DisplayName("費用Textラベル")]
    private UILabel m_CostTextLabel;
    [SerializeField, DisplayName("費用ラベル")]
    private UILabel m_CostLabel;
    [SerializeField, DisplayName("所持金ラベル")]
    private UILabel m_GameMoneyLabel;

    [SerializeField, EndGroup, DisplayName("スキル変化注意文")]
    private UILabel m_SkillAttentionLabel;

    #region private members
    private CmnDialogButton m_YesButton;
    private CmnDialogButton m_NoButton;

    /// <summary>
    /// The item given to SetData; the success callback overwrites it in place with the server's
    /// result.
    /// </summary>
    private EquipData m_BaseEquip;  //元となった装備のデータ
    /// <summary>
    /// Set by OnClickYesButton and cleared after the request coroutine's Send finishes.
    /// </summary>
    private bool m_IsRequesting;    //進化リクエスト送信中
    #endregion

    public void SetData(
        EquipData _base
    ){
        m_BaseEquip = _base;

        #region タイトル系ラベル
        if (m_TitleLabel != null) { m_TitleLabel.SafeText( TextData.GetText(81200) ); }
        if (m_MessageLabel != null) { m_MessageLabel.SafeText(TextData.GetText(81201)); }
        if (m_BeforeLabel != null) { m_BeforeLabel.SafeText(TextData.GetText(81202)     ); }
        if (m_AfterLabel != null) { m_AfterLabel.SafeText(TextData.GetText(81203)       ); }
        #endregion

        #region ダイアログ内表示の生成
        // 進化後用のダミー装備データを生成
        var dummyInventData = m_BaseEquip.InventoryData.Clone();
        // Only item_id is changed on the cloned record, so the preview keeps the base item's level
        // and other inventory values.
        dummyInventData.item_id = m_BaseEquip.Master.evolve_to;

        var after_item_data = new EquipData(dummyInventData, false);
        // The preview is tied to the same unit as the base item.
        after_item_data.Unit = m_BaseEquip.Unit;

        // 表示タイプ毎にデータを作成して、リストに入れる(2種類)
        var viewTypes = new PartyEvolveConfirmListItem.ViewType[]{
            PartyEvolveConfirmListItem.ViewType.PARAM,
            PartyEvolveConfirmListItem.ViewType.SKILL
        };
        // Both rows share the same base item and the same preview object and differ only in
        // viewType.
        var list_itemDatas = new PartyEvolveConfirmListItem.Data[viewTypes.Length];
        for (int i = 0; i < viewTypes.Length; i++)
        {
            var data = new PartyEvolveConfirmListItem.Data();
            data.viewType = viewTypes[i];
            data.baseEquip = _base;
            data.afterDummyEquip = after_item_data;
            list_itemDatas[i] = data;
        }
        
        // リストを表示する
        if (m_Adapter != null)
        {
            m_Adapter.Create(list_itemDatas); 
        }
        #endregion

        #region 費用周りのラベル設定
        if (m_CostTextLabel != null)    { m_CostTextLabel.SafeText( TextData.GetText(81207) ); }
        
        if (m_CostLabel != null){ m_CostLabel.SafeText( m_BaseEquip.Master.evolve_cost_money.ToString() ); }

        if (m_GameMoneyLabel != null)
        {
            // 所持ゴールドの表示用変数をアプリケーション内のゴールドから取得
            int before_gold = RuntimeData.GameMoney;
            // No lower limit is applied here: with 5000 money and a cost of 1200 the text gets
            // 5000 and 3800, and with 1000 and 1200 it gets -200.
            int after_gold = RuntimeData.GameMoney - m_BaseEquip.Master.evolve_cost_money;

            // テキスト表示
            m_GameMoneyLabel.SafeText( TextData.GetText(81208, before_gold, after_gold) );
        }
        #endregion


        #region スキル変化に関する注意文表示
        bool is_skill_change = false;

        // 進化後と進化前でスキルが変わるのかを判定
        if( m_BaseEquip.Master.leader_skill_id != after_item_data.Master.leader_skill_id ||
            m_BaseEquip.Master.normal_skill_id != after_item_data.Master.normal_skill_id)
        {
            is_skill_change = true;
        }

        if (m_SkillAttentionLabel != null) {
            // The text is always set, but the label is only visible when a skill changes.
            m_SkillAttentionLabel.SafeText(TextData.GetText(81204));
            m_SkillAttentionLabel.gameObject.SafeActive(is_skill_change);
        }
        #endregion
    }

    #region YesButton
    private void OnCreateYesButton(LinkPrefab linkPrefab, GameObject create)
    {
        if( m_YesButton == null){ m_YesButton = create.GetComponent<CmnDialogButton>(); }
        m_YesButton.Label = TextData.GetText(81205);
        m_YesButton.Category = DialogButtonCategory.Positive;
    }

    public void OnClickYesButton()
    {
        // A second tap is ignored while a request is in flight.
        if (m_IsRequesting) { return; }
        // The flag is raised before the coroutine starts, so a tap arriving while the request is
        // pending returns at the check above.
        m_IsRequesting = true;
        StartCoroutine( RequestEquipEvolve() );
    }

    /// <summary>
    /// リクエストの送信
    /// </summary>
    private IEnumerator RequestEquipEvolve()
    {
        var request = new RequestData_EquipEvolve();
        // The server finds the item by its inventory slot_no.
        request.equip_slot_no = m_BaseEquip.InventoryData.slot_no;

        // 逐次処理
        yield return AppHttpRequest.Send<ResponseData_EquipEvolve>(
            APINames.EQUIP_EVOLVE, 
            request,
            (ResponseData_EquipEvolve response ) =>
            {
                //進化結果を反映させる
                PartyScene.Param.before_equip = new EquipData(m_BaseEquip.InventoryData, false); //進化するまでの装備のデータを保存しておく
                // before_equip is created before SetData applies the response to m_BaseEquip, so
                // the movie screen can still reach the pre-evolution data.
                m_BaseEquip.SetData(response.equip_inventory, false, null, null);
                // A null item list from the server becomes an empty array.
                PartyScene.Param.item_list = response.item_inventory_list == null ? new ItemData[0] : ItemConvert.ConvertItemInventoryList(response.item_inventory_list );//IvM更新

                //RuntimeDataのゴールドも更新する
                RuntimeData.GameMoney = response.current_money;


                // Recalculates the party parameters after the item changes.
                PartyScene.Param.CalcParamsAll();

                // The dialog closes before the movie menu opens.
                Close();

                //進化画面を開く
                AppSceneBase.OpenMenu((int)PartyScene.MenuType.EquipEvolveMovie, true, false, false);

            }
        );
        // Runs after Send's yield completes, which frees the Yes button again.
        m_IsRequesting = false;
    }

    #endregion
    #region NoButton
    private void OnCreateNoButton(LinkPrefab linkPrefab, GameObject create)
    {
        if( m_NoButton == null){ m_NoButton = create.GetComponent<CmnDialogButton>(); }
        // Text 81206 is the label, shown with the Negative style.
        m_NoButton.Label = TextData.GetText(81206);
        m_NoButton.Category = DialogButtonCategory.Negative;
    }

    public void OnClickNoButton()
    {
        // Closes without sending a request.
        Close();
    }
    #endregion

}
