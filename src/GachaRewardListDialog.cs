/*
 * Shows a gacha's prize odds grouped by rarity. SetData sorts the groups by rarity, fills one rate
 * item and one tab per group, and lists the prizes of the selected group through the adapter. The
 * chosen index, m_CurrentDispIdx, is state shared by SetTabActivate and CreateAdapterItem;
 * OnClickTab changes it and then reruns both, in that order. When the linked arrays are empty in
 * the inspector, the OnCreate callbacks fill them by each prefab's Number, sized to
 * m_DispRarityNum.
 */
using UnityEngine;
using VelveRix;

public class GachaRewardListDialog : AppDialogBase {
	[SerializeField]
	[DisplayName( "タイトル" )]
	private UILabel m_DialogTitle = null;
	
	[SerializeField]
	[DisplayName( "確率表示部分タイトル" )]
	private UILabel m_RateTitle = null;

	[SerializeField]
	[DisplayName( "表示するレアリティ個数" )]
	private int m_DispRarityNum = 0;

	[SerializeField]
	[DisplayName( "確率表示アイテム(Link)" )]
	private GachaRateDispItem[] m_RateDispItemList = null;

	[SerializeField]
	[DisplayName( "ボタンタブ(Link)" )]
	private CmnButtonTabDisplay[] m_ButtonTabList = null;

	[SerializeField]
	[DisplayName( "景品リスト表示アダプタ" )]
	private ListItemAdapter m_Adapter = null;

	[SerializeField]
	[DisplayName ( "注意文ラベル" )]
	private UILabel m_AttentionLabel = null;

	/// <summary>
	/// Holds the array passed to SetData. Array.Sort reorders that same array object in place, so
	/// the caller's array ends up sorted too.
	/// </summary>
	private GachaRateInfoGroup[] m_RateInfoList = null;

	/// <summary>
	/// Index into m_RateInfoList of the group whose prizes are listed. It is also the tab index,
	/// since tab i is given group i.
	/// </summary>
	private int m_CurrentDispIdx = 0;


	/// <summary>
	/// データ設定
	/// </summary>
	public void SetData( GachaRateInfoGroup[] _rate_info_list ) {
		m_RateInfoList = _rate_info_list;

		if ( m_RateInfoList == null ) {
			return;
		}

		// rarity順にソート
		System.Array.Sort<GachaRateInfoGroup>( m_RateInfoList, ( x, y ) =>
		{
			return x.rarity - y.rarity;
		} );

		// ダイアログタイトル
		if ( m_DialogTitle != null ) {
			m_DialogTitle.SafeText( TextData.GetText( 90430 ) );
		}

		// 確率表示部分タイトル
		if ( m_RateTitle != null ) {
			m_RateTitle.SafeText( TextData.GetText( 90431 ) );
		}

		if ( m_RateDispItemList != null ) {
			// Rate items past the number of groups are hidden. With 3 groups and 5 linked items,
			// items 3 and 4 are deactivated.
			for ( int i = 0; i < m_RateDispItemList.Length; i++ ) {
				if ( m_RateDispItemList[ i ] == null ) {
					continue;
				}

				if ( i < m_RateInfoList.Length && i < m_RateInfoList.Length ) {
					m_RateDispItemList[ i ].SetData( m_RateInfoList[ i ] );

					m_RateDispItemList[ i ].gameObject.SafeActive( true );
				} else {
					m_RateDispItemList[ i ].gameObject.SafeActive( false );
				}
			}
		}

		if ( m_ButtonTabList != null ) {
			for ( int i = 0; i < m_ButtonTabList.Length; i++ ) {
				if ( m_ButtonTabList[ i ] == null ) {
					continue;
				}

				if ( i < m_ButtonTabList.Length && i < m_RateInfoList.Length ) {
					// Each tab gets its own index, which comes back to OnClickTab. Its label is
					// text 90432 formatted with the group's rarity.
					m_ButtonTabList[ i ].SetData( i, TextData.GetText( 90432, ( object )m_RateInfoList[ i ].rarity ), OnClickTab );

					m_ButtonTabList[ i ].gameObject.SafeActive( true );
				} else {
					m_ButtonTabList[ i ].gameObject.SafeActive( false );
				}
			}
		}

		// Each SetData call goes back to the first, lowest-rarity group before it highlights tabs
		// and builds the list.
		m_CurrentDispIdx = 0;
		SetTabActivate();

		this.CreateAdapterItem();

		if ( m_AttentionLabel!= null ) {
			m_AttentionLabel.SafeText( TextData.GetText( 90420 ) );
		}
	}

	/// <summary>
	/// Clicking the tab that is already shown does nothing, so the list is not rebuilt or scrolled
	/// back.
	/// </summary>
	private void OnClickTab( int _idx ) {
		if ( _idx == m_CurrentDispIdx ) {
			return;
		}

		m_CurrentDispIdx = _idx;

		SetTabActivate();

		this.CreateAdapterItem();
	}

	private void SetTabActivate() {
		for ( int i = 0; i < m_ButtonTabList.Length; i++ ) {
			if ( m_ButtonTabList[ i ] == null ) {
				continue;
			}

			m_ButtonTabList[ i ].SetActive( i == m_CurrentDispIdx );
		}
	}

	private void CreateAdapterItem() {
		GachaPrize[] prize_list = m_RateInfoList[ m_CurrentDispIdx ].prize_list;

		// Sorts the group's own prize array in place by ascending prize_id, then hands it to the
		// adapter.
		System.Array.Sort<GachaPrize>( prize_list, ( x, y ) =>
		{
			return x.prize_id - y.prize_id;
		} );

		m_Adapter.Create<GachaPrize>( prize_list );

		// Scrolls back to the start so that a tab switch begins at the top of the new list.
		m_Adapter.Scroll( 0 );
	}

	/// <summary>
	/// ダイアログの「閉じる」ボタン押下
	/// </summary>
	public void OnClickCloseButton() {
		Close();
	}

	/// <summary>
	/// 確率表示アイテム作成時
	/// </summary>
	private void OnCreateRateDispItem( LinkPrefab linkPrefab, GameObject create ) {
		// Runs once per created link prefab. The first call allocates m_DispRarityNum slots if the
		// inspector array is empty, and Number picks the slot, so Number has to be below
		// m_DispRarityNum.
		if ( ( m_RateDispItemList == null ) || ( m_RateDispItemList.Length == 0 ) ) {
			m_RateDispItemList = new GachaRateDispItem[ m_DispRarityNum ];
		}

		m_RateDispItemList[ linkPrefab.Number ] = create.GetComponentInChildren<GachaRateDispItem>();
	}
	private void OnCreateTab( LinkPrefab linkPrefab, GameObject create ) {
		if ( ( m_ButtonTabList == null ) || ( m_ButtonTabList.Length == 0 ) ) {
			m_ButtonTabList = new CmnButtonTabDisplay[ m_DispRarityNum ];
		}

		m_ButtonTabList[ linkPrefab.Number ] = create.GetComponentInChildren<CmnButtonTabDisplay>();
	}

	/// <summary>
	/// ボタンの作成処理
	/// </summary>
	private void OnCreateCloseButton( LinkPrefab prefab, GameObject create ) {
		CmnDialogButton btn = create.GetComponent<CmnDialogButton>();
		btn.Label = TextData.GetText( 90433 );
	}
}
