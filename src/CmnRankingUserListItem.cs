/*
 * Recycled list row that forwards each shown RankingUserData to a CmnRankingUser body, with the
 * rank display on by default.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// ハイスコアリストの要素.
/// </summary>
public class CmnRankingUserListItem : VelveRix.ListItemGeneric<RankingUserData> {
	[SerializeField]
	[DisplayName("表示本体")]
	CmnRankingUser	m_body;

	protected override void OnItemShow( int index, RankingUserData item ) {
		if( m_body != null ) {
			// A null item makes the body hide its own GameObject. Hide and release do nothing, so
			// the body keeps its last data until it is shown again.
			m_body.SetData( item );
		}
	}

	protected override void OnItemHide( int index, RankingUserData item ) { }

	protected override void OnItemRelease( int index, RankingUserData item ) { }
}
