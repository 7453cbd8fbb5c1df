/*
 * Shows one selectable character in the force selection dialog. SetData stores the character's
 * index and force ID, fills the texture, label and emblem from them, and resets the selection
 * state. SetSelected toggles only the selection effect object, and only when the state actually
 * changes.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// チュートリアルの所属勢力選択ダイアログのアイドル
/// </summary>
public class TutorialSelectForcesCharactor : DWBehaviour
{
	/// <summary>キャラクタテクスチャ.</summary>
	[SerializeField, DisplayName( "キャラクタテクスチャ" )]
	private UITexture m_CharaTexture;
	/// <summary>勢力名.</summary>
	[SerializeField, DisplayName( "勢力名ラベル" )]
	private UILabel m_ForceLabel;
	/// <summary>勢力エンブレム.</summary>
	[SerializeField, DisplayName( "勢力エンブレムスプライト" )]
	private UISprite m_ForceEmblemSprite;

	/// <summary>選択中エフェクト.</summary>
	[SerializeField, BeginGroup( "選択中表示" ), DisplayName( "選択中エフェクトベースオブジェクト" )]
	private GameObject m_SelectEffectBaseObject;
	/// <summary>選択中のエフェクトの位置表示.</summary>
	[SerializeField, EndGroup, DisplayName( "選択中エフェクトプライト" )]
	private UISprite[] m_SelectEffectSpriteList;

	/// <summary>自分のインデックス.</summary>
	private int m_Index = 0;
	/// <summary>勢力ID.</summary>
	private int m_AffiliationForces = 0;
	/// <summary>選択状態.</summary>
	private bool m_Selected = false;

	/// <summary>
	/// 勢力IDを取得する.
	/// </summary>
	/// <value>The affiliation forces.</value>
	public int AffiliationForces { get { return m_AffiliationForces; } }

	//------------------------------------------------
	// パブリック
	//------------------------------------------------
	/// <summary>
	/// データを設定する.
	/// </summary>
	/// <param name="_index">インデックス番号.</param>
	/// <param name="_force">勢力.</param>
	/// <param name="_unit_item_id">ユニットアイテムID.</param>
	public void SetData( int _index, int _force, int _unit_item_id )
	{
		m_Index = _index;
		m_AffiliationForces = _force;
		if( m_CharaTexture != null )
		{
			// A missing item master entry leaves the texture unchanged.
			var _unit_item = MasterDataManager.GetItemMaster( _unit_item_id );
			if( _unit_item != null )
			{
				AppUtil.ChangeUnitTexture( m_CharaTexture, _unit_item.resource, UnitViewType.FULL, UnitExpressionType.OPEN_EYES );
			}
		}

		if( m_ForceLabel != null )
		{
			m_ForceLabel.SafeText( string.Format( "TODO :　勢力{0}", m_AffiliationForces ) );
		}

		if( m_ForceEmblemSprite != null )
		{
			AppUtil.ChangeInfluenceFlagSprite( m_ForceEmblemSprite, m_AffiliationForces );
		}

		// Reset first, so SetData always ends unselected and a following SetSelected(true) is not
		// skipped by the equality check.
		m_Selected = false;
		if( m_SelectEffectBaseObject != null )
		{
			m_SelectEffectBaseObject.SafeActive( m_Selected );
		}

		if( m_SelectEffectSpriteList != null )
		{
			// Only the sprite at this character's index is shown. For example, index 1 with three
			// sprites shows only the second; an index at or past the array length hides them all.
			for( int i = 0; i < m_SelectEffectSpriteList.Length; i++ )
			{
				if( i == m_Index )
				{
					m_SelectEffectSpriteList[ i ].gameObject.SafeActive( true );
				}
				else
				{
					m_SelectEffectSpriteList[ i ].gameObject.SafeActive( false );
				}
			}
		}
	}

	/// <summary>
	/// 選択を被選択状態にする.
	/// </summary>
	/// <param name="_flag">true = 選択された, false = 非選択.</param>
	public void SetSelected( bool _flag )
	{
		// Equal states return early; this relies on SetData having put m_Selected in step with the
		// effect object.
		if( _flag == m_Selected )
		{
			return;
		}

		m_Selected = _flag;
		if( m_SelectEffectBaseObject != null )
		{
			m_SelectEffectBaseObject.SafeActive( m_Selected );
		}
	}
}
