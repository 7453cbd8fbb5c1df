/*
 * Wraps the common dialog with a scrolling item list. Each public overload first sets the text,
 * buttons and callback through the base SetData, then fills the ListItemAdapter from items,
 * equipment or ready-made list entries. Item and equipment arrays are converted to
 * CmnItemListItem.Data one element at a time. A null array clears the list, and without an adapter
 * the list step is skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

//! アイテム用汎用ダイアログ
public class CommonItemListDialog : CommonDialog {	
	[DisplayName("ListItemAdapter")][SerializeField] private ListItemAdapter m_Adapter;

	//! データをセットする
	public void SetData(ItemData[] items,
						string message, string title, string notice,
						DialogButtonStyle style, OnButtonClickDelegate callback) {
		this.SetData(message, title, notice, style, callback);

		this.SetData(items);
	}
	
	//! データをセットする
	public void SetData(List<ItemData> items,
						string message, string title, string notice,
						DialogButtonStyle style, OnButtonClickDelegate callback) {
		// A null list stays null and therefore clears the list.
		this.SetData(items == null ? null : items.ToArray(), message, title, notice, style, callback);
	}

	public void SetData(CmnItemListItem.Data[] data,
						string message, string title, string notice,
						DialogButtonStyle style, OnButtonClickDelegate callback) {
		this.SetData(message, title, notice, style, callback);

		this.SetData(data);
	}

	//! データをセットする
	public void SetData(ItemData[] items, 
						string message, string title, string notice, 
						string okButtonLabel, string cancelButtonLabel, OnButtonClickDelegate callback) {
		this.SetData(message, title, notice, okButtonLabel, cancelButtonLabel, callback);
		
		this.SetData(items);
	}

	//! データをセットする
	public void SetData(EquipData[] equips,
										string message, string title, string notice,
										string okButtonLabel, string cancelButtonLabel, OnButtonClickDelegate callback) {
		this.SetData(message, title, notice, okButtonLabel, cancelButtonLabel, callback);
		
		this.SetData(equips);
	}

	public void SetData(CmnItemListItem.Data[] data, 
						string message, string title, string notice, 
						string okButtonLabel, string cancelButtonLabel, OnButtonClickDelegate callback) {
		this.SetData(message, title, notice, okButtonLabel, cancelButtonLabel, callback);

		this.SetData(data);
	}

	private void SetData(ItemData[] items) {
		if(null != m_Adapter) {
			if(items != null) {
				// Each item becomes one entry in the same order; an empty array gives an empty
				// list rather than a cleared one.
				List<CmnItemListItem.Data> data = new List<CmnItemListItem.Data>();
				foreach (ItemData item in items) {
					CmnItemListItem.Data listItem = new CmnItemListItem.Data(item);
					data.Add(listItem);
				}
				
				//スクロールを最初に戻す
				m_Adapter.Scroll(0);
				
				// リストを更新する
				m_Adapter.Create<CmnItemListItem.Data>(data.ToArray());
			} else {
				m_Adapter.Clear();
			}
		}
	}

	private void SetData(EquipData[] equips) {
		if(null != m_Adapter) {
			if(equips != null) {
				List<CmnItemListItem.Data> data = new List<CmnItemListItem.Data>();
				foreach (EquipData equip in equips) {
					// Equipment entries are built with the two extra constructor arguments left
					// null.
					CmnItemListItem.Data listItem = new CmnItemListItem.Data(equip, null, null);
					data.Add(listItem);
				}
				
				//スクロールを最初に戻す
				m_Adapter.Scroll(0);
				
				// リストを更新する
				m_Adapter.Create<CmnItemListItem.Data>(data.ToArray());
			} else {
				m_Adapter.Clear();
			}
		}
	}

	/// <summary>
	/// Public so a prepared array can replace the list without touching texts, buttons or callback.
	/// </summary>
	public void SetData(CmnItemListItem.Data[] _data) {
		if(null != m_Adapter) {
			// The scroll is reset before the new entries are created.
			if(_data != null) {
				//スクロールを最初に戻す
				m_Adapter.Scroll(0);
				
				// リストを更新する
				m_Adapter.Create<CmnItemListItem.Data>(_data);
			} else {
				m_Adapter.Clear();
			}
		}
	}
}
