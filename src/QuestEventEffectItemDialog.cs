/*
 * Fills a dialog listing event effect items. SetData sorts the masters, reduces them to one text
 * row per item and hands the rows to the list adapter; Close rewinds the list before closing.
 */
using UnityEngine;

using System.Collections.Generic;

public class QuestEventEffectItemDialog :
		AppDialogBase {
	
	[DisplayName("タイトルラベル")]
	[SerializeField] private UILabel m_TitleLabel;

	[DisplayName("説明ラベル")]
	[SerializeField] private UILabel m_TextLabel;
	
	[DisplayName("アダプタ")]
	[SerializeField] private VelveRix.ListItemAdapter m_Adapter;
	
	
	private EffectItemMaster[] m_EffectItemMasterList;

	
	public void SetData(EffectItemMaster[] _list) {
		
		m_EffectItemMasterList = _list;
		
		// Null or empty input leaves the labels and the list untouched.
		if (m_EffectItemMasterList == null ||
				m_EffectItemMasterList.Length == 0) {
			return;
		}

		if (m_TitleLabel != null) {
			
			m_TitleLabel.SafeText (40800.ToText ());
		}

		if (m_TextLabel != null) {
			
			m_TextLabel.SafeText (40801.ToText ());
		}
		
		// Sorts the caller's array in place, by item_id and then effect_type, so each item's
		// lowest effect_type comes first.
		System.Array.Sort (
				m_EffectItemMasterList,
				(x, y) => x.item_id != y.item_id ? x.item_id - y.item_id :
						x.effect_type - y.effect_type);
		
		List<QuestEventEffectItemListItem.Data>
				_list_item_data = new List<QuestEventEffectItemListItem.Data> ();
		
		foreach (EffectItemMaster _temp in m_EffectItemMasterList) {

			// Only rows already added count here, so if an item's first entry has empty text, its
			// next entry that has text is used instead.
			if (_list_item_data.Exists (x=>x.item_id == _temp.item_id) == true) {
				continue;
			}
			
			if (string.IsNullOrEmpty (_temp.text) == true) {
				continue;
			}
			
			QuestEventEffectItemListItem.Data _data =
					new QuestEventEffectItemListItem.Data ();
			
			_data.item_id = _temp.item_id;
			
			_data.text = _temp.text;
			
			
			_list_item_data.Add (_data);
		}

		if (m_Adapter != null) {

			m_Adapter.Create (_list_item_data.ToArray ());
		}
	}

	public override void Close () {

		if (m_Adapter != null) {

			// Rewinds the list so a reopened dialog starts at the top.
			m_Adapter.Scroll (0);
		}

		base.Close ();
	}
}
