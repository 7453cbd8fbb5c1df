/*
 * Shows a rarity number, or hides the icon when the rarity is zero or less.
 */
using UnityEngine;
using VelveRix;

public class CmnRarityIcon : DWBehaviour {
	[DisplayName("ラベル")]
	[SerializeField]
	UILabel m_NumLabel;

	public void SetData( int _rarity ) {
		if( _rarity <= 0 ) {
			gameObject.SafeActive(false);
			return;
		}
		if( m_NumLabel != null ) {
			// For example, a rarity of 3 shows "3"; the label is written before the icon is
			// activated.
			m_NumLabel.text = _rarity.ToString();
		}
		gameObject.SafeActive(true);
	}
}
