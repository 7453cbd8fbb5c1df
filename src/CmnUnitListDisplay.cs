/*
 * Shows a scrollable list of units through a ListItemAdapter. SetData wraps each non-null UnitData
 * in a CmnUnitListItem.Data, adds an eRemove entry when asked, and keeps the result in
 * m_AllDispList. CreateList then filters a copy by the attribute filter of m_SortState, sorts it
 * and hands it to the adapter. m_SortState is set by SetSortState or by the sort dialog callback,
 * which also rebuilds the list and scrolls to the top. SetPartyUnit marks party members and then
 * either rebuilds or only refreshes the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VelveRix;


//-----------------------------------------------
/// <summary>
/// ユニットリスト表示共通クラス
/// </summary>
public class CmnUnitListDisplay : DWBehaviour
{	
	//***********************************************
	// SerializeField
	//***********************************************

	//アダプタ
	[DisplayName("アダプタ")]
	[SerializeField] ListItemAdapter m_Adapter;

	//***********************************************
	// Field
	//***********************************************

	//表示タイプ
	private CmnDetailUnitIcon.ViewType m_ViewType = CmnDetailUnitIcon.ViewType.eUnitList;
	
	//表示するユニットデータ
	private UnitData[] m_UnitDataList;

	//全表示リスト
	public CmnUnitListItem.Data[] m_AllDispList;

	//選択タップ時のデリゲート
	private Action<CmnDetailUnitIcon> m_OnSelectFunc = null;

	//長押し時のデリゲート
	private Action<UnitData> m_OnLongPressFunc = null;
	
	//入れ替えアイコン有無
	private bool m_IsInsertRemove = false;

	//sort state
	private SDSortData.SortState m_SortState;

	/// <summary>
	/// When true, sorting puts unmasked items ahead of masked ones before any sort key is compared.
	/// </summary>
	private bool m_EnabledPrior = false;
	public bool EnabledPrior {
		set { m_EnabledPrior = value; }
	}

	public void SetSortState(string _sort_scene_name) {
		m_SortState = CmnSortDialog.GetSortState(_sort_scene_name);
	}

	/// <summary>
	/// アイテムを表示
	/// </summary>
	/// <param name="_unit_data_list">ユニットデータのリスト(nullも含む)</param>
	public void SetData(CmnDetailUnitIcon.ViewType _viewtype, UnitData[] _unit_data_list, Action<CmnDetailUnitIcon> _select_func, Action<UnitData> _long_press_func, bool _is_insert_remove=false)
	{
		m_ViewType = _viewtype;
		m_UnitDataList = _unit_data_list;
		m_OnSelectFunc = _select_func;
		m_OnLongPressFunc = _long_press_func;
		m_IsInsertRemove = _is_insert_remove;
		
		List<CmnUnitListItem.Data> temp_list = new List<CmnUnitListItem.Data>();
		// Null entries are dropped, but the array itself must be non-null because foreach walks
		// it.
		foreach(var unit in m_UnitDataList) {
			if(unit != null) {
				temp_list.Add(new CmnUnitListItem.Data(unit, m_ViewType, m_OnSelectFunc, m_OnLongPressFunc));
			}
		}
		if(m_IsInsertRemove) {
			// The eRemove entry has no unit; the filter always keeps it and the sort puts it
			// first.
			temp_list.Add(new CmnUnitListItem.Data(null, CmnDetailUnitIcon.ViewType.eRemove, m_OnSelectFunc, m_OnLongPressFunc));
		}
		m_AllDispList = temp_list.ToArray();
		CreateList();
	}

	/// <summary>
	/// 指定ユニットのリストアイテムデータを取得
	/// </summary>
	public CmnUnitListItem.Data GetItemData(UnitData _unit_data)
	{
		// Searches only what the adapter currently holds, which is the filtered list, matching
		// units with ==. Returns null when the unit is not shown.
		for (int i = 0; i < m_Adapter.ItemCount; i++)
		{
			CmnUnitListItem.Data item = m_Adapter.GetItem<CmnUnitListItem.Data>(i);
			if (item == null)
				continue;

			if (item.unit_data == _unit_data)
				return item;
		}
		return null;
	}

	/// <summary>
	/// 	is_partyとis_maskのフラグを一通りOFFにしてから、
	/// 	指定のスロットNOリストにあるユニットにisPartyとisMaskをON
	///		(パーティー編成用)
	/// </summary>
	/// <param name="_party_slot_no_list">Party slot no list.</param>
	/// <param name="_set_mask">If set to <c>true</c> set mask.</param>
	public void SetPartyUnit(int[] _party_slot_no_list = null, bool _set_mask = false)
	{
		if (_party_slot_no_list == null) {
			_party_slot_no_list = new int[]{};
		}
		
		// Every item is reset first, so units no longer in the list lose their party and mask
		// flags. Party membership is matched by InventoryData.slot_no, and a null slot list clears
		// every flag.
		for (int i = 0; m_AllDispList != null && i < m_AllDispList.Length; i++)
		{
			CmnUnitListItem.Data item = m_AllDispList[i];
			if (item != null)
			{
				item.is_party = false;
				item.is_mask = false;

				if (item.unit_data != null && Array.Exists<int>(_party_slot_no_list, (int x)=>{return x == item.unit_data.InventoryData.slot_no;}))
				{
					item.is_party = true;
					item.is_mask = _set_mask;
				}
			}
		}

		// Mask changes can reorder items when EnabledPrior is set, so setting a mask rebuilds the
		// list; otherwise the shown rows are only refreshed.
		if (_set_mask)
			CreateList();
		else
			Refresh();
			
	}

	public void Refresh()
	{
		if (m_Adapter != null)
		{
			m_Adapter.Refresh();
		}
	}
	
	/// <summary>
	/// Builds a new filtered and sorted array, leaving m_AllDispList in input order. It needs
	/// SetData to have run first, because Array.FindAll throws on a null array.
	/// </summary>
	public void CreateList()
	{
		// ユニットフィルタ
		CmnUnitListItem.Data[] _filter_list = System.Array.FindAll<CmnUnitListItem.Data>(m_AllDispList, CheckUnitFilter);
		
		// ユニットソート
		System.Array.Sort<CmnUnitListItem.Data>(_filter_list, SortComparer);
		
		if (m_Adapter != null) {
			m_Adapter.Create<CmnUnitListItem.Data>(_filter_list);
		}
	}

	bool CheckUnitFilter(CmnUnitListItem.Data _data) {

		if (_data == null)
			return false;

		if (_data.view_type == CmnDetailUnitIcon.ViewType.eRemove) {
			return true;
		}

		if (_data.unit_data == null)
			return false;

		// Filter1 lists the allowed attributes, and an entry of 0 lets any attribute through. For
		// example, {0} keeps all units, {2} keeps only attribute 2, and an empty array keeps none.
		if (!Array.Exists<int>(m_SortState.Filter1, (int x)=>{ return (x == 0 || x == _data.unit_data.Attribute); }))
			return false;

		return true;
	}

	/// <summary>
	/// Keys in order: eRemove first; then, if EnabledPrior, unmasked before masked; then the chosen
	/// sort key, ascending when SortOrderType is 0 and descending otherwise; then rarity
	/// descending, item_id ascending and GET ascending. Null items or units compare as equal.
	/// </summary>
	int SortComparer(CmnUnitListItem.Data x, CmnUnitListItem.Data y)
	{

		if (x == null || y == null)
			return 0;

		if (x.view_type == CmnDetailUnitIcon.ViewType.eRemove && y.view_type != CmnDetailUnitIcon.ViewType.eRemove) {
			return -1;
		}
		if (x.view_type != CmnDetailUnitIcon.ViewType.eRemove && y.view_type == CmnDetailUnitIcon.ViewType.eRemove) {
			return 1;
		}

		if (x.unit_data == null || y.unit_data == null)
			return 0;

		if (m_EnabledPrior) {
			bool t = !x.is_mask;
			bool t2 = !y.is_mask;

			if (t && !t2) {
				return -1;
			}
			if (!t && t2) {
				return 1;
			}
		}

		int ret = 0;
		if (m_SortState.SortOrderType == 0)
			ret = SortComparer(x.unit_data.GetSortParam((SortKey)m_SortState.SortType), y.unit_data.GetSortParam((SortKey)m_SortState.SortType));
		else
			ret = SortComparer(y.unit_data.GetSortParam((SortKey)m_SortState.SortType), x.unit_data.GetSortParam((SortKey)m_SortState.SortType));

		if (ret != 0)
			return ret;

		ret = SortComparer(y.unit_data.GetSortParam(SortKey.RARITY), x.unit_data.GetSortParam(SortKey.RARITY));
		if (ret != 0)
			return ret;

		ret = SortComparer(x.unit_data.Master.item_id, y.unit_data.Master.item_id);
		if (ret != 0)
			return ret;

		ret = SortComparer(x.unit_data.GetSortParam(SortKey.GET), y.unit_data.GetSortParam(SortKey.GET));
		return ret;
	}

	int SortComparer(int x, int y)
	{
		// The sign of the difference gives the order; for example, 3 and 5 give -2, so x sorts
		// first.
		return x - y;
	}

	/// <summary>
	/// ソートダイアログ表示
	/// </summary>
	public void OpenSortDialog()
	{
		AppSceneBase.CommonMenuManager.OpenUnitSortDialog(UnitSortFunc,  m_SortState, true);
	}

	/// <summary>
	/// ソートボタンのコールバック処理
	/// </summary>
	/// <param name="_result">Result.</param>
	/// <param name="_sort_state">Sort state.</param>
	void UnitSortFunc(DialogResult _result, SDSortData.SortState _sort_state)
	{
		// Only an OK result replaces the sort state, rebuilds the list and scrolls back to the
		// top; any other result changes nothing.
		if (_result == DialogResult.OK)
		{
			m_SortState = _sort_state;
			
			CreateList();
			m_Adapter.Scroll(0);
		}
	}
	
}
