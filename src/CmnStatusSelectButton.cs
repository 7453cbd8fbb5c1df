/*
 * A titled cycle button that steps through six status parameters and reports the chosen parameter
 * type to a caller's callback. SetData builds the cycle entries, hooks this class's relay onto the
 * button, then sets the starting position. The relay forwards only the entry's type, not its
 * position in the cycle.
 */
using System.Collections.Generic;
using UnityEngine;
using VelveRix;

public class CmnStatusSelectButton : DWBehaviour {

	[SerializeField]
	[DisplayName("タイトル")]
	UILabel m_TitleLabel;

	[SerializeField]
	[DisplayName("循環ボタン")]
	CmnCycleButton m_CycleButton;

	/// <summary>
	/// Caller's handler; null means changes are ignored.
	/// </summary>
	System.Action<int> m_OnchangeStatusFunc;

	public System.Action<int> OnChangeStatusFunc {
		get { return m_OnchangeStatusFunc; }
		set { m_OnchangeStatusFunc = value; }
	}

	/// <summary>
	/// ステータス選択用データ登録.
	/// </summary>
	private CmnCycleButton.CycleData[]	GetCycleData() {
		List<CmnCycleButton.CycleData>	list		= new List<CmnCycleButton.CycleData>();

		// Entries pair a parameter type with its display name, in the order 1, 2, 3, 6, 5, 4. The
		// cycle order is therefore not numeric order.
		list.Add( new CmnCycleButton.CycleData( 1,			AppUtil.GetParamName( 1 ) ) );
		list.Add( new CmnCycleButton.CycleData( 2,			AppUtil.GetParamName( 2 ) ) );
		list.Add( new CmnCycleButton.CycleData( 3,			AppUtil.GetParamName( 3 ) ) );
		list.Add( new CmnCycleButton.CycleData( 6,			AppUtil.GetParamName( 6 ) ) );
		list.Add( new CmnCycleButton.CycleData( 5,			AppUtil.GetParamName( 5 ) ) );
		list.Add( new CmnCycleButton.CycleData( 4,			AppUtil.GetParamName( 4 ) ) );

		return list.ToArray();
	}

	/// <summary>
	/// ステータス選択用のデータ登録.
	/// </summary>
	public void SetData( int _default_type, System.Action<int> _on_change_func ) {
		if( m_TitleLabel != null ) {
			m_TitleLabel.SafeText( TextData.GetText( 50500 ) );
		}

		// Stored before the button is wired, so any change raised while SetIndex runs already
		// reaches the new handler.
		m_OnchangeStatusFunc	= _on_change_func;

		if( m_CycleButton != null ) {
			m_CycleButton.SetData( GetCycleData() );
			m_CycleButton.OnChangeFunc = OnChangeFunc;
			// _default_type is handed straight to SetIndex after the entries exist; calling it
			// before SetData would have no entries to index.
			m_CycleButton.SetIndex( _default_type );
		}
	}

	private void OnChangeFunc( CmnCycleButton.CycleData _data ) {
		if( m_OnchangeStatusFunc != null ) {
			// Sends CycleData.type, e.g. 6 for the fourth entry.
			m_OnchangeStatusFunc( _data.type );
		}
	}
}
