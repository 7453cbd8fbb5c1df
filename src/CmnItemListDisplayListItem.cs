/*
 * Renders one cell of a scrolling list from a Data record that describes an item, a piece of
 * equipment, a unit or a remove slot. A list adapter calls OnItemShow, which hands the record to
 * SetData. SetData picks what to show by view_type, then applies the selection, mask and
 * click-sound flags. The record also carries the callbacks that the public OnClickIcon,
 * OnLongPressIcon, OnPressIcon and OnReleaseIcon handlers forward to, each passing this cell.
 * Drawing needs m_ItemIcon, which is serialized or filled by the LinkPrefab callback, so SetData
 * only stores the record until that icon exists.
 */
using UnityEngine;
using VelveRix;

// DisplayListの中のアイテム
public class CmnItemListDisplayListItem	: DWBehaviour, IListItem
{
	/// <summary>
	/// Per-cell record the list hands to the cell. Each data constructor fills the data field for
	/// one kind of display and leaves the other data fields null, and the flags keep their defaults
	/// unless set afterwards.
	/// </summary>
	public class Data
	{
		public	EquipData	equip_data = null;
		public	ItemData	item_data = null;
		public  UnitData    unit_data = null;
		public	ViewType	view_type;
		public	System.Action<CmnItemListDisplayListItem>	select_func;
		public	System.Action<CmnItemListDisplayListItem>	long_press_func;
		public	System.Action<CmnItemListDisplayListItem>	press_func;
		public	System.Action<CmnItemListDisplayListItem>	release_func;
		public	int	badge_num;
		public	bool	inactive_equip_state;
		public	bool	selected;
		public	bool	low_priority;
		public	bool	mask;
		public	string	mask_message = string.Empty;
		public	bool	click_enabled;

		/// <summary>
		/// Used by Clone and the simple SetData overload. view_type stays at its enum default,
		/// eEquip, until it is assigned.
		/// </summary>
		public Data(){}

		// 装備ステータスでのアイテム表示用
		public Data( EquipData _equip, ViewType _type, System.Action<CmnItemListDisplayListItem> _select_func, System.Action<CmnItemListDisplayListItem> _long_press_func, int _badge_num = 0, bool _inactive_equip_state = false )
		{
			equip_data	= _equip;
			view_type	= _type;
			select_func	= _select_func;
			long_press_func	= _long_press_func;

			press_func		= null;
			release_func	= null;

			badge_num		= _badge_num;
			inactive_equip_state = _inactive_equip_state;
		}
		// アイテムのアイコン、概要リスト表示
		public Data( ItemData _item, ViewType _type, System.Action<CmnItemListDisplayListItem> _press_func = null, System.Action<CmnItemListDisplayListItem> _release_func = null )
		{
			item_data	= _item;
			view_type	= _type;

			select_func		= null;
			long_press_func	= null;

			press_func	= _press_func;
			release_func= _release_func;

			badge_num	= 0;
		}

		// パーティー編成のキャラ画面のキャラリスト表示
		public Data( UnitData _unit, System.Action<CmnItemListDisplayListItem> _long_press_func = null )
		{
			unit_data   = _unit;
			// The unit constructor takes no view type and always fixes it to eUnit.
			view_type   = ViewType.eUnit;
			select_func = null;
			long_press_func = _long_press_func;

			press_func	= null;
			release_func= null;

			badge_num	= 0;
		}

		/// <summary>
		/// Builds a new record that shares the same data objects rather than copying them.
		/// Callbacks are carried over only when is_func_clone is true, and the display flags only
		/// when is_flag_clone is true; otherwise they stay null, zero, false or empty.
		/// </summary>
		public Data	Clone( bool is_func_clone = false, bool is_flag_clone = false )
		{
			var data = new Data();

			data.equip_data	= equip_data;
			data.unit_data  = unit_data;
			data.item_data	= item_data;
			data.view_type	= view_type;

			if( is_func_clone == true )
			{
				data.select_func	= select_func;
				data.long_press_func= long_press_func;
				data.press_func		= press_func;
				data.release_func	= release_func;
			}

			if( is_flag_clone == true )
			{
				data.badge_num	= badge_num;
				data.selected	= selected;
				data.low_priority=low_priority;
				data.mask		= mask;
				data.mask_message=mask_message;
				data.click_enabled=click_enabled;
			}

			return	data;
		}
	}

	/////////////////////////////////////////////////////////////
	public enum ViewType
	{
		eEquip,
		eItem,
		eUnit,
		eRemove,
	}

	////////////////////////////////////////////////////
	[SerializeField, DisplayName("アイテムアイコン(Link)")]	private	CmnItemIcon		m_ItemIcon;
	[SerializeField, DisplayName("テキストTOPオブジェクト")]	private	GameObject		m_TextTopObject;
	[SerializeField, DisplayName("テキストラベル")]		private	UILabel			m_TextLabel;
	[SerializeField, DisplayName("センターテキストラベル")]  private UILabel			m_CenterLabel;
	[SerializeField, DisplayName("外す表示の背景スプライト")]private	UISprite		m_RemoveBackSprite;
	[SerializeField, DisplayName("選択中スプライト")] private UISprite		m_SelectedSprite;
	[SerializeField, DisplayName("マスク表示base"), BeginGroup("マスク表示")]private	GameObject		m_MaskBase;
	[SerializeField, DisplayName("マスクのラベル"), EndGroup]private	UILabel			m_MaskLabel;
	[SerializeField, DisplayName("コライダ")]				private	BoxCollider		m_IconCollider;
	[SerializeField, DisplayName("アイテム名ポップアップTopObj")]	private	GameObject	m_ItemNamePopupTopObj;
	[SerializeField, DisplayName("アイテム名ポップアップLabel")]	private	UILabel		m_ItemNamePopupLabel;
	[SerializeField, DisplayName("サウンドトリガー")]		private	PlaySoundTrigger	m_PlaySoundTrigger;
	/////////////////////////////////////////////////////////////
	private UIDragScrollView	m_DragScrollView;
	private Data	m_Data;

	///////////////////////////////////////////////////
	public GameObject  MaskBase{ get{ return m_MaskBase; } }
	public UILabel     MaskLabel{ get { return m_MaskLabel; } }
	public BoxCollider IconCollider { get { return m_IconCollider; } }

	/////////////////////////////////////////////////////////////
	public Data GetData()
	{
		return m_Data;
	}

	/////////////////////////////////////////////////////////////
	public void	SetData( Data _data )
	{
		// The record is stored before the icon check, so GetData and the event handlers work even
		// when nothing has been drawn yet.
		m_Data = _data;

		// Without the linked icon nothing below can be drawn, so the cell keeps the record and
		// returns.
		if( m_ItemIcon == null )
		{
			return;
		}

		switch( m_Data.view_type )
		{
		// アイテム表示
		case ViewType.eItem:
			if( m_Data.item_data != null )
			{
				this.gameObject.SafeActive(true);

				m_ItemIcon.SetData( m_Data.item_data );
				m_ItemNamePopupLabel.SafeText(m_Data.item_data.name);
				// The count is capped for display: a count of 12345 is shown as 9999, while 42 is
				// shown as 42.
				m_TextLabel.SafeText(TextData.GetText(50200, Mathf.Min(9999, m_Data.item_data.num)));
			}
			else
			{
				// A missing item hides the whole cell, but the panel toggles below still run.
				this.gameObject.SafeActive(false);
			}
			// Only when neither press nor release was supplied does a default pair show the name
			// popup on press and hide it on release. They are written into the caller's record, so
			// later SetData calls with the same record find them already set. The lambdas act on
			// the cell passed to them, not on the cell that created them.
			if (m_Data.press_func == null && m_Data.release_func == null)
			{
				m_Data.press_func = (display_list_item) =>
				{
					display_list_item.m_ItemNamePopupTopObj.SafeActive(true);
				};
				m_Data.release_func = (display_list_item) =>
				{
					display_list_item.m_ItemNamePopupTopObj.SafeActive(false);
				};
			}
			m_ItemIcon.gameObject.SafeActive(true);
			m_TextTopObject.SafeActive(true);
			m_CenterLabel.gameObject.SafeActive(false);
			m_RemoveBackSprite.gameObject.SafeActive(false);
			break;

		// 装備表示
		case ViewType.eEquip:
			if( m_Data.equip_data != null )
			{
				this.gameObject.SafeActive(true);

				// The badge number and inactive flag from the record reach the icon only in this
				// view.
				m_ItemIcon.SetData( m_Data.equip_data, m_Data.badge_num, m_Data.inactive_equip_state );
				m_TextLabel.SafeText(TextData.GetText(50300, m_Data.equip_data.InventoryData.level));
			}
			else
			{
				this.gameObject.SafeActive(false);
			}
			m_ItemIcon.gameObject.SafeActive(true);
			m_TextTopObject.SafeActive(true);
			m_CenterLabel.gameObject.SafeActive(false);
			m_RemoveBackSprite.gameObject.SafeActive(false);
			break;

		// ユニット表示
		case ViewType.eUnit:
			if( m_Data.unit_data != null )
			{
				this.gameObject.SafeActive(true);

                m_ItemIcon.SetData(m_Data.unit_data.Master);
				m_TextLabel.SafeText(TextData.GetText(50300, m_Data.unit_data.InventoryData.level));
			}
			else
			{
				this.gameObject.SafeActive(false);
			}
			m_ItemIcon.gameObject.SafeActive(true);
			m_TextTopObject.SafeActive(true);
			m_CenterLabel.gameObject.SafeActive(false);
			m_RemoveBackSprite.gameObject.SafeActive(false);
			break;

		//外す表示
		case ViewType.eRemove:
			// The remove slot has no data, so it is always shown. The icon and text area are
			// hidden, and the centered label with its background takes their place.
			this.gameObject.SafeActive(true);
			m_ItemIcon.gameObject.SafeActive(false);
			m_TextTopObject.SafeActive(false);
			m_CenterLabel.SafeText(TextData.GetText(80050));
			m_CenterLabel.gameObject.SafeActive(true);
			m_RemoveBackSprite.gameObject.SafeActive(true);
			break;
		}

		// These flags apply to every view type, so a cell reused for another record has its
		// selection, mask and sound state set again from the new record.
		m_SelectedSprite.gameObject.SafeActive(m_Data.selected);
		m_MaskBase.SafeActive(m_Data.mask);
		m_MaskLabel.SafeText(m_Data.mask_message);
		// The same click_enabled flag also gates OnClickIcon before it calls select_func.
		m_PlaySoundTrigger.enabled = m_Data.click_enabled;
	}

	// アイテム単純表示のセッター
	public void SetData(ItemMaster _item_master, string _text, System.Action<CmnItemListDisplayListItem> _press_func = null, System.Action<CmnItemListDisplayListItem> _release_func = null)
	{
		// Builds a minimal item record from a master entry and shows caller text instead of a
		// count, without going through the view_type switch. The mask, the text area and the
		// icon's visibility are left as they were.
		ItemData item_data = new ItemData();
		item_data.SetData(_item_master, 0, 1);

		m_Data = new Data() ;
		m_Data.item_data	= item_data;
		m_Data.press_func	= _press_func;
		m_Data.release_func	= _release_func;

		m_ItemIcon.SetData(_item_master);

		m_TextLabel.SafeText(_text);
		m_CenterLabel.gameObject.SafeActive(false);
		m_RemoveBackSprite.gameObject.SafeActive(false);
		m_SelectedSprite.gameObject.SafeActive(false);
		// The new record keeps click_enabled false and select_func null, so OnClickIcon calls
		// nothing for this cell.
		m_PlaySoundTrigger.enabled = false;
	}

	/////////////////////////////////////////////////////////////

	//-----------------------
	// アダプター
	//-----------------------

	public void OnItemShow( int index, object item, ListItemAdapter adapter )
	{
		SetData( item as Data );

		// The drag-scroll component is added once and cached, so reusing the cell for other rows
		// does not stack components.
		if( m_DragScrollView == null )
		{
			m_DragScrollView = this.gameObject.AddComponent<UIDragScrollView>();
		}
	}

	/// <summary>
	/// Nothing is undone on hide or release; the record stays referenced until the next show.
	/// </summary>
	public void OnItemHide( int index, object item, ListItemAdapter adapter )
	{
	}

	public void OnItemRelease( int index, object item, ListItemAdapter adapter )
	{}

	//--------------------------------
	//  LinkPrefabのコールバック
	//--------------------------------
	public void OnCreateEIcon(VelveRix.LinkPrefab linkPrefab,GameObject create){
		// Called when the linked icon prefab is instantiated; until this runs, SetData cannot
		// draw.
		m_ItemIcon = create.GetComponent<CmnItemIcon>();
		// If the created object has no CmnItemIcon, m_ItemIcon stays null and SetData only stores
		// records.
		if(m_ItemIcon != null){
			// タップを無効化
			m_ItemIcon.IconCollider.enabled = false;
		}
	}
	//---------------------------------
	// 自身のイベント
	//---------------------------------

	public void	OnClickIcon()
	{
		// Selection is the only callback gated by click_enabled; long press, press and release
		// fire whenever a callback is set.
		if( m_Data != null && m_Data.select_func != null && m_Data.click_enabled)
		{
			m_Data.select_func( this );
		}
	}

	public void OnLongPressIcon()
	{
		if (m_Data != null && m_Data.long_press_func != null)
		{
			m_Data.long_press_func(this);
		}
	}

	/// <summary>
	/// For eItem records given no caller callbacks, press and release reach the default popup
	/// toggles installed in SetData.
	/// </summary>
	public void OnPressIcon()
	{
		if( m_Data != null && m_Data.press_func != null )
		{
			m_Data.press_func( this );
		}
	}

	public void OnReleaseIcon()
	{
		if( m_Data != null && m_Data.release_func != null )
		{
			m_Data.release_func( this );
		}
	}
}
