/*
 * A list row that binds one CmnUnitListItem.Data to a CmnDetailUnitIcon whenever the adapter shows
 * it. It copies the delegates, the view type and the select, party, mask and badge values onto the
 * icon. The nested Data class holds per-row state that CmnUnitListDisplay edits, and the adapter
 * passes it back in as the item.
 */
using UnityEngine;
using System;
using VelveRix;

public class CmnUnitListItem : DWBehaviour, IListItem{

	//***********************************************
	// Serializable
	//***********************************************

	//ユニットアイコン
	[SerializeField, DisplayName("ユニットアイコン")] private CmnDetailUnitIcon m_UnitIcon;

	//***********************************************
	// Field
	//***********************************************

	//データ
	private Data m_Data;

	// リストアイテムの表示イベント
	public void OnItemShow(int index, object item, ListItemAdapter adapter)
	{
		// The adapter's item is cast to Data. The flags are applied after SetData every time the
		// row is shown, so changes made to Data appear on the next refresh.
		m_Data = item as Data;

		if (m_UnitIcon != null)
		{
			m_UnitIcon.OnSelectFunc = m_Data.select_func;
			m_UnitIcon.OnLongPressFunc = m_Data.long_press_func;
			m_UnitIcon.SetData(m_Data.unit_data, m_Data.view_type);
			m_UnitIcon.IsSelect = m_Data.is_select;
			m_UnitIcon.IsParty = m_Data.is_party;
			m_UnitIcon.IsMask = m_Data.is_mask;
			m_UnitIcon.BadgeNum = m_Data.badge_num;
		}

	}

	// リストアイテムの非表示イベント
	public void OnItemHide(int index, object item, ListItemAdapter adapter)
	{
	}
	/// <summary>
	/// Hiding and releasing do nothing; the icon keeps its last binding until the next OnItemShow.
	/// </summary>
	public void OnItemRelease(int index, object item, ListItemAdapter adapter)
	{
	}

	//***********************************************
	// Callback
	//***********************************************

	public void OnCreateUnitIcon(LinkPrefab linkPrefab, GameObject create)
	{
		m_UnitIcon = create.GetComponent<CmnDetailUnitIcon>();
	}

	//***********************************************
	// Class
	//***********************************************

	//リストアイテムデータ
	public class Data
	{
		/// <summary>
		/// Only the unit, view type and delegates are set here. is_select, is_party and is_mask
		/// start false, badge_num starts at 0 and click_enabled starts true.
		/// </summary>
		public Data (UnitData _unit, CmnDetailUnitIcon.ViewType _type, Action<CmnDetailUnitIcon> _select_func, Action<UnitData> _long_press_func)
		{
			unit_data = _unit;
			view_type = _type;
			select_func = _select_func;
			long_press_func = _long_press_func;
		}

		//ユニットデータ
		public UnitData unit_data;
		//表示タイプ
		public CmnDetailUnitIcon.ViewType view_type;
		//選択したときのデリゲート
		public Action<CmnDetailUnitIcon> select_func;
		//長押し時のデリゲート
		public Action<UnitData> long_press_func;
		//選択中かどうか
		public bool is_select;
		//編成中かどうか
		public bool is_party;
		//マスク表示するかどうか
		public bool is_mask;
		//クリック可能かどうか
		public bool click_enabled = true;
		//表示バッジ番号
		public int badge_num;
	}
}
