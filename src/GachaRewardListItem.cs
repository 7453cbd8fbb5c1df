/*
 * Renders one prize row in the reward list and opens its detail dialog when the icon is tapped.
 * The adapter calls OnItemShow, which wraps the GachaPrize in a GachaPrizeData kept in
 * m_PrizeData. OnClickIcon raises that object's equipment, and its unit if there is one, to
 * maximum level. It then stores the object in GachaScene.Param.detail_prize and opens the detail
 * dialog. OnCreateIcon wires up the icon's click and long-press handlers once, when the icon
 * prefab is created.
 */
using VelveRix;
using UnityEngine;

public class GachaRewardListItem : ListItemGeneric<GachaPrize> {
	[SerializeField]
	[DisplayName( "アイコン(Link)" )]
	private CmnItemIcon m_Icon = null;

	[SerializeField]
	[DisplayName( "アイテム名ラベル" )]
	private UILabel m_ItemNameLabel = null;

	[SerializeField]
	[DisplayName( "装備カテゴリタイトルラベル" )]
	private UILabel m_EquipCategoryTitleLabel = null;

	[SerializeField]
	[DisplayName( "装備カテゴリスプライト" )]
	private UISprite m_EquipCategorySprite = null;

	[SerializeField]
	[DisplayName( "共鳴タイプタイトルラベル" )]
	private UILabel m_ResonanceTypeTitleLabel = null;

	[SerializeField]
	[DisplayName( "共鳴タイプラベル" )]
	private UILabel m_ResonanceTypeLabel = null;

	[SerializeField]
	[DisplayName( "キャラオブジェクト" )]
	private GameObject m_CharaObj = null;

	[SerializeField]
	[DisplayName( "キャラテクスチャ" )]
	private UITexture m_CharaTexture = null;


	/// <summary>
	/// Replaced on each SetData call, so a reused row always refers to the prize it last showed.
	/// OnClickIcon does nothing while this is still null.
	/// </summary>
	private GachaPrizeData m_PrizeData = null;
	private UIDragScrollView m_DragScrollView = null;
	private DWUIEventTrigger m_EventTrigger = null;

	/// <summary>
	/// A null prize returns early, which leaves the labels and m_PrizeData of any prize shown
	/// before.
	/// </summary>
	public void SetData( GachaPrize _prize ) {
		if ( _prize == null ) {
			return;
		}

		m_PrizeData = new GachaPrizeData( _prize, false, false );

		// アイテムアイコン
		if ( m_Icon != null ) {
			m_Icon.SetData( m_PrizeData.Master );
		}

		// アイテム名
		if ( m_ItemNameLabel != null ) {
			m_ItemNameLabel.SafeText( m_PrizeData.Equip.Master.name );
		}

		// 装備カテゴリタイトル
		if ( m_EquipCategoryTitleLabel != null ) {
			m_EquipCategoryTitleLabel.SafeText( TextData.GetText( 90410 ) );
		}

		// 装備カテゴリスプライト
		if ( m_EquipCategorySprite != null ) {
			AppUtil.ChangeEquipCategorySprite( m_EquipCategorySprite, m_PrizeData.Equip.Master.equip_category );
		}

		// 共鳴タイプタイトル
		if ( m_ResonanceTypeTitleLabel != null ) {
			m_ResonanceTypeTitleLabel.SafeText( TextData.GetText( 90411 ) );
		}

		// 共鳴タイプ
		if ( m_ResonanceTypeLabel != null ) {
			m_ResonanceTypeLabel.SafeText( AppUtil.GetResonanceTypeName( m_PrizeData.Equip.Master.resonance_type ) );
		}

		// キャラ関係
		if ( m_PrizeData.Unit != null ) {
			// 表示
			if ( m_CharaObj != null ) {
				m_CharaObj.SafeActive( true );
			}

			// テクスチャ
			if ( m_CharaTexture != null ) {
				AppUtil.ChangeUnitTexture( m_CharaTexture, m_PrizeData.Unit.ResourceName, UnitViewType.SUPER_DEFORMED, UnitExpressionType.OPEN_EYES );
			}
		} else {
			// 非表示
			if ( m_CharaObj != null ) {
				m_CharaObj.SafeActive( false );
			}
		}
	}

	protected override void OnItemShow( int index, GachaPrize item ) {
		this.SetData( item );
	}
	protected override void OnItemHide( int index, GachaPrize item ) { }
	protected override void OnItemRelease( int index, GachaPrize item ) { }


	public void OnClickIcon() {
		if ( m_PrizeData != null ) {
			SEPlayer.Play( "SE_SE_0001" );		// 共通ボタンSEを明示的に呼んでる

			// The levels are written into the prize's own inventory data and pushed back through
			// SetData. The detail dialog then shows the maximum equipment level and the normal
			// skill's maximum level.
			EquipInventoryData equip_inv_data = m_PrizeData.Equip.InventoryData;
			equip_inv_data.level = m_PrizeData.Equip.Master.max_level;
			equip_inv_data.skill_level = SkillData.GetMaxLevel( m_PrizeData.Equip.Master.normal_skill_id );
			m_PrizeData.Equip.SetData( equip_inv_data );

			if (m_PrizeData.Unit != null )
			{
				UnitInventoryData unit_inv_data = m_PrizeData.Unit.InventoryData;
				unit_inv_data.level = m_PrizeData.Unit.LevelMax;
				m_PrizeData.Unit.SetData(unit_inv_data, null);
			}

			// The detail dialog case in GachaScene reads detail_prize, so it must be set before
			// the dialog is opened.
			GachaScene.Param.detail_prize = m_PrizeData;

			AppSceneBase.OpenDialog( ( int )GachaScene.MenuType.DialogRewardDetailDialog );
		}
	}

	public void OnLongPressIcon() {
	}

	public void OnCreateIcon( LinkPrefab linkPrefab, GameObject create ) {
		m_Icon = create.GetComponent<CmnItemIcon>();

		// The null checks stop repeated icon creation from adding a second drag-scroll view or
		// event trigger. The drag-scroll view lets drags that start on the icon still scroll the
		// list.
		if ( m_DragScrollView == null && m_Icon != null ) {
			m_DragScrollView = m_Icon.gameObject.AddComponent<UIDragScrollView>();
		}

		if ( m_EventTrigger == null && m_Icon != null ) {
			m_EventTrigger = m_Icon.gameObject.AddComponent<DWUIEventTrigger>();
			m_EventTrigger.onButtonClick.Add( new EventDelegate( OnClickIcon ) );
			m_EventTrigger.onLongPress.Add( new EventDelegate( OnLongPressIcon ) );
		}
	}
}
