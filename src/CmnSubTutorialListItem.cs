/*
 * Recycled list row that shows a tutorial texture by resource name and runs the item's click
 * action when tapped.
 */
using UnityEngine;
using VelveRix;

public class CmnSubTutorialListItem : VelveRix.ListItemGeneric<CmnSubTutorialListItem.Data> {
	public class Data {
		public string	resource_name;
		public System.Action	click_func;
	}

	[SerializeField]
	[DisplayName("テクスチャ")]
	UITexture	m_Texture;

	/// <summary>
	/// Item last shown; kept after hide and release, so a click uses the most recent item.
	/// </summary>
	Data		m_Data;

	protected override void OnItemShow( int index, Data item ) {
		m_Data	= item;

		if( m_Texture != null && m_Data != null ) {
			// The texture is changed only when both the texture and the item exist; a null item
			// leaves the previous picture in place.
			AppUtil.ChangeSubTutorialTexture( m_Texture, m_Data.resource_name );
		}
	}

	protected override void OnItemHide( int index, Data item ) { }

	protected override void OnItemRelease( int index, Data item ) { }

	//--------------------------------------------------------
	// リスナー
	//--------------------------------------------------------

	public void OnClickFunc() {
		// Does nothing until an item with a click_func has been shown.
		if( m_Data != null && m_Data.click_func != null ) {
			m_Data.click_func();
		}
	}
}
