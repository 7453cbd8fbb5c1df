/*
 * Builds a scrollable list of equipment or items and hands it to a list adapter. Each SetData
 * overload wraps its input in a ViewInfoGroup, turns the non-null entries into list-item Data,
 * stores them and calls CreateList. For the equipment view, CreateList filters by the attribute
 * filter in the sort state, sorts with SortComparer, optionally puts a remove entry first and
 * passes the result to the adapter. The item view is passed on unfiltered and unsorted. The sort
 * state comes from SetSortState or from the sort dialog callback, and the two priority flags add
 * tiers ahead of the sort key.
 */
using System.Collections.Generic;
using UnityEngine;
using VelveRix;

public class CmnItemListDisplay : DWBehaviour
{
	/// <summary>リストアダプター</summary>
	[SerializeField, DisplayName("アダプタ")]
	private ListItemAdapter m_Adapter = null;

	/// <summary>現在の表示タイプ</summary>
	private ViewType m_CurrentViewTeyp = ViewType.eEquip;
	/// <summary>アイテムグループ</summary>
	private ViewInfoGroup m_ViewInfoItem = null;
	/// <summary>武器防具グループ</summary>
	private ViewInfoGroup m_ViewInfoEquip = null;
	/// <summary>
	/// When true, entries whose low_priority is false sort ahead of those where it is true, before
	/// any other key.
	/// </summary>
	private bool m_EnabledPrior = false;
	/// <summary>
	/// When true, unmasked entries sort ahead of masked ones. This is checked after low priority
	/// and before the sort key.
	/// </summary>
	private bool m_NonMaskPrior = false;

	/// <summary>並び順情報が入っている</summary>
	private SDSortData.SortState m_SortState;

	/// <summary>低優先の装備を下に表示するか</summary>
	public bool EnabledPrior
	{
		set
		{
			this.m_EnabledPrior = value;
		}
	}

	/// <summary>マスクされていない装備を上に表示するか</summary>
	public bool NonMaskPrior
	{
		set
		{
			this.m_NonMaskPrior = value;
		}
	}

	/// <summary>並び替えの状態をセットする</summary>
	/// <param name="_sort_scene_name">セットしたいシーンの名前</param>
	public void SetSortState(string _sort_scene_name)
	{
		// The loaded state supplies both the attribute filter and the sort key and order used by
		// CreateList.
		this.m_SortState = CmnSortDialog.GetSortState(_sort_scene_name);
	}

	/// <summary>
	/// 装備品である事を前提とした設定
	/// </summary>
	public void SetData(CmnItemListDisplayListItem.ViewType _iconviewtype, EquipData[] _equip_data_list, System.Action<CmnItemListDisplayListItem> _select_func, System.Action<CmnItemListDisplayListItem> _long_press_func, bool _is_insert_remove = false)
	{
		m_CurrentViewTeyp = ViewType.eEquip;
		// The equipment array is stored as object[], and entries are cast back with "as" when the
		// Data is built.
		m_ViewInfoEquip = new ViewInfoGroup( ViewType.eEquip, _iconviewtype, _equip_data_list, _select_func , _long_press_func, null, null, _is_insert_remove);
		var all_disp_list = new List<CmnItemListDisplayListItem.Data>();

		foreach (var equip in m_ViewInfoEquip.dataList)
		{
			if (equip != null)
			{
				var d = new CmnItemListDisplayListItem.Data(equip as EquipData, m_ViewInfoEquip.iconViewType, m_ViewInfoEquip.OnSelectFunc, m_ViewInfoEquip.OnLongPressFunc);
				// Equipment entries are made clickable explicitly, while item entries keep the
				// default from Data.
				d.click_enabled = true;
				all_disp_list.Add(d);
			}
		}

		m_ViewInfoEquip.allDispList = all_disp_list.ToArray();

		CreateList();
	}

	/// <summary>
	/// アイテムである事を前提とした設定
	/// </summary>
	public void SetData(ItemData[] _item_data_list, System.Action<CmnItemListDisplayListItem> _press_func = null, System.Action<CmnItemListDisplayListItem> _release_func = null)
	{
		m_CurrentViewTeyp = ViewType.eItem;
		// The item group gets press and release callbacks but no select or long-press callbacks.
		m_ViewInfoItem = new ViewInfoGroup( ViewType.eItem, CmnItemListDisplayListItem.ViewType.eItem, _item_data_list, null, null, _press_func, _release_func);
		var all_disp_list = new List<CmnItemListDisplayListItem.Data>();

		foreach (var item in m_ViewInfoItem.dataList)
		{
			if (item != null)
			{
				all_disp_list.Add(new CmnItemListDisplayListItem.Data(item as ItemData, m_ViewInfoItem.iconViewType, m_ViewInfoItem.OnPressFunc, m_ViewInfoItem.OnReleaseFunc));
			}
		}
		m_ViewInfoItem.allDispList = all_disp_list.ToArray();

		CreateList();
	}

	/// <summary>
	/// 表示してるリストを返す
	/// </summary>
	public CmnItemListDisplayListItem.Data[] GetAllDispList()
	{
		if (m_CurrentViewTeyp == ViewType.eEquip)
		{
			// This returns the full stored list before filtering, sorting or the remove entry, so
			// it can differ from what the adapter shows.
			return m_ViewInfoEquip.allDispList;
		}
		else
		{
			return m_ViewInfoItem.allDispList;
		}
	}

	/// <summary>
	/// 表示タイプを変更する
	/// </summary>
	/// <param name="_viewType"></param>
	public void ChangeViewType(ViewType _viewType)
	{
		// The list is rebuilt from the stored group for the new type, so SetData for that type
		// must have run first.
		m_CurrentViewTeyp = _viewType;
		CreateList();
	}

	/// <summary>
	/// リストをリフレッシュする
	/// </summary>
	public void Refresh()
	{
		if (this.m_Adapter != null)
		{
			this.m_Adapter.Refresh();
		}
	}

	/// <summary>
	/// リストをクリアする
	/// </summary>
	public void Clear()
	{
		if (this.m_Adapter != null)
		{
			this.m_Adapter.Clear();
		}
	}

	/// <summary>
	/// 一覧生成
	/// </summary>
	public void CreateList()
	{
		CmnItemListDisplayListItem.Data[] all_disp_list = null;
		if (m_CurrentViewTeyp == ViewType.eEquip)
		{
			// FindAll returns a new array, so sorting it leaves the stored allDispList in its
			// original order.
			all_disp_list = System.Array.FindAll(m_ViewInfoEquip.allDispList, CheckEquipFilter);
			System.Array.Sort(all_disp_list, SortComparer);
			if (m_ViewInfoEquip.IsInsertRemove)
			{
				var insert_remove_item = new List<CmnItemListDisplayListItem.Data>();
				// The remove entry has null equipment and is added after filtering and sorting,
				// because the filter rejects entries without equipment.
				var data = new CmnItemListDisplayListItem.Data((EquipData)null, CmnItemListDisplayListItem.ViewType.eRemove, m_ViewInfoEquip.OnSelectFunc, m_ViewInfoEquip.OnLongPressFunc);
				data.click_enabled = true;

				insert_remove_item.Add(data);
				for (int i = 0; i < all_disp_list.Length; i++)
				{
					insert_remove_item.Add(all_disp_list[i]);
				}

				all_disp_list = insert_remove_item.ToArray();
			}
		}
		else if (m_CurrentViewTeyp == ViewType.eItem)
		{
			// The item list goes to the adapter unfiltered and unsorted.
			all_disp_list = m_ViewInfoItem.allDispList;
		}
		if(this.m_Adapter != null){
				this.m_Adapter.Create<CmnItemListDisplayListItem.Data>(all_disp_list);
		}
	}

	/// <summary>
	/// 装備品のフィルタチェック
	/// </summary>
	private bool CheckEquipFilter(CmnItemListDisplayListItem.Data _data)
	{
		// Null entries and entries without equipment are dropped.
		if (_data == null || _data.equip_data == null)
		{
			return false;
		}

		//属性フィルター
		if (!System.Array.Exists<int>(this.m_SortState.Filter1, (int x) =>
				{
					return x == 0 || x == _data.equip_data.Master.attribute;
				}))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// ソート比較関数
	/// </summary>
	private int SortComparer(CmnItemListDisplayListItem.Data x, CmnItemListDisplayListItem.Data y)
	{
		// Entries without equipment compare equal to anything.
		if (x == null || x.equip_data == null)
		{
			return 0;
		}

		if (y == null || y.equip_data == null)
		{
			return 0;
		}
		if (this.m_EnabledPrior)
		{
			if (x.low_priority == false && y.low_priority == true)
			{
				return -1;
			}
			else if (x.low_priority == true && y.low_priority == false)
			{
				return 1;
			}
		}
		if (this.m_NonMaskPrior)
		{
			if (x.mask == false && y.mask == true)
			{
				return -1;
			}
			else if (x.mask == true && y.mask == false)
			{
				return 1;
			}
		}

		int compare_value = 0;
		// SortOrderType 0 sorts the chosen key ascending, and any other value swaps the arguments
		// to sort it descending.
		if (this.m_SortState.SortOrderType == 0)
		{
			compare_value = SortComparer(x.equip_data.GetSortParam((SortKey)this.m_SortState.SortType), y.equip_data.GetSortParam((SortKey)this.m_SortState.SortType));
		}
		else
		{
			compare_value = SortComparer(y.equip_data.GetSortParam((SortKey)this.m_SortState.SortType), x.equip_data.GetSortParam((SortKey)this.m_SortState.SortType));
		}


		if (compare_value != 0)
		{
			return compare_value;
		}

		// レアリティの大小
		compare_value = SortComparer(y.equip_data.GetSortParam(SortKey.RARITY), x.equip_data.GetSortParam(SortKey.RARITY));
		if (compare_value != 0)
		{
			return compare_value;
		}

		// 装備品IDの大小
		compare_value = SortComparer(x.equip_data.Master.item_id, y.equip_data.Master.item_id);
		if (compare_value != 0)
		{
			return compare_value;
		}

		// 取得順
		compare_value = SortComparer(x.equip_data.GetSortParam(SortKey.GET), y.equip_data.GetSortParam(SortKey.GET));
		if (compare_value != 0)
		{
			return compare_value;
		}

		// スロット番号順
		compare_value = SortComparer(x.equip_data.InventoryData.slot_no, y.equip_data.InventoryData.slot_no);
		return compare_value;
	}

	/// <summary>
	/// ソート比較関数
	/// </summary>
	private int SortComparer(int x, int y)
	{
		int compare_value = 0;
		// The sign of the difference gives the order. For example, x = 3 and y = 7 gives -4, so x
		// sorts first.
		compare_value = x - y;

		return compare_value;
	}

	/// <summary>装備品並び替えダイアログを開く</summary>
	public void OpenEquipSortDialog()
	{
		AppSceneBase.CommonMenuManager.OpenEquipSortDialog(this.EquipSortFunc, this.m_SortState, true);
	}

	/// <summary>装備品並び順の設定が終わった後に呼ばれる</summary>
	/// <param name="_result">ボタンの結果</param>
	public void EquipSortFunc(DialogResult _result, SDSortData.SortState _sort_state)
	{
		// The new sort state is taken only on the OK result. The list is then rebuilt and
		// scrolled back to the top, because the old scroll position no longer matches the new
		// order.
		if (_result == DialogResult.OK)
		{
			this.m_SortState = _sort_state;
			this.CreateList();
			m_Adapter.Scroll(0);
		}
	}

	/// <summary>
	/// This selects which stored group CreateList and GetAllDispList read.
	/// </summary>
	public enum ViewType
	{
		eEquip,
		eItem,
	}

	private class ViewInfoGroup
	{
		//このビュー情報の種類
		public ViewType viewType;
		//一覧に表示するアイテムの対象種類(武器防具かアイテム)
		public CmnItemListDisplayListItem.ViewType iconViewType;
		//表示用object型情報
		public object[] dataList;
		//一覧に表示される全ての情報
		public CmnItemListDisplayListItem.Data[] allDispList;
		//装備ボタン押した時に呼ばれるコールバック
		public System.Action<CmnItemListDisplayListItem> OnSelectFunc = null;
		//ずっと押し続けた時に呼ばれるコールバック
		public System.Action<CmnItemListDisplayListItem> OnLongPressFunc = null;
		//リストアイテム押した時に呼ばれるコールバック
		public System.Action<CmnItemListDisplayListItem> OnPressFunc = null;
		//リストアイテム離した時に呼ばれるコールバック
		public System.Action<CmnItemListDisplayListItem> OnReleaseFunc = null;
		//外すアイコンを先頭に挿入するか
		public bool IsInsertRemove;

		/// <summary>
		/// Equipment groups take the select and long-press callbacks, and item groups take press
		/// and release; unused ones are passed as null.
		/// </summary>
		public ViewInfoGroup(ViewType _viewtype, CmnItemListDisplayListItem.ViewType _iconviewtype, object[] _data_list, System.Action<CmnItemListDisplayListItem> _select_func,  System.Action<CmnItemListDisplayListItem> _long_press_func, System.Action<CmnItemListDisplayListItem> _press_func, System.Action<CmnItemListDisplayListItem> _release_func, bool _is_insert_remove = false)
		{
			this.viewType = _viewtype;
			this.iconViewType = _iconviewtype;
			this.dataList = _data_list;
			this.OnSelectFunc = _select_func;
			this.OnLongPressFunc = _long_press_func;
			this.OnPressFunc = _press_func;
			this.OnReleaseFunc = _release_func;
			this.IsInsertRemove = _is_insert_remove;
		}
	}
}
