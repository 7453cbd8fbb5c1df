/*
 * Keeps an editable copy of each party's lineup and drives the menu that lists parties in a
 * scrolling adapter. PartyFormationEditData wraps every PartyData in an EditPartyData that holds
 * cloned formation and member records and its own unit array. It tracks at most one pending
 * selection across the party icons and the unit list, and a second tap swaps, assigns or removes a
 * member. IsUpdate compares edited slot numbers with the source so GetUpdatePartyData returns only
 * changed parties. PartyFormationTopController builds list items from PartyScene.Param, keeps
 * current_party_index and select_party_id in step with the adapter index, and refreshes labels,
 * skill and parameter displays. It saves the user's parties on close and before a scene fade, and
 * auto formation requests an update only when a slot changed.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelveRix;

public class PartyFormationEditData
{
    /// <summary>
    /// One edit copy per source party, in the same order, so m_SelectPartyIdx indexes both.
    /// </summary>
    private EditPartyData[] m_EditPartyDataList;
    /// <summary>
    /// Not range-checked here; GetSelectEditPartyData indexes the array directly, so an
    /// out-of-range value throws there.
    /// </summary>
    private int m_SelectPartyIdx;
    private CmnDetailUnitIcon m_SelectUnitIconByPartyList;
    private CmnUnitListItem.Data m_SelectUnitIconByUnitList;

    /// <summary>
    /// The array length equals the input length. The selected index defaults to 0.
    /// </summary>
    public PartyFormationEditData(PartyData[] _party_list, int _select_party_idx = 0)
    {
        m_EditPartyDataList = new EditPartyData[_party_list.Length];
        for (int i = 0; i < m_EditPartyDataList.Length; ++i)
        {
            m_EditPartyDataList[i] = new EditPartyData(_party_list[i]);
        }

        m_SelectPartyIdx = _select_party_idx;

        m_SelectUnitIconByPartyList = null;
        m_SelectUnitIconByUnitList = null;
    }

    public EditPartyData[] EditPartyDataList { get { return m_EditPartyDataList; } }

    public void SetSelectPartyIdx(int _idx)
    {
        // The same index returns early so a pending party-icon selection survives. A new party
        // clears that selection because its Index refers to the old party's slots; the unit-list
        // selection is kept.
        if (m_SelectPartyIdx == _idx) return;
        m_SelectPartyIdx = _idx;
        ResetUnitIconByPartyList();
    }

    public EditPartyData GetSelectEditPartyData()
    {
        return m_EditPartyDataList[m_SelectPartyIdx];
    }

    /// <summary>
    /// Only parties whose slot numbers differ from their source are returned, e.g. three parties
    /// with only the second edited gives a one-element array.
    /// </summary>
    public EditPartyData[] GetUpdatePartyData()
    {
        List<EditPartyData> list = new List<EditPartyData>();
        foreach (EditPartyData data in m_EditPartyDataList) {
            if (data.IsUpdate()) {
                list.Add(data);
            }
        }
		return list.ToArray();
    }

	//パーティのアイコンから編集する(選択中パーティのアイコンから選択、選択中パーティのUnitからだったら選択パーティと挿げ替え
	public bool SelectUnitIconByPartyList(CmnDetailUnitIcon _icon)
	{
		//Unitリストから編集中かどうか
		if (m_SelectUnitIconByUnitList != null)
		{
			// A unit-list entry of type eRemove acts as a remove action: picking it and then party
			// slot 2 empties slot 2 (RemoveMember refuses slot 0).
			if(m_SelectUnitIconByUnitList.view_type == CmnDetailUnitIcon.ViewType.eRemove)
			{
				//削除
				GetSelectEditPartyData().RemoveMember(_icon.Index);
			}
			else
			{
				//Unit入れ替え
				GetSelectEditPartyData().SetMember(_icon.Index, m_SelectUnitIconByUnitList.unit_data);
			}

			// Both selections are cleared after any edit, and true tells the caller the selected
			// party was edited.
			ResetUnitIconByPartyList();
			ResetUnitIconByUnitList();
			return true;
		}


		// The first tap on a party icon only highlights it and returns false.
		if (m_SelectUnitIconByPartyList == null)
		{
			//未選択
			SetUnitIconByPartyList(_icon);
			return false;
		}

		// Reference comparison, so tapping the same icon object again toggles the highlight off.
		if (_icon == m_SelectUnitIconByPartyList)
		{
			//選択解除
			ResetUnitIconByPartyList();
			return false;
		}


		//入替
		GetSelectEditPartyData().SwitchMember(_icon.Index, m_SelectUnitIconByPartyList.Index);
		// Returns true even when SwitchMember declined the swap and showed its dialog; the
		// selection is cleared either way.
		ResetUnitIconByPartyList();
		ResetUnitIconByUnitList();
		return true;
	}
	/// <summary>
	/// Clears the unit-list side first, so at most one pending selection exists across the two
	/// lists.
	/// </summary>
	private void SetUnitIconByPartyList(CmnDetailUnitIcon _icon)
	{
        ResetUnitIconByUnitList();
		m_SelectUnitIconByPartyList = _icon;
		m_SelectUnitIconByPartyList.IsSelect = true;
	}
	public void ResetUnitIconByPartyList()
	{
		if (m_SelectUnitIconByPartyList == null)
		{
			//未選択
			return;
		}
		m_SelectUnitIconByPartyList.IsSelect = false;
		m_SelectUnitIconByPartyList = null;
	}


	//Unitリストから編集(選択パーティのアイコンで編集中かどうか
	public bool SelectUnitIconByUnitList(CmnUnitListItem.Data _icon)
	{
		// Mirror of SelectUnitIconByPartyList: a party slot chosen first, then a unit entry, edits
		// that slot.
		if (m_SelectUnitIconByPartyList != null)
		{
			//パーティアイコンから編集中
			if (_icon.view_type == CmnDetailUnitIcon.ViewType.eRemove)
			{
				GetSelectEditPartyData().RemoveMember(m_SelectUnitIconByPartyList.Index);
			}
			else
			{
				GetSelectEditPartyData().SetMember(m_SelectUnitIconByPartyList.Index, _icon.unit_data);
			}

			ResetUnitIconByPartyList();
			ResetUnitIconByUnitList();
			return true;
		}

		if (_icon == m_SelectUnitIconByUnitList)
		{
			ResetUnitIconByUnitList();
			return false;
		}

		// Reached only when no party icon is pending; SetUnitIconByUnitList clears the previous
		// entry's is_select before marking this one.
		SetUnitIconByUnitList(_icon);

		return false;
	}

	private void SetUnitIconByUnitList(CmnUnitListItem.Data _icon)
	{
		ResetUnitIconByUnitList();
		m_SelectUnitIconByUnitList = _icon;
		m_SelectUnitIconByUnitList.is_select = true;
	}
	public void ResetUnitIconByUnitList()
	{
		if (m_SelectUnitIconByUnitList == null)
		{
			//未選択
			return;
		}
		m_SelectUnitIconByUnitList.is_select = false;
		m_SelectUnitIconByUnitList = null;
	}

}

public class EditPartyData : PartyData
{
    private PartyFormationData m_EditFormation;
    private PartyMemberData[] m_EditMemberList;
    private UnitData[] m_EditUnitList;

    /// <summary>
    /// The base receives the source's formation, member and unit lists. The edit fields then use
    /// the Clone results and a separate array, so writes here go to those objects rather than the
    /// source's arrays.
    /// </summary>
    public EditPartyData(PartyData _base) : base(_base.Formation, _base.MemberList, _base.UnitList)
    {
        m_EditFormation = this.Formation.Clone();
        m_EditMemberList = new PartyMemberData[this.MemberList.Length];
        for (int i = 0; i < m_EditMemberList.Length; ++i)
        {
            m_EditMemberList[i] = this.MemberList[i].Clone();
        }
        // base.UnitList is used because the overridden UnitList returns m_EditUnitList, which is
        // still null at this point.
        m_EditUnitList = new UnitData[base.UnitList.Length];
        for (int i = 0; i < m_EditUnitList.Length; ++i)
        {
            m_EditUnitList[i] = base.UnitList[i];
        }

    }

    public PartyFormationData EditFormation { get { return m_EditFormation; } }
    public PartyMemberData[] EditMemberList { get { return m_EditMemberList; } }
    /// <summary>
    /// Any caller reading UnitList on this object gets the edited array, not the source's.
    /// </summary>
    public override UnitData[] UnitList { get { return m_EditUnitList; } }

    /// <summary>
    /// Collects nonzero slot numbers of edited members, skipping null members, e.g. slots [12, 0,
    /// 7] give [12, 7].
    /// </summary>
    public override int[] GetUnitSlotNoList()
    {
        List<int> slot_no_list = new List<int>();
        foreach (PartyMemberData _member in m_EditMemberList)
        {
            if (_member == null) continue;
            if (_member.slot_no == 0) continue;
            slot_no_list.Add(_member.slot_no);
        }
        return slot_no_list.ToArray();
    }

    /// <summary>
    /// _idx must be valid for both arrays. A null unit writes slot 0, and a null member entry
    /// leaves only the unit array updated.
    /// </summary>
    public void SetMember(int _idx, UnitData _unit)
    {
        m_EditUnitList[_idx] = _unit;
        PartyMemberData _member = m_EditMemberList[_idx];
        if (_member != null)
        {
            _member.slot_no = _unit == null ? 0 : _unit.InventoryData.slot_no;
        }
    }

    /// <summary>
    /// Refuses any swap that would leave slot 0 empty, e.g. a=0 holding a unit and b=3 empty shows
    /// the dialog and changes nothing.
    /// </summary>
    public void SwitchMember(int _idx_a, int _idx_b)
    {
        UnitData _unit_a = m_EditUnitList[_idx_a];
        UnitData _unit_b = m_EditUnitList[_idx_b];

        if ((_idx_a == 0 && _unit_b == null) || (_idx_b == 0 && _unit_a == null))
        {
			AppSceneBase.OpenDialog(19);
            return;
        }
        // Both units are read before either write, so the two SetMember calls can run in this
        // order without losing one.
        SetMember(_idx_a, _unit_b);
        SetMember(_idx_b, _unit_a);
    }
    public void RemoveMember(int _idx)
    {
        // Slot 0 can never be emptied; the dialog is shown instead.
        if (_idx == 0) {
			AppSceneBase.OpenDialog(19);
			return;
		}

        SetMember(_idx, null);
    }

    /// <summary>
    /// Compares only slot_no position by position; every entry of m_EditMemberList must be
    /// non-null, since each is dereferenced.
    /// </summary>
    public bool IsUpdate()
    {
        for (int i = 0; i < m_EditMemberList.Length; ++i)
        {
            if (m_EditMemberList[i].slot_no != this.MemberList[i].slot_no)
            {
                return true;
            }
        }
        return false;
    }
}

/// <summary>
/// パーティ編成TOPコントローラー
/// </summary>
public class PartyFormationTopController : AppMenuBase
{
	// adapter
	[SerializeField, DisplayName("アダプタ")]
	private VelveRix.ListItemAdapter	m_Adapter;	// リストアイテムアダプタ

	// controller
	[SerializeField, DisplayName("タイトル(Link)")]
	private UILabel	m_TitleLabel;
	[SerializeField, DisplayName("パーティ名")]
	private UILabel	m_PartyNameLabel;
	[SerializeField, DisplayName("長押しで詳細")]
	private UILabel	m_LongPressLabel;
	[SerializeField, DisplayName("パーティ能力")]
	private UILabel	m_PartyParamLabel;
	[SerializeField, DisplayName("変更ボタン(Link)")]
	private CmnDialogButton m_EditButton;
	[SerializeField, DisplayName("おまかせボタンテキスト(Link)")]
	private UILabel	m_AutoButtonText;
	[SerializeField, DisplayName("パラメータ表示")]
	private CmnParamDisplay m_ParamDisp;
	[SerializeField, DisplayName("スキル表示")]
	private CmnSkillInfoDisplay m_SkillDisp;

	/// <summary>
	/// Party whose name is edited and that auto formation fills.
	/// </summary>
	private PartyData m_SelectParty;

	/// <summary>
	/// Name captured before the rename dialog opens, restored when the rename fails.
	/// </summary>
	private string		m_PrePartyName = string.Empty;

	/// <summary>
	/// 終了します
	/// </summary>
	public override void Close()
	{
		// Saves parties before closing, then removes the pre-fade hook added in SetData so it does
		// not fire after this menu is gone.
		PartyScene scene = VelveRix.SceneManager.CurrentScene as PartyScene;
		scene.SaveUserParty();

		base.Close();
		VelveRix.SceneManager.PreFadeCallback.Remove(this.yieldPreFade);
	}

	/// <summary>
	/// Registered in SetData so parties are saved before a scene fade; it yields nothing.
	/// </summary>
	private IEnumerator yieldPreFade(VelveRix.SceneEventArgs _args)
	{
		PartyScene scene = VelveRix.SceneManager.CurrentScene as PartyScene;
		scene.SaveUserParty();
		yield break;
	}

	//------------------------------------------------------------------------
	// アダプタ通知
	//------------------------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// アダプタのイベント通知受取先登録
		if (m_Adapter != null)
		{
			m_Adapter.OnIndexChanged	+= this.IndexChangeFunc;
			m_Adapter.OnCreated += this.OnListItemCreateFunc;

			// If items were created before these handlers were attached, the creation handler is
			// run now so the initial scroll still happens.
			if (0 < m_Adapter.ItemCount)
			{
				this.OnListItemCreateFunc();
			}
		}
	}

	/// <summary>
	/// 破棄時に呼ばれます
	/// </summary>
	void OnDestroy()
	{
		if (m_Adapter != null)
		{
			m_Adapter.OnIndexChanged	-= this.IndexChangeFunc;
			m_Adapter.OnCreated -= this.OnListItemCreateFunc;
		}
	}


	public void OnListItemCreateFunc()
	{
		this.StartOrStackCoroutine(this.YieldAdapterActiveFunc());

	}

	public IEnumerator YieldAdapterActiveFunc()
	{
		// Waits to the end of the frame before scrolling to the stored index, then IndexChangeFunc
		// syncs the labels and displays to it.
		yield return new WaitForEndOfFrame();
		m_Adapter.Scroll(PartyScene.Param.current_party_index);
		this.IndexChangeFunc();

	}


	/// <summary>
	/// 外部からデータを設定する
	/// </summary>
	public void SetData()
	{
		m_SelectParty = PartyScene.Param.GetPartyData(PartyScene.Param.select_party_id);
		// select_party_id is one above the list index, e.g. id 3 maps to index 2.
		PartyScene.Param.current_party_index = PartyScene.Param.select_party_id - 1;

		// パーティ情報
		PartyData[] party_list = PartyScene.Param.party_list;
		// A null list returns before the adapter, labels, tutorial check or pre-fade registration
		// are set up.
		if (party_list == null) return;

		List<CmnPartyListItem.Data> listItemData = new List<CmnPartyListItem.Data>();
		// Always MAX_PARTY_NUM items; indexes past the party list get null party_data, so the list
		// length is fixed.
		for (int i = 0; i < PartyConst.MAX_PARTY_NUM; ++i)
		{
			CmnPartyListItem.Data data = new CmnPartyListItem.Data();
			data.party_data = (party_list == null || party_list.Length <= i) ? null : party_list[i];
			data.unit_long_press_func = PartyUnitLongPressFunc;
			data.unit_select_func = PartyUnitSelectFunc;
			data.view_type = CmnDetailUnitIcon.ViewType.eDefault;
			listItemData.Add(data);
		}

		if (m_Adapter != null)
		{
			m_Adapter.Create(listItemData.ToArray());
		}

		if (m_TitleLabel != null)
		{
			m_TitleLabel.SafeText(TextData.GetText(80104));	// パーティ
		}

		if (m_EditButton != null)
		{
			m_EditButton.Label = TextData.GetText(80100);	// 変更
		}

		if (m_AutoButtonText != null)
		{
			m_AutoButtonText.SafeText(TextData.GetText(80101));	// おまかせ
		}

		if (m_LongPressLabel != null)
		{
			m_LongPressLabel.SafeText(TextData.GetText(80102));	// 長押しで詳細
		}

		if (m_PartyParamLabel != null)
		{
			m_PartyParamLabel.SafeText(TextData.GetText(80103));	// パーティ能力
		}

		// チュートリアル完了済みで、サブチュートリアル[パーティ編成]が未クリアなら案内を表示
		TutorialManager.Initialize(RuntimeData.UserID);
		if (TutorialManager.IsFinished() && !TutorialManager.IsClearSubTutorial(6))
		{
			AppSceneBase.CommonMenuManager.OpenSubTutorialDialog(6);
		}

		// Removed again in Close.
		VelveRix.SceneManager.PreFadeCallback.Add(this.yieldPreFade, VelveRix.SceneManager.YieldPriorityEnum.CLEAN_UP, true);
	}

	//------------------------------------------------------------------------
	// アダプタの通知
	//------------------------------------------------------------------------
	/// <summary>
	/// 選択が変わった
	/// </summary>
	public void IndexChangeFunc()
	{
		if (m_Adapter == null) return;

		// 選択したパーティindexを保存
		PartyScene.Param.current_party_index = m_Adapter.Index;


		CmnPartyListItem.Data data = m_Adapter.GetItem<CmnPartyListItem.Data>(m_Adapter.Index);
		if (data != null)
		{
			//パーティにユニットが入っていない場合場合はボタン押せないように変更
			if(data.party_data != null && data.party_data.UnitList != null && data.party_data.UnitList[0] != null)
			{
				PartyScene.Param.select_party_id = data.party_data.Formation.party_id;
				m_SelectParty = PartyScene.Param.GetPartyData(PartyScene.Param.select_party_id);

				if (m_SkillDisp != null) 
				{
					m_SkillDisp.SetData(data.party_data.UnitList[0]);
				}
				setEditButtonActive(true);
			}
			else
			{
				m_SelectParty = data.party_data;
				//スキルなし
				m_SkillDisp.SetData((SkillData)null, (SkillData)null, false, false);
				setEditButtonActive(false);
			}

			//パーティ名
			if (m_PartyNameLabel != null)
			{
				m_PartyNameLabel.SafeText((data.party_data == null ? string.Empty : data.party_data.Formation.PartyName));	// パーティ名
			}
			// パーティステータス
			if (m_ParamDisp != null)
			{
				m_ParamDisp.SetData(data.party_data);
			}
		}
	}

	/// <summary>
	/// Neutral makes the edit button pressable and Disable greys it out.
	/// </summary>
	public void setEditButtonActive(bool enabled)
	{
		if(enabled == true)
		{
			m_EditButton.Category = DialogButtonCategory.Neutral;
		}
		else
		{
			m_EditButton.Category = DialogButtonCategory.Disable;
		}
	}
	//------------------------------------------------------------------------
	// パーティ情報
	//------------------------------------------------------------------------

	public void OnCreateTitle(VelveRix.LinkPrefab linkPrefab, GameObject create)
	{
		// Link prefab callbacks replace the serialized references with components found on the
		// created objects.
		m_TitleLabel = create.GetComponentInChildren<UILabel>();
	}
	public void OnCreateEditButton(VelveRix.LinkPrefab linkPrefab, GameObject create)
	{
		m_EditButton = create.GetComponent<CmnDialogButton>();
	}
	public void OnCreateAutoButton(VelveRix.LinkPrefab linkPrefab, GameObject create)
	{
		m_AutoButtonText = create.GetComponentInChildren<UILabel>();
	}

	/// <summary>
	/// パーティユニットの長押し
	/// </summary>
	/// <param name="_unit"></param>
	public void PartyUnitLongPressFunc(UnitData _unit)
	{
		if (_unit == null) return;

		// The focused slot is stored before the dialog opens.
		PartyScene.Param.focus_unit_slot_no = _unit.InventoryData.slot_no;
		AppSceneBase.OpenDialog((int)PartyScene.MenuType.CharaInfo);
	}

	/// <summary>
	/// パーティユニットの選択
	/// </summary>
	/// <param name="_icon"></param>
	public void PartyUnitSelectFunc(CmnDetailUnitIcon _icon)
	{
		// The tapped icon is not used; any party unit tap opens the formation menu and marks how
		// it was entered.
		AppSceneBase.OpenMenu((int)PartyScene.MenuType.Formation, true, true, false);
		PartyScene.Param.enter_fomation_type = PartyScene.FormationEnterType.Formation;
	}








	// パーティ名変更リザルト
	private void PartyRenameResultFunc(bool _result)
	{
		// On success the label shows the new name; on failure the name saved in OnClickEditButton
		// is written back.
		if (_result == true)
		{
			if (m_PartyNameLabel != null)
			{
				m_PartyNameLabel.SafeText(m_SelectParty.Formation.PartyName);	// パーティ名
			}

			AppSceneBase.OpenDialog((int)PartyScene.MenuType.PartyNameUpdateSuccess);
		}
		else
		{
			m_SelectParty.Formation.party_name = m_PrePartyName;
		}
	}

	/// <summary>
	/// 変更ボタン クリック
	/// </summary>
	public void OnClickEditButton()
	{
		var scene = VelveRix.SceneManager.CurrentScene as PartyScene;
		// The result callback is registered before the dialog opens, so the rename outcome reaches
		// PartyRenameResultFunc.
		scene.UpdateResultFunc = this.PartyRenameResultFunc;
		m_PrePartyName = m_SelectParty.Formation.PartyName;

		AppSceneBase.OpenDialog((int)PartyScene.MenuType.PartyName);
	}

	/// <summary>
	/// おまかせボタン クリック
	/// </summary>
	public void OnClickAutoButton()
	{
		// An update request is sent only when auto formation changed a slot; UpdateResultFunc is
		// cleared so the rename callback does not run.
		if (AutoFormation(m_SelectParty)) {
			var scene = VelveRix.SceneManager.CurrentScene as PartyScene;
			scene.UpdateResultFunc = null;
			StartCoroutine(scene.RequestPartyUpdateFormation(new int[] { m_SelectParty.Formation.party_id }));
		}
	}

    public bool AutoFormation(PartyData _party)
    {
        if (_party == null) return false;
        if (PartyScene.Param.unit_list == null) return false;

        bool is_update = false;
        // Sorting a copy leaves the order of PartyScene.Param.unit_list untouched.
        UnitData[] unitDatas = new UnitData[PartyScene.Param.unit_list.Length];
        PartyScene.Param.unit_list.CopyTo(unitDatas, 0);

        System.Array.Sort(unitDatas, delegate(UnitData x, UnitData y)
        {
			// Descending by Evaluation, e.g. 30, 50, 40 sorts to 50, 40, 30.
			return y.Evaluation - x.Evaluation;
        });

        // Always fills the first five slots, so the party's UnitList and MemberList must each
        // hold at least five entries; slots beyond the unit list are left empty.
        for (int i = 0; i < 5; ++i)
        {
            UnitData unit = i < unitDatas.Length ? unitDatas[i] : null;
            int slot_no = unit == null ? 0 : unit.InventoryData.slot_no;
            // Once one slot differs, the remaining slots are not compared but are still written.
            if (!is_update)
            {
                int cur_slot_no = _party.UnitList[i] == null ? 0 : _party.UnitList[i].InventoryData.slot_no;
                if (cur_slot_no != slot_no)
                {
                    is_update = true;
                }
            }

            _party.UnitList[i] = unit;
            _party.MemberList[i].slot_no = slot_no;
        }

        // With no change the slots were rewritten with the same units, and false is returned
        // without recalculating or refreshing.
        if (!is_update)
        {
            return is_update;
        }

        // Parameters are recalculated before the list refresh and IndexChangeFunc redraw the name,
        // skill and parameter displays.
        _party.CalcParams(false);

        if (m_Adapter != null)
        {
            m_Adapter.Refresh();
        }

        this.IndexChangeFunc();


        return is_update;
    }
}
