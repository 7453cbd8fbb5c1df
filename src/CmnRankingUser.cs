/*
 * Fills one ranking row from a RankingUserData, or hides the whole row when that data is null. It
 * writes the player name, rank sprite, flag sprite, leader unit and main-equip icons, score, rank
 * number and crown. Each optional reference is null-checked, so a prefab may leave any of them
 * unassigned. The icon references can be swapped by the link-prefab listeners; SetData only writes
 * to whichever icons are assigned at the moment it is called.
 */
using UnityEngine;
using VelveRix;

public class CmnRankingUser : DWBehaviour {
	[BeginGroup("ユーザー情報")]
	[SerializeField]
	[DisplayName("ユーザー名")]
	UILabel m_UserName;

	[SerializeField]
	[DisplayName("ユーザーランク")]
	UISprite m_UserRank;

	[SerializeField]
	[DisplayName("所属国(旗)")]
	UISprite m_UserEmblem;

	[SerializeField]
	[DisplayName("ユニットアイコン(link)")]
	CmnDetailUnitIcon m_UserUnitIcon;

	[SerializeField]
	[DisplayName("メイン装備アイコン(link)")]
	[EndGroup]
	CmnItemIcon m_UserMainEquipIcon;

	[BeginGroup("ポイント情報")]
	[SerializeField]
	[DisplayName("ポイント(値)")]
	UILabel m_PointValueLabel;

	[SerializeField]
	[DisplayName("ポイント(単位)")]
	[EndGroup]
	UILabel m_PointUnitLabel;

	[BeginGroup("順位情報")]
	[SerializeField]
	[DisplayName("ベースオブジェクト")]
	GameObject m_RankingBaseObject;

	[SerializeField]
	[DisplayName("順位(値)")]
	UILabel m_RankingValueLabel;

	[SerializeField]
	[DisplayName("順位(単位)")]
	UILabel m_RankingUnitLabel;

	[SerializeField]
	[DisplayName("クラウン")]
	[EndGroup]
	UISprite m_RankingCrown;

	[SerializeField]
	[DisplayName("フレーム")]
	UISprite m_Frame;

	/// <summary>
	/// Last data passed to SetData; null while the row is hidden.
	/// </summary>
	RankingUserData					m_RankingUserData;
	
	/// <summary>
	/// _disp_rank only toggles m_RankingBaseObject. The crown and rank labels are still written
	/// when it is false, so they stay current if the base object is shown later.
	/// </summary>
	public void SetData( RankingUserData _data, bool _disp_rank = true ) {
		m_RankingUserData = _data;
		
		// Hiding on null stops a recycled row from showing the previous user's values.
		if( m_RankingUserData == null ) {
			gameObject.SafeActive(false);
			return;
		}

		gameObject.SafeActive(true);

		if( m_UserName != null ) {
			m_UserName.SafeText( m_RankingUserData.PersonData.name );
		}

		if( m_UserRank != null ) {
			AppUtil.ChangeUserRankSprite( m_UserRank, m_RankingUserData.PersonData.gvg_rank );
		}

		if( m_UserEmblem != null ) {
			AppUtil.ChangeInfluenceFlagSprite( m_UserEmblem, m_RankingUserData.PersonData.affiliation_forces );
		}

		if( m_UserUnitIcon != null ) {
			m_UserUnitIcon.SetData( m_RankingUserData.PersonData.LeaderUnit, CmnDetailUnitIcon.ViewType.eRanking, -1, false );
			// The unit icon's collider is switched off on every call, so it stays off even if
			// SetData re-enables it.
			m_UserUnitIcon.UnitCollider.enabled = false;
		}

		if( m_UserMainEquipIcon != null ) {
			// The equip icon shows the leader unit's main equipment, not a separate field of the
			// ranking data.
			m_UserMainEquipIcon.SetData( m_RankingUserData.PersonData.LeaderUnit.MainEquip, 0, false );
		}

		if( m_PointValueLabel != null ) {
			m_PointValueLabel.SafeText( m_RankingUserData.RankingUser.score.ToString() );
		}
		
		if( m_PointUnitLabel != null ) {
			m_PointUnitLabel.SafeText( TextData.GetText(51808) );
		}

		if( m_RankingBaseObject != null ) {
			m_RankingBaseObject.SafeActive(_disp_rank);
		}

		if( m_RankingCrown != null ) {
			AppUtil.ChangeRankingCrownSprite( m_RankingCrown, m_RankingUserData.RankingUser.rank );
		}

		// This call takes the labels themselves rather than being null-guarded here, and it sets
		// the rank value and unit text together.
		AppUtil.SetRankingRankText( m_RankingUserData.RankingUser.rank, m_RankingValueLabel, m_RankingUnitLabel );

		if( m_Frame != null ) {
			// The frame is always hidden here, whatever the data.
			m_Frame.gameObject.SafeActive(false);
		}
	}

	//--------------------------------------------------------------------------
	// リスナー
	//-------------------------------------------------------------------------- 

	void OnCreateUnitIcon( VelveRix.LinkPrefab linkPrefab, GameObject create ) {
		// Link-prefab callback: replaces the serialized reference with the component on the
		// created instance. SetData must run again afterwards for the new icon to show data.
		m_UserUnitIcon = create.GetComponent<CmnDetailUnitIcon>();
	}

	void OnCreateMainEquipIcon( VelveRix.LinkPrefab linkPrefab, GameObject create ) {
		m_UserMainEquipIcon = create.GetComponent<CmnItemIcon>();
	}
}
