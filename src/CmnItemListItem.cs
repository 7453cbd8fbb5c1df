/*
 * Renders one row of an item or equipment list from a Data record. A record can be built from a
 * gacha prize, equipment, an item, or an item id or master entry with count and level. The Data
 * constructors choose the view by master category and install a default long-press action when
 * none is given. A list adapter calls OnItemShow, which passes the record to SetData. Once the
 * icon exists, it also adds drag scrolling and an event trigger to the icon, so clicks and long
 * presses reach OnClickIcon and OnLongPressIcon, which forward to the record's callbacks with this
 * row.
 */
using UnityEngine;
using VelveRix;

// 同種のアイテムを表示するリスト要素base(必要に応じて継承してtapイベント等を書いて下さい)
public class CmnItemListItem : DWBehaviour, IListItem
{
	/// <summary>
	/// Per-row record. Only one of equip_data or item_data drives the display, chosen by view_type.
	/// </summary>
	public class Data
	{
		public	GachaPrizeData gacha_prize_data = null;
		public  EquipData	equip_data = null;
		public	UnitData	unit_data = null;
		public  ItemData item_data = null;
		public	ViewType	view_type = ViewType.eItem;
		/// <summary>
		/// Shown as the count for equipment rows. It stays 1 unless the master-based path sets it
		/// from the given number.
		/// </summary>
		public	int		equip_num = 1; // 装備品は所持数を表示することはない(装備枠が限られるため)ので、所持数を仮扱いする

		public	System.Action<CmnItemListItem>	select_func;
		public	System.Action<CmnItemListItem>	long_press_func;

		public Data(GachaPrizeData _prize, System.Action<CmnItemListItem> _select_func = null, System.Action<CmnItemListItem> _long_press_func = null)
		{
			gacha_prize_data = _prize;
			// Prize rows display the prize's equipment, and the prize is stored alongside it.
			SetData( _prize.Equip, _select_func, _long_press_func);
		}

		public Data( EquipData _equip, System.Action<CmnItemListItem> _select_func = null, System.Action<CmnItemListItem> _long_press_func = null)
		{
			SetData( _equip, _select_func, _long_press_func);
		}
		public Data(ItemData _item)
		{
			SetData(_item);
		}

		public Data(int _item_id, int _num, int _level)
		{
			// If no master is found for the id, nothing is set: the record keeps view_type eItem
			// with null item_data, so SetData hides the row.
			ItemMaster master = MasterDataManager.GetItemMaster(_item_id);
			if(master != null)
			{
				SetDataWithAllocation(master, _num, _level);
			}
		}
		public Data(ItemMaster _master, int _num, int _level)
		{
			SetDataWithAllocation(_master, _num, _level);
		}
		/// <summary>
		/// The default long press reads the equipment from the row's current record at press time,
		/// not from the record that installed it.
		/// </summary>
		void SetData(EquipData _equip, System.Action<CmnItemListItem> _select_func = null, System.Action<CmnItemListItem> _long_press_func = null)
		{
			equip_data = _equip;
			view_type = ViewType.eEquip;
			select_func = _select_func;
			// 長押し処理が指定無ければ装備ステータス画面を開く処理を入れる
			if(_long_press_func != null)
			{
				long_press_func = _long_press_func;
			}
			else
			{
				long_press_func = (item) =>
				{
					AppSceneBase.CommonMenuManager.OpenEquipDetailDialog(item.GetData().equip_data);
				};
			}

		}
		/// <summary>
		/// Unit-category items are shown as items, but a UnitData built from the id and level is
		/// kept for the default long press. In the shown call no callbacks are passed, so
		/// select_func stays null and the default long press, which plays a sound and opens the
		/// character info dialog for this record's unit_data, is always installed.
		/// </summary>
		void SetUnitData(ItemData _unit, System.Action<CmnItemListItem> _select_func = null, System.Action<CmnItemListItem> _long_press_func = null)
		{
			item_data = _unit;
			unit_data = new UnitData(_unit.item_id, _unit.level);
			view_type = ViewType.eItem;
			select_func = _select_func;
			// 長押し処理が指定無ければユニットステータス画面を開く処理を入れる
			if(_long_press_func != null)
			{
				long_press_func = _long_press_func;
			}
			else
			{
				long_press_func = (item) =>
				{
					SEPlayer.Play("SE_SE_0001");
					AppSceneBase.CommonMenuManager.OpenCharaInfoDialog(TextData.GetText(50103)
						, unit_data, false);
				};
			}

		}
		void SetData(ItemData _item)
		{
			item_data = _item;
			view_type = ViewType.eItem;
		}
		void SetDataWithAllocation(ItemMaster _master, int _num, int _level)
		{
			// The category decides the record shape. 401 becomes a unit-backed item, 501 to 503
			// become equipment with the count kept in equip_num, and any other category becomes a
			// plain item copied field by field from the master. For example, a category-502 master
			// with _num 3 and _level 5 yields level-5 equipment shown with a count of 3.
			switch(_master.category)
			{
				// ペインティング用のユニットの場合
				case 401:
					ItemData unit = new ItemData();
					unit.item_id = _master.item_id;
					unit.name = _master.name;
					unit.category = _master.category;
					unit.rarity = _master.rarity;
					unit.description = _master.description;
					unit.resource = _master.resource;
					unit.num_max = _master.num_max;
					unit.level = _level;
					unit.num =  _num;
					SetUnitData(unit);
					break;
				// 装備アイテムの場合
				case 501:
				case 502:
				case 503:
					SetData(new EquipData(_master.item_id, _level, 0));
					equip_num = _num;
					break;
				// その他一般アイテム
				default:
					ItemData item = new ItemData();
					item.item_id = _master.item_id;
					item.name = _master.name;
					item.category = _master.category;
					item.rarity = _master.rarity;
					item.description = _master.description;
					item.resource = _master.resource;
					item.num_max = _master.num_max;
					item.level = _level;
					item.num =  _num;
					SetData(item);
					break;

			}

		}

	}

	public enum ViewType
	{
		eEquip,	// 装備
		eItem,	//アイテム
	}

	////////////////////////////////////////////////////
	[SerializeField, DisplayName("アイテム名ラベル")]	private	UILabel		m_LabelItemName;
	[SerializeField, DisplayName("アイテム数ラベル")]	private	UILabel		m_LabelItemNum;
	[SerializeField, DisplayName("Newアイコンスプライト")]	private	UISprite	m_NewIconSprite;	// 初回Newを表示するスプライト
	////////////////////////////////////////////////////
	private CmnItemIcon m_ItemIcon;
	private Data		m_Data;
	private UIDragScrollView	m_DragScrollView;
	private DWUIEventTrigger	m_EventTrigger;	//ドラッグアタッチできないので、動的生成


	/////////////////////////////////////////////////////////////
	public Data GetData()
	{
		return m_Data;
	}

	/////////////////////////////////////////////////////////////
	public void	SetData( Data _data )
	{
		m_Data = _data;

		// Without the linked icon nothing is drawn; the record is still stored for GetData and the
		// callbacks.
		if( m_ItemIcon == null )
		{
			return;
		}

		// 装備データのセット
		switch(m_Data.view_type)
		{

			case ViewType.eItem:
				if( m_Data.item_data != null )
				{
					this.gameObject.SafeActive(true);
					// アイテム名
					m_LabelItemName.SafeText(m_Data.item_data.name);
					// 所持数
					m_LabelItemNum.SafeText(TextData.GetText(50200, m_Data.item_data.num));
					// アイコンのセット
					m_ItemIcon.SetData( m_Data.item_data );
				}
				else
				{
					this.gameObject.SafeActive(false);
				}
				m_ItemIcon.gameObject.SafeActive(true);
				// Item rows never show the New marker.
				m_NewIconSprite.gameObject.SafeActive(false);
					break;

			case ViewType.eEquip:
				if(m_Data.equip_data != null)
				{
					this.gameObject.SafeActive(true);
					m_LabelItemName.SafeText(m_Data.equip_data.Master.name);
					m_LabelItemNum.SafeText(TextData.GetText(50200, m_Data.equip_num));
					m_ItemIcon.SetData(m_Data.equip_data);
					// The New marker follows the equipment's first-get flag.
					m_NewIconSprite.gameObject.SafeActive(m_Data.equip_data.InventoryData.is_firstget);
				}
				else
				{
					this.gameObject.SafeActive(false);
				}
				m_ItemIcon.gameObject.SafeActive(true);
				break;
		}

	}

	/////////////////////////////////////////////////////////////

	//-----------------------
	// アダプター
	//-----------------------

	public void OnItemShow( int index, object item, ListItemAdapter adapter )
	{
		SetData( item as Data );

		// Both components go on the icon's own object and only once the icon exists. If OnItemShow
		// runs before OnCreateLinkItemIcon, they are added on a later show.
		if (m_DragScrollView == null && m_ItemIcon != null)
		{
			m_DragScrollView = m_ItemIcon.gameObject.AddComponent<UIDragScrollView>();
		}

		// ドラッグとクリックイベント判定を出来るようにする
		if (m_EventTrigger == null && m_ItemIcon != null)
		{
			// Created once and cached, so a reused row does not register its click and long-press
			// delegates twice.
			m_EventTrigger = m_ItemIcon.gameObject.AddComponent<DWUIEventTrigger>();

			// ドラッグアタッチ出来ないので、アイテム選択する場合の処理など後でビュー側で追加する
			m_EventTrigger.onButtonClick.Add( new EventDelegate(OnClickIcon) );
			m_EventTrigger.onLongPress.Add( new EventDelegate(OnLongPressIcon) );
		}
	}

	public void OnItemHide( int index, object item, ListItemAdapter adapter )
	{
	}

	public void OnItemRelease( int index, object item, ListItemAdapter adapter )
	{}

	//---------------------------------
	// 自身のイベント
	//---------------------------------

	public void	OnClickIcon()
	{
		// Unlike the display-list cell, clicks here are not gated by any flag; a set select_func
		// always fires.
		if( m_Data != null && m_Data.select_func != null )
		{
			m_Data.select_func( this );
		}
	}

	public void OnLongPressIcon()
	{
		if( m_Data != null && m_Data.long_press_func != null )
		{
			m_Data.long_press_func( this );
		}
	}
	//--------------------------------
	//  LinkPrefabのコールバック
	//--------------------------------
	protected void OnCreateLinkItemIcon(LinkPrefab linkPrefab,GameObject create){
		// Called by the link prefab when the icon is instantiated; SetData and OnItemShow do
		// nothing with the icon until this has run.
		m_ItemIcon = create.GetComponent<CmnItemIcon>();
	}
}
