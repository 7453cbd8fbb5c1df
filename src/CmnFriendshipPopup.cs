/*
 * Fills three label pairs in a popup with a unit's closeness level, current closeness points and
 * the points left to the next level. Each ValueDisplayGroup pairs a subject label with a value
 * label. SetData writes localized subject text and the number, and skips any group or label that
 * is not assigned.
 */
using UnityEngine;
using VelveRix;

public class CmnFriendshipPopup : DWBehaviour {
	
	[System.Serializable]
	private class ValueDisplayGroup {
		[SerializeField]
		[DisplayName( "項目名ラベル" )]
		private UILabel m_Subject;
		[SerializeField]
		[DisplayName( "値ラベル" )]
		private UILabel m_Value;
		
		public string Subject {
			set {
				if(m_Subject != null) {
					m_Subject.SafeText(value);
				}
			}
		}
		
		public int Value {
			set {
				if(m_Value != null) {
					// Values are capped for display: 123456 shows "99999". Negative numbers pass
					// through unchanged.
					int tmp = Mathf.Min(value, 99999);
					m_Value.SafeText(tmp.ToString());
				}
			}
		}
	}

	[DisplayName( "現在の親密度レベル" )]
	[SerializeField]
	private ValueDisplayGroup m_CurrentClosenessLevel;
	[SerializeField]
	[DisplayName( "現在の親密度ポイント" )]
	private ValueDisplayGroup m_CurrentClosenessPoint;
	[SerializeField]
	[DisplayName( "次の親密度まで残り" )]
	private ValueDisplayGroup m_RequireClosenessPoint;


	public void SetData(UnitData _unit)
	{
		// A null unit leaves all labels as they were.
		if( _unit == null ) return; // エラー
		
		if( m_CurrentClosenessLevel != null )
		{
			m_CurrentClosenessLevel.Subject = TextData.GetText( 50160 );
			m_CurrentClosenessLevel.Value = _unit.ClosenessLevel;
		}
		if( m_CurrentClosenessPoint != null )
		{
			m_CurrentClosenessPoint.Subject = TextData.GetText( 50161 );
			m_CurrentClosenessPoint.Value = _unit.ClosenessPoint;
		}
		if( m_RequireClosenessPoint != null )
		{
			m_RequireClosenessPoint.Subject = TextData.GetText( 50162 );
			m_RequireClosenessPoint.Value = _unit.ClosenessNextLevelRequirePoint;
		}
	}
}
