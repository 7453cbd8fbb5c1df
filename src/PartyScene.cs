/*
 * Runs the party scene. Initialize copies party, unit, equipment and item data from the init
 * response into a static shared parameter object, then registers PreFade to run before the scene
 * fade. OpenMenuCore and OpenDialogCore map MenuType IDs onto PartyMenuManager open calls and
 * global-menu styles. Menu controllers read and write the shared parameter (selected party,
 * focused unit, sale list, slot maximums), and hand their callbacks to the scene through its
 * properties before asking it to open a dialog. Formation changes go to the server through
 * RequestPartyUpdateFormation, which reports its outcome to UpdateResultFunc. On exit, PreFade
 * clears the enhancement flag and records the first unit's resource name of the first favorite
 * party.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// シーン.
/// </summary>
public class PartyScene : AppSceneBase
{
    //=========================================================================
    // 定数(enum)
    //=========================================================================
    /// <summary>
    /// メニュー種類
    /// </summary>
    public enum MenuType
    {
        /// <summary>
        /// TOP
        /// </summary>
        Top = 0,
        /// <summary>
        /// 編成TOP
        /// </summary>
        FormationTop,
        /// <summary>
        /// 編成
        /// </summary>
        Formation,
        /// <summary>
        /// 装備変更ユニット選択
        /// </summary>
        EquipUnitSelect,
        /// <summary>
        /// 装備
        /// </summary>
        Equip,
        /// <summary>
        /// 装備一覧
        /// </summary>
        EquipSelect,
        /// <summary>
        /// 装備強化変換TOP
        /// </summary>
        EquipFusionTop,
        /// <summary>
        /// 装備強化
        /// </summary>
        EquipReinforce,
        /// <summary>
        /// 装備強化素材選択
        /// </summary>
        EquipReinforceMaterialSelect,
        /// <summary>
        /// 装備強化演出
        /// </summary>
        EquipReinforceMovie,
        /// <summary>
        /// 装備強化演出リザルト
        /// </summary>
        EquipReinforceMovieResult,
        /// <summary>
        /// 装備変換
        /// </summary>
        EquipEvolve,
        /// <summary>
        /// 装備変換情報
        /// </summary>
        EquipEvolveInfo,
        /// <summary>
        /// 装備変換演出
        /// </summary>
        EquipEvolveMovie,
        /// <summary>
        /// 装備変換演出リザルト
        /// </summary>
        EquipEvolveMovieResult,
        /// <summary>
        /// メンバー一覧
        /// </summary>
        MemberList,
        /// <summary>
        /// 所有ユニット一覧
        /// </summary>
        Inventory,


        /// <summary>
        /// キャラクター詳細ダイアログ
        /// </summary>
        CharaInfo,
        /// <summary>
        /// 装備詳細ダイアログ
        /// </summary>
        EquipInfo,
        /// <summary>
        /// リーダー変更確認ダイアログ
        /// </summary>
        PartyLeaderConfirm,
        /// <summary>
        /// パーティ名変更ダイアログ
        /// </summary>
        PartyName,
        /// <summary>
        /// パーティ名変更成功ダイアログ
        /// </summary>
        PartyNameUpdateSuccess,
        /// <summary>
        /// キャラクター選択→装備変更確認ダイアログ
        /// </summary>
        EquipMemberEquipConfirm,
        /// <summary>
        /// 装備強化確認ダイアログ
        /// </summary>
        EquipReinforceConfirm,
        /// <summary>
        /// 装備強化結果ダイアログ
        /// </summary>
        EquipReinforceResult,
        /// <summary>
        /// 装備変換確認ダイアログ
        /// </summary>
        EquipEvolveConfirm,
        /// <summary>
        /// 装備変換結果ダイアログ
        /// </summary>
        EquipEvolveResult,
        /// <summary>
        /// 売却確認ダイアログ
        /// </summary>
        SaleConfirm,

        /// <summary>
        /// 所有枠拡張ダイアログ
        /// </summary>
        PossessExtend,
        /// <summary>
        /// ユニット所持枠拡張ダイアログ
        /// </summary>
        UnitPossessExtend,
    }

    /// <summary>
    /// 編成に入る際の選択
    /// </summary>
    public enum FormationEnterType
    {
        /// <summary>
        /// なし
        /// </summary>
        None,
        /// <summary>
        /// 編成
        /// </summary>
        Formation,
        /// <summary>
        /// 装備変更
        /// </summary>
        EquipChange,
    }

    //=========================================================================
    /// <summary>
    /// シーンで受け渡しするパラメータ
    /// </summary>
    public class PartySceneParam : SceneControlParam
    {
        /// <summary>
        /// 現在開かれているメニュー
        /// </summary>
        public MenuType current_menutype;
        /// <summary>
        /// パーティデータリスト
        /// </summary>
        public PartyData[] party_list;
        /// <summary>
        /// ユニットデータリスト
        /// </summary>
        public UnitData[] unit_list;
        /// <summary>
        /// 装備データリスト
        /// </summary>
        public EquipData[] equip_list;
        /// <summary>
        /// アイテムデータリスト
        /// </summary>
        public ItemData[] item_list;
        /// <summary>
        /// 装備所有数
        /// </summary>
        public int equip_slot_max;
        /// <summary>
        /// ユニット所有数
        /// </summary>
        public int unit_slot_max;


        /// <summary>
        /// 選択している編成のパーティID
        /// </summary>
        public int select_party_id;
        /// <summary>
        /// 編成画面から選択されたユニットのスロットid
        /// </summary>
        public int focus_unit_slot_no;

        /// <summary>
        /// 装備の装備情報を表示するときにフォーカスしている装備
        /// </summary>
        public EquipData focus_equip;
        /// <summary>
        /// 詳細を表示したい装備
        /// </summary>
        public EquipData detail_equip;
        /// <summary>
        /// 装備の強化合成で選択された装備リストのカテゴリー
        /// </summary>
        public int select_category;
        /// <summary>
        /// 装備の強化合成で選択された装備リスト
        /// </summary>
        public EquipData[] select_equip_list;
        /// <summary>
        /// 装備の強化合成で選択/解除前の装備
        /// </summary>
        public EquipData before_equip;
        /// <summary>
        /// 売却確認ダイアログ時のアイテムリスト
        /// </summary>
        public CmnItemListDisplayListItem.Data[] sale_list_item;

        /// <summary>
        /// 編成で現在選択されているパーティのインデックス
        /// </summary>
        public int current_party_index;
        /// <summary>
        /// パーティの装備のみ、all装備表示かのフラグ
        /// </summary>
        public int view_param_type;
        /// <summary>
        /// メニューごとの装備リストの表示タイプ
        /// </summary>
        public PartyEquipListController.ListType equip_list_view_type;
        /// <summary>
        /// 強化素材選択に戻るかのフラグ
        /// </summary>
        public bool return_to_material_select;
        /// <summary>
        /// 編成に入る画面
        /// </summary>
        public PartyScene.FormationEnterType enter_fomation_type;
        /// <summary>
        /// 強化を有効にするか
        /// </summary>
        public bool param_enhance_enabled;

        /// <summary>
        /// すべての装備、ユニット、パーティのパラメータを計算します
        /// </summary>
        public void CalcParamsAll()
        {
            // Recomputes in a fixed order: every equipment first, then every unit, then every
            // party.
            foreach (EquipData equip in equip_list)
            {
                equip.CalcParams();
            }

            foreach (UnitData unit in unit_list)
            {
                unit.CalcParams(false);
            }

            foreach (PartyData party in party_list)
            {
                party.CalcParams(false);
            }
        }

        /// <summary>
        /// 指定されたパーティIDからPartyDataを検索する
        /// </summary>
        /// <param name="_party_id">パーティID</param>
        /// <returns></returns>
        public PartyData GetPartyData(int _party_id)
        {
            // Linear search returning the first party whose formation ID matches, or null when
            // none does; the party-name dialog dereferences the result directly, so the selected
            // ID must exist.
            foreach (PartyData party in party_list)
            {
                if (party.Formation.party_id == _party_id)
                {
                    return party;
                }
            }

            return null;
        }

        /// <summary>
        /// 指定されたスロットIDからUnitDataを検索する
        /// </summary>
        /// <param name="_slot_no">スロットID</param>
        /// <returns></returns>
        public UnitData GetUnitData(int _slot_no)
        {
            // Returns the first unit whose inventory slot number matches, or null; the CharaInfo
            // dialog passes focus_unit_slot_no here, so a controller must set that slot before
            // opening it.
            foreach (UnitData unit in unit_list)
            {
                if (unit.InventoryData.slot_no == _slot_no)
                {
                    return unit;
                }
            }

            return null;
        }

        /// <summary>
        /// 指定された装備リストを装備リストから削除します
        /// </summary>
        /// <param name="_remove_list"></param>
        public void DeleteEquipList(EquipData[] _remove_list)
        {
            // Copies the array into a list and removes each given equip once by Equals; entries
            // not present are ignored, and a repeated entry removes a second match if there is
            // one. equip_list is then replaced by a new array, so holders of the old array keep
            // the old contents.
            List<EquipData> list = new List<EquipData>(equip_list);
            foreach (EquipData equip in _remove_list)
            {
                list.Remove(equip);
            }
            equip_list = list.ToArray();
        }

        /// <summary>
        /// アイテムデータを検索する
        /// </summary>
        /// <param name="_item_id"></param>
        /// <returns></returns>
        public ItemData GetItemData(int _item_id)
        {
            // First item with the matching item_id, or null when none matches.
            foreach (ItemData item in item_list)
            {
                if (item.item_id == _item_id)
                {
                    return item;
                }
            }
            return null;
        }
    }

    //=========================================================================
    // メンバ変数
    //=========================================================================
    private Action<bool> m_UpdateResultFunc;
    /// <summary>
    /// Write-only through MemberEquipConfirmFunc; it is handed to the member-equip confirm dialog
    /// when EquipMemberEquipConfirm opens.
    /// </summary>
    private CommonDialog.OnButtonClickDelegate m_MemberEquipConfirmFunc;
    /// <summary>
    /// Set by the unit list controller just before SaleConfirm opens, then passed to the sale
    /// confirmation dialog.
    /// </summary>
    private Action m_SaleConfirmFunc;
    /// <summary>
    /// Receives the new slot maximum after a slot-extension purchase. PossessExtend and
    /// UnitPossessExtend share it, so whoever opens either dialog must assign it first.
    /// </summary>
    private Action<int> m_PossessExtendSuccessFunc;

    //=========================================================================
    // プロパティ
    //=========================================================================

    /// <summary>
    /// パラメータ
    /// </summary>
    public static PartySceneParam Param
    {
        // The scene-wide parameter lives in the base class's static CtrlParam, cast to this
        // scene's type; CreateSceneControlParam supplies the instance, and every controller uses
        // it as shared state.
        get { return (PartySceneParam)CtrlParam; }
        set { CtrlParam = value; }
    }

    private PartyMenuManager MenuManager
    {
        get { return (PartyMenuManager)m_MenuManager; }
    }
    /// <summary>
    /// 更新後に実行されるメソッド
    /// </summary>
    public Action<bool> UpdateResultFunc
    {
        get { return m_UpdateResultFunc; }
        set { m_UpdateResultFunc = value; }
    }
    /// <summary>
    /// キャラクター選択で装備変更確認ダイアログ
    /// </summary>
    public CommonDialog.OnButtonClickDelegate MemberEquipConfirmFunc
    {
        set { m_MemberEquipConfirmFunc = value; }
    }
    /// <summary>
    /// ボタンクリック後に実行されるメソッド
    /// </summary>
    public Action SaleConfirmFunc
    {
        get { return m_SaleConfirmFunc; }
        set { m_SaleConfirmFunc = value; }
    }
    /// <summary>
    /// 所持枠拡張で成功したときに呼ばれるコールバック
    /// </summary>
    public Action<int> PossessExtendSuccessFunc
    {
        get { return m_PossessExtendSuccessFunc; }
        set { m_PossessExtendSuccessFunc = value; }
    }

    /// <summary>
    /// Cached save data, filled on first use by GetSaveUserData.
    /// </summary>
    private SDUserData m_SaveUserData;

    public SDUserData GetSaveUserData()
    {
        if (m_SaveUserData == null)
        {
            // Loaded once from the save accessor; later calls reuse the cached reference.
            m_SaveUserData = VelveRix.SaveDataAccessor<SDUserData>.Data;
        }
        return m_SaveUserData;
    }

    
    public void SaveUserParty()
    {
        // Writes back and calls Save only when the selected party differs from the stored
        // last-used ID. Reopening with the same party therefore skips the save.
        if (GetSaveUserData().user.lastUsePartyId != Param.select_party_id)
        {
            GetSaveUserData().user.lastUsePartyId = Param.select_party_id;
            VelveRix.SaveDataAccessor<SDUserData>.Data = m_SaveUserData;
            VelveRix.SaveDataAccessor.Save(typeof(SDUserData));
        }
    }

    //=========================================================================
    // 実装(AppSceneBase)
    //=========================================================================
    /// <summary>
    /// 初期化
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator Initialize()
    {
        VelveRix.DWDebug.Log("PartyScene.Initialize");

        //前画面(PartyMain)から持ってきたデータをシーンパラメータに格納する
        ResponseData_PartyInit response = Param.initResponseData as ResponseData_PartyInit;
        // Copies the init response into the shared parameter. The equip and item lists fall back
        // to empty arrays, so loops over them run zero times instead of meeting null.
        Param.party_list = response.m_PartyDataList;
        Param.unit_list = response.m_UnitDataList;
        Param.equip_list = response.m_EquipDataList ?? new EquipData[0];
        Param.item_list = response.m_ItemDataList ?? new ItemData[0];
        Param.equip_slot_max = response.equip_slot_max;
        Param.unit_slot_max = response.unit_slot_max;



        // Zero means no party was chosen, so the saved last-used party ID is taken instead. For
        // example, entering with 0 and a saved ID of 3 selects party 3.
        if (Param.select_party_id == 0)
        {
            Param.select_party_id = GetSaveUserData().user.lastUsePartyId;
        }

        // Enhancement is switched on, and all parameters recomputed, only when the caller asked
        // for it; PreFade sets the flag back to false on exit.
        if (Param.param_enhance_enabled)
        {
            ParamData.EnhanceEnabled = Param.param_enhance_enabled;
            Param.CalcParamsAll();
        }

        VelveRix.SceneManager.PreFadeCallback.Add(PreFade, 127, true);

        yield break;
    }
    /// <summary>
    /// メニューマネージャ生成
    /// </summary>
    /// <returns></returns>
    protected override MenuManager CreateMenuManager()
    {
        return new PartyMenuManager();
    }
    /// <summary>
    /// シーンパラメータ生成
    /// </summary>
    /// <returns></returns>
    protected override SceneControlParam CreateSceneControlParam()
    {
        return new PartySceneParam();
    }
    /// <summary>
    /// メニューを開く
    /// </summary>
    /// <param name="menuID"></param>
    /// <returns></returns>
    protected override bool OpenMenuCore(int menuID)
    {
        // Stored before the switch, so current_menutype holds the requested ID even when the
        // switch rejects it and the method returns false.
        Param.current_menutype = (MenuType)menuID;

        switch ((MenuType)menuID)
        {
            // Top and the fusion, reinforce and evolve screens show the Both style; the formation
            // and equip screens use Footer only.
            case MenuType.Top:
                GlobalMenu.SetStyle(GlobalMenu.Style.Both);
                MenuManager.OpenPartyTop();
                break;

            case MenuType.FormationTop:
                GlobalMenu.SetStyle(GlobalMenu.Style.Footer);
                MenuManager.OpenPartyFormationTop();
                break;

            case MenuType.Formation:
                GlobalMenu.SetStyle(GlobalMenu.Style.Footer);
                MenuManager.OpenPartyFormation();
                break;

            case MenuType.EquipUnitSelect:
                GlobalMenu.SetStyle(GlobalMenu.Style.Footer);
                MenuManager.OpenEquipUnitSelect();
                break;

            case MenuType.Equip:
                GlobalMenu.SetStyle(GlobalMenu.Style.Footer);
                MenuManager.OpenEquip();
                break;

            case MenuType.EquipSelect:
                GlobalMenu.SetStyle(GlobalMenu.Style.Footer);
                MenuManager.OpenEquipSelect();
                break;

            case MenuType.EquipFusionTop:
                GlobalMenu.SetStyle(GlobalMenu.Style.Both);
                MenuManager.OpenEquipFusionTop();
                // Resets the equipment list view to All every time the fusion top opens, after the
                // menu manager's open call.
                Param.equip_list_view_type = PartyEquipListController.ListType.All;
                break;

            case MenuType.EquipReinforce:
                GlobalMenu.SetStyle(GlobalMenu.Style.Both);
                MenuManager.OpenReinforce();
                break;

            case MenuType.EquipReinforceMaterialSelect:
                GlobalMenu.SetStyle(GlobalMenu.Style.Both);
                MenuManager.OpenReinforceMaterialSelect();
                break;

            case MenuType.EquipReinforceMovie:
                // The two movie screens turn off the Android back button and hide the global menu;
                // their result screens only hide the menu.
                IsAndroidBackButton = false;
                GlobalMenu.SetStyle(GlobalMenu.Style.None);
                MenuManager.OpenReinforceMovie();
                break;

            case MenuType.EquipReinforceMovieResult:
                GlobalMenu.SetStyle(GlobalMenu.Style.None);
                MenuManager.OpenReinforceMovieResult();
                break;

            case MenuType.EquipEvolve:
                GlobalMenu.SetStyle(GlobalMenu.Style.Both);
                MenuManager.OpenEvolve();
                break;

            case MenuType.EquipEvolveInfo:
                GlobalMenu.SetStyle(GlobalMenu.Style.Both);
                MenuManager.OpenEvolveInfo();
                break;

            case MenuType.EquipEvolveMovie:
                IsAndroidBackButton = false;
                GlobalMenu.SetStyle(GlobalMenu.Style.None);
                MenuManager.OpenEvolveMovie();
                break;

            case MenuType.EquipEvolveMovieResult:
                GlobalMenu.SetStyle(GlobalMenu.Style.None);
                MenuManager.OpenEvolveMovieResult();
                break;

            // MemberList and Inventory leave the global menu style as it was.
            case MenuType.MemberList:
                MenuManager.OpenMemberList();
                break;

            case MenuType.Inventory:
                MenuManager.OpenInventory();
                break;

            default:
                return false;
        }

        return true;
    }
    /// <summary>
    /// ダイアログを開く
    /// </summary>
    /// <param name="menuID"></param>
    /// <returns></returns>
    protected override bool OpenDialogCore(int menuID)
    {
        // Dialog IDs do not update current_menutype, so after a dialog opens that field still
        // names the menu underneath.
        switch ((MenuType)menuID)
        {
            case MenuType.CharaInfo:
                // Shows the unit at focus_unit_slot_no; the unit list's OnLongPressFunc sets that
                // slot right before opening this dialog.
                MenuManager.OpenCharaInfoDialog(
                        VelveRix.TextData.GetText(50100), Param.GetUnitData(Param.focus_unit_slot_no), true, true);
                break;

            case MenuType.EquipInfo:
                MenuManager.OpenEquipDetailDialog(Param.detail_equip, null, null);
                break;

            case MenuType.PartyLeaderConfirm:
                MenuManager.OpenPartyLeaderConfirmDialog();
                break;

            case MenuType.PartyName:
                // The same length limit is both the format argument of the hint text and the input
                // limit, so the message and the enforced maximum stay equal.
                const int maxNameLength = MaxCharacterLength.PARTY_NAME;
                // Prefills the selected party's current name; the button result is routed to
                // InputDialogButtonFunc.
                MenuManager.OpenInputDialog(
                        Param.GetPartyData(Param.select_party_id).Formation.PartyName,
                        VelveRix.TextData.GetText(80301, maxNameLength),
                        VelveRix.TextData.GetText(80300),
                        VelveRix.TextData.GetText(80304), maxNameLength,
                        VelveRix.TextData.GetText(20003), VelveRix.TextData.GetText(20004),
                        InputDialogButtonFunc);
                break;

            case MenuType.PartyNameUpdateSuccess:
                MenuManager.OpenPartyNameUpdateSuccessDialog();
                break;

            case MenuType.EquipMemberEquipConfirm:
                MenuManager.OpenMemberEquipConfirmDialog(m_MemberEquipConfirmFunc);
                break;

            case MenuType.EquipReinforceConfirm:
                MenuManager.OpenReinforceConfirmDialog();
                break;

            case MenuType.EquipReinforceResult:
                MenuManager.OpenReinforceResultDialog();
                break;

            case MenuType.EquipEvolveConfirm:
                MenuManager.OpenEvolveConfirmDialog();
                break;

            case MenuType.EquipEvolveResult:
                MenuManager.OpenEvolveResultDialog();
                break;

            case MenuType.SaleConfirm:
                // Uses the sale list and callback that the unit list controller stored just before
                // opening this dialog.
                MenuManager.OpenSaleConfirmationDialog(CmnSaleConfirmationDialog.DialogType.Confirm, Param.sale_list_item, SaleConfirmFunc);
                break;

            case MenuType.PossessExtend:
                // Equipment and unit slot extension share one path; they differ only in shop
                // category and in the current maximum passed in. Success is reported through
                // PossessExtendSuccessFunc.
                MenuManager.OpenPaymentSelectDialogWithShopRequest(ShopCategory.EQUIP_SLOT_EXTEND, null, null
                        , Param.equip_slot_max, PossessExtendSuccessFunc);
                break;

            case MenuType.UnitPossessExtend:
                MenuManager.OpenPaymentSelectDialogWithShopRequest(ShopCategory.UNIT_SLOT_EXTEND, null, null
                        , Param.unit_slot_max, PossessExtendSuccessFunc);
                break;

            default:
                return false;
        }

        return true;
    }

    /// <summary>
    /// 名前変更ダイアログのボタンクリック
    /// </summary>
    /// <param name="_result"></param>
    /// <param name="_input_text"></param>
    public void InputDialogButtonFunc(DialogResult _result, string _input_text)
    {
        // Only OK commits. The new name is written into the local formation first, then the
        // selected party's whole formation is sent, so a cancel leaves the data unchanged.
        if (_result == DialogResult.OK)
        {
            Param.GetPartyData(Param.select_party_id).Formation.party_name = _input_text;
            StartCoroutine(RequestPartyUpdateFormation(Param.select_party_id));
        }
    }

    /// <summary>
    /// 編成更新リクエスト
    /// </summary>
    /// <param name="_modified_pary_id_list"></param>
    /// <returns></returns>
    public IEnumerator RequestPartyUpdateFormation(params int[] _modified_pary_id_list)
    {
        // With no IDs there is nothing to send: no request is made and UpdateResultFunc is not
        // called.
        if (_modified_pary_id_list == null || _modified_pary_id_list.Length == 0)
        {
            yield break;
        }

        List<PartyFormationData> formation_list = new List<PartyFormationData>();
        List<PartyMemberData> member_list = new List<PartyMemberData>();

        // Gathers each listed party's formation and all of its members into flat lists. Unknown
        // IDs are skipped and a repeated ID is added again. For example, IDs (1, 4) where only
        // party 1 exists send one formation plus party 1's members.
        for (int i = 0; i < _modified_pary_id_list.Length; ++i)
        {
            int party_id = _modified_pary_id_list[i];
            PartyData party = null;

            foreach (PartyData p in Param.party_list)
            {
                if (p != null && p.Formation != null && p.Formation.party_id == party_id)
                {
                    party = p;
                    break;
                }
            }

            // If every ID is unknown, the loop ends with empty lists and the request is still
            // sent.
            if (party == null)
            {
                continue;
            }

            formation_list.Add(party.Formation);
            foreach (PartyMemberData member in party.MemberList)
            {
                member_list.Add(member);
            }
        }

        RequestData_PartyUpdateFormation req = new RequestData_PartyUpdateFormation();
        req.party_formation_data = formation_list.ToArray();
        req.party_member_data = member_list.ToArray();

        // Waits for the HTTP round trip, then reports true on success or false on error to
        // UpdateResultFunc when one is set.
        yield return AppHttpRequest.Send<ResponseData_PartyUpdateFormation>(
                APINames.PARTY_UPDATEFORMATION, req,
                (response) =>
                {
                    if (m_UpdateResultFunc != null)
                    {
                        m_UpdateResultFunc(true);
                    }
                },
                (error_code, response) =>
                {
                    if (m_UpdateResultFunc != null)
                    {
                        m_UpdateResultFunc(false);
                    }
                    return false;
                });
    }

    /// <summary>
    /// 保存確認ダイアログ
    /// </summary>
    /// <param name="_callback"></param>
    public void OpenPartySaveConfirmDialog(Action<DialogResult> _callback)
    {
        // Adapts the caller's callback to the menu manager's delegate by forwarding the dialog
        // result unchanged.
        MenuManager.OpenPartySaveConfirmDialog((result) => _callback(result));
    }

    //=========================================================================
    // 内部メソッド
    //=========================================================================
    /// <summary>
    /// 終了時
    /// </summary>
    /// <param name="_args"></param>
    /// <returns></returns>
    private IEnumerator PreFade(VelveRix.SceneEventArgs _args)
    {
        VelveRix.DWDebug.Log("PartyScene.PreFade");

        // Clears the enhancement flag that Initialize may have set, so it does not carry past this
        // scene.
        ParamData.EnhanceEnabled = false;

        // Only the first favorite party counts. The loop breaks there even when its unit list or
        // first unit is null, and LoadingCharaResource is then left unchanged. For example, with
        // favorites at indices 2 and 5, party 2's first unit is used.
        foreach (PartyData _party in Param.party_list)
        {
            if (_party.Formation.is_favorite)
            {
                if (_party.UnitList != null && _party.UnitList[0] != null)
                {
                    RuntimeData.LoadingCharaResource = _party.UnitList[0].ResourceName;
                }
                break;
            }
        }

        yield return null;
    }
}
