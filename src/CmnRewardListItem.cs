/*
 * List row that shows either a reward item (icon, name, "×count", achieved stamp and an optional
 * detail button) or a plain text line, chosen by Data.view_type. SetData hides both roots first
 * and then shows only the matching one, so null or unknown data leaves the row empty. The item
 * icon and detail button are not serialized; the link-prefab listeners fill them. The detail click
 * relies on m_ItemMaster and m_Data left by the last reward view.
 */
using UnityEngine;
using VelveRix;

public class CmnRewardListItem : DWBehaviour, VelveRix.IListItem {
	public enum ViewType {
		REWARD,
		TEXT,
	}

	/// <summary>
	/// Row payload; view_type defaults to REWARD, so a text row must set it explicitly.
	/// </summary>
	public class Data {
		public ViewType		view_type = ViewType.REWARD;

		public RewardData	reward_data	= null;
		public string		text		= string.Empty;
		public bool			achieved	= false;
	}

	[BeginGroup("報酬アイテム")]
	[SerializeField]
	[DisplayName("報酬アイテムTOP")]
	GameObject m_RewardTopObj;

	[SerializeField]
	[DisplayName("アイテム名ラベル")]
	UILabel m_ItemNameLabel;

	[SerializeField]
	[DisplayName("アイテム個数ラベル")]
	UILabel m_ItemNumLabel;

	[SerializeField]
	[DisplayName("取得済みスタンプTOP")]
	[EndGroup]
	GameObject m_StampTopObj;

	/// <summary>
	/// Filled by OnCreateItemIcon, not by the inspector.
	/// </summary>
	CmnItemIcon	m_ItemIcon;
	CmnDialogButton m_DetailButton;

	[BeginGroup("テキスト表示")]
	[SerializeField]
	[DisplayName("テキスト表示TOP")]
	GameObject m_TextDispTopObj;

	[SerializeField]
	[DisplayName("ラベル")]
	[EndGroup]
	UILabel m_TextLabel;

	Data			m_Data;
	/// <summary>
	/// Master entry looked up by the last reward view; OnClickDetailButton reads its category.
	/// </summary>
	ItemMaster		m_ItemMaster;

	public void SetData( Data _data ) {
		m_RewardTopObj.SafeActive(false);
		m_TextDispTopObj.SafeActive(false);

		m_Data = _data;

		if( m_Data == null ) {
			// Both roots are already hidden, so a null item shows nothing.
			return;
		}

		switch( m_Data.view_type ) {
			case ViewType.REWARD: SetView_Reward( m_Data.reward_data, m_Data.achieved ); break;
			case ViewType.TEXT: SetView_Text( m_Data.text ); break;
		}
	}

	private void SetView_Reward( RewardData _reward, bool _achieved = false ) {
		m_ItemMaster = MasterDataManager.GetItemMaster( _reward.item_id );

		if( m_ItemMaster == null ) {
			// If item_id has no master entry, the reward root stays hidden.
			return;
		}

		m_RewardTopObj.SafeActive(true);

		if( m_ItemIcon != null ) {
			m_ItemIcon.SetData( m_ItemMaster );
		}

		if( m_ItemNameLabel != null ) {
			m_ItemNameLabel.SafeText( m_ItemMaster.name );
		}

		if( m_ItemNumLabel != null ) {
			m_ItemNumLabel.SafeText( "×" + _reward.num );
		}

		// Only categories 501, 502, 503 and 401 show the detail button; any other category hides
		// it.
		switch( m_ItemMaster.category ) {
			case 501:
			case 502:
			case 503:
			case 401:
				m_DetailButton.gameObject.SafeActive(true);
				break;
			default:
				m_DetailButton.gameObject.SafeActive(false);
				break;
		}

		m_StampTopObj.SafeActive( _achieved );
	}

	private void SetView_Text( string _text ) {
		m_TextDispTopObj.SafeActive(true);

		if( m_TextLabel != null ) {
			m_TextLabel.SafeText( _text );
		}
	}

	//--------------------------------------------------------
	// VelveRix.IListItem
	//--------------------------------------------------------

	public void OnItemShow( int index, object item, VelveRix.ListItemAdapter adapter ) {
		// The `as` cast turns a non-Data item into null, which leaves the row blank.
		SetData( item as Data );
	}

	public void OnItemHide( int index, object item, VelveRix.ListItemAdapter adapter ) {}

	public void OnItemRelease( int index, object item, VelveRix.ListItemAdapter adapter ) {}

	public void OnCreateItemIcon( VelveRix.LinkPrefab linkPrefab, GameObject create ) {
		// Only the first created instance is kept; later creations leave the reference unchanged.
		if( m_ItemIcon == null ) {
			m_ItemIcon = create.GetComponentInChildren<CmnItemIcon>();
		}
	}

	public void OnCreateDetailButton( VelveRix.LinkPrefab linkPrefab, GameObject create ) {
		if( m_DetailButton == null ) {
			m_DetailButton = create.GetComponentInChildren<CmnDialogButton>();
		}
	}

	public void OnClickDetailButton() {
		if( m_ItemMaster == null ) {
			return;
		}

		// Category 401 converts the reward to unit data for the character dialog; every other
		// category with a visible button converts it to equipment data.
		if( m_ItemMaster.category == 401 ) {
			AppSceneBase.CommonMenuManager.OpenCharaInfoDialog( "キャラ詳細", m_Data.reward_data.ConvertToUnitData(), false, true );
		}
		else {
			AppSceneBase.CommonMenuManager.OpenEquipDetailDialog(  m_Data.reward_data.ConvertToEquipData(), null, null, true );
		}
	}
}
