/*
 * Draws one party as a row of unit icons inside a VelveRix list. The list calls OnItemShow with a
 * Data object, and its fields are pushed into every icon: the unit in that slot, the view type and
 * three callbacks. The icon array comes from the inspector or is filled by OnCreateUnitIcon as
 * linked prefabs are created.
 */
#pragma warning( disable : 108, 114, 219 )
using System;
using UnityEngine;
using VelveRix;


/// <summary>
/// パーティ情報一覧アイテム
/// </summary>
public class CmnPartyListItem : DWBehaviour, VelveRix.IListItem
{
	#region CONST, READONLY, STATIC

	public class Data
	{
		public PartyData	party_data;
		public Action<UnitData> unit_long_press_func;
        public Action<UnitData> unit_drag_start_func;
        public Action<CmnDetailUnitIcon> unit_select_func;
        public CmnDetailUnitIcon.ViewType view_type;
	}
	#endregion

	#region SerializeField
	/// <summary>
	/// ユニット詳細アイコンリスト
	/// </summary>
	[SerializeField, DisplayName("ユニット詳細アイコンリスト")]
	private CmnDetailUnitIcon[] m_IconList;
	#endregion

	#region PUBLIC

	public CmnDetailUnitIcon[] IconList { get { return m_IconList; } }
	
	#endregion

	#region PRIVATE

	/// <summary>
	/// アイテムデータ情報
	/// </summary>
	private Data m_Data = null;

	#endregion

	#region PUBLIC

	/// <summary>
	/// アイテム表示
	/// </summary>
	public void OnItemShow(int index, object item, VelveRix.ListItemAdapter adapter)
	{
		// Any item that is not a Data leaves the icons as they were.
		this.m_Data = item as Data;
		if (this.m_Data == null)
		{
			return;
		}

		// The loop runs over the icon slots, not the party's units. Slots past the end of
		// UnitList, or all slots when there is no party or list, get a null unit.
		for (int create_icon_cnt = 0; create_icon_cnt < m_IconList.Length; create_icon_cnt++)
		{
			UnitData _icon_unit_data = null;

            if (m_Data.party_data != null
                && m_Data.party_data.UnitList != null
                && m_Data.party_data.UnitList.Length > create_icon_cnt
			    )
			{
                _icon_unit_data = m_Data.party_data.UnitList[create_icon_cnt];
			}
			
            bool _is_leader_hexagon = false;
            // Only slot 0 is drawn as the leader.
            if (create_icon_cnt == 0)
            {
                _is_leader_hexagon = true;
            }

            // Callbacks are reassigned on every show because the list reuses this item for
            // different Data objects.
            m_IconList[create_icon_cnt].OnLongPressFunc = m_Data.unit_long_press_func;
            m_IconList[create_icon_cnt].OnDragStartFunc = m_Data.unit_drag_start_func;
            m_IconList[create_icon_cnt].OnSelectFunc = m_Data.unit_select_func;
            m_IconList[create_icon_cnt].SetData(_icon_unit_data, m_Data.view_type, create_icon_cnt, _is_leader_hexagon);
        }
    }

	/// <summary>
	/// アイテム非表示
	/// </summary>
	public void OnItemHide(int index, object item, VelveRix.ListItemAdapter adapter)
	{
	}

	/// <summary>
	/// アイテム破棄
	/// </summary>
	public void OnItemRelease(int index, object item, VelveRix.ListItemAdapter adapter)
	{
	}

	#endregion

	#region PUBLIC
	/// <summary>
	/// プレハブクリエイト
	/// </summary>
	public void OnCreateUnitIcon(VelveRix.LinkPrefab linkPrefab, GameObject create)
	{
		// An array that is null or shorter than five is replaced, not extended, so anything it
		// held is dropped. linkPrefab.Number must fall inside the array's bounds.
		if (m_IconList == null
		    || m_IconList.Length < 5
		    )
		{
			m_IconList = new CmnDetailUnitIcon[5];
		}
		CmnDetailUnitIcon _icon = create.GetComponent<CmnDetailUnitIcon>();
		m_IconList[linkPrefab.Number] = _icon;
	}

	#endregion
}
