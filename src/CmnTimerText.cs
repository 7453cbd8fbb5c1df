/*
 * Shows the time left until an end timestamp, refreshed every frame. SetData stores the end time
 * and format and picks the per-frame action. GetCount subtracts RuntimeData.CurrentTimestamp and
 * clamps the result at 0, and GetCountString formats that difference as seconds.
 */
using System;
using UnityEngine;
using VelveRix;

/// <summary>
/// 残り時間のテキスト表示.
/// </summary>
public class CmnTimerText : DWBehaviour {

	[SerializeField]
	[DisplayName("テキストラベル")]
	UILabel 	m_Label;

	int				m_EndTimestamp = 0;	// 終了日時.
	string			m_Format = "";		// 表示フォーマット.
	Action			m_UpdateTextFunc = null;	// 表示情報更新の際に実行する処理

	public UILabel	Label { get { return m_Label; } }

	public void SetData( int _end_timestamp, string _format = "HH:mm:ss", System.Action _update_text_func = null ) {
		m_EndTimestamp		= _end_timestamp;
		m_Format			= _format;
		// With no custom action, UpdateText runs each frame. A custom action replaces it, so the
		// label is then updated only if that action does so itself. Before SetData, Update does
		// nothing.
		m_UpdateTextFunc	= _update_text_func == null ? UpdateText : _update_text_func;
	}

	void Update() {
		if( m_UpdateTextFunc != null ) {
			m_UpdateTextFunc();
		}
	}

	public void UpdateText() {
		if( m_Label == null ) {
			return;
		}

		m_Label.SafeText( GetCountString( m_Format ) );
	}

	/// <summary>
	/// 規定の形にしたカウント数の取得.
	/// </summary>
	public string GetCountString( string _format = "HH:mm:ss" ) {
		// The difference is taken as whole seconds. For example, an end of 1000 and a current time
		// of 925 give 75, which shows as "00:01:15".
		TimeSpan		ts = new TimeSpan( 0, 0, 0, GetCount() );

		DateTime		d = new DateTime(0L);
		return d.Add(ts).ToString(_format);
	}

	/// <summary>
	/// カウント数の取得.
	/// </summary>
	public int GetCount() {
		int		return_value = m_EndTimestamp - RuntimeData.CurrentTimestamp;

		// A past end time shows zero instead of a negative span.
		return return_value >= 0 ? return_value : 0;
	}
}
