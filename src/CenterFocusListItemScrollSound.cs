/*
 * Plays a configured sound effect when a CenterFocusListItemAdapter reports a change. The
 * serialized timing picks whether the handler attaches to the index-changed or the page-changed
 * event, and an empty sound name plays nothing.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// CenterFocusListItemScroll使用時のSE再生クラス
/// </summary>
public class CenterFocusListItemScrollSound : DWBehaviour
{
	/// <summary>
	/// 再生タイミング
	/// </summary>
	private enum PlayTiming
	{
		/// <summary>
		/// インデックス変化時
		/// </summary>
		[DisplayName( "インデックス変化時" )]
		IndexChange,

		/// <summary>
		/// ページ変化時
		/// </summary>
		[DisplayName( "ページ変化時" )]
		PageChange,
	}

#pragma warning disable 0414
	/// <summary>
	/// CenterFocusListItemAdapter
	/// </summary>
	[SerializeField]
	[DisallowNullOrEmpty]
	[DisplayName( "CenterFocusListItemAdapter")]
	private CenterFocusListItemAdapter	m_Adapter			= null;

	/// <summary>
	/// 再生タイミング
	/// </summary>
	[SerializeField]
	[DisplayName( "再生タイミング" )]
	private PlayTiming					m_PlayTiming		= PlayTiming.IndexChange;

	/// <summary>
	/// サウンド名
	/// </summary>
	[SerializeField]
	[DisplayName( "サウンド名" )]
	private string						m_SoundName			= null;
#pragma warning restore 0414

	private void Start()
	{
		if ( null == m_Adapter )
		{
			// Falls back to an adapter on the same object when none is assigned.
			m_Adapter = GetComponent<CenterFocusListItemAdapter>();
		}
	}

	void OnEnable()
	{
		if ( null != m_Adapter )
		{
			switch( m_PlayTiming )
			{
				case PlayTiming.IndexChange:
					m_Adapter.OnIndexChanged += OnPlaySound;
					break;

				case PlayTiming.PageChange:
					m_Adapter.OnPageChanged += OnPlaySound;
					break;
			}
		}
	}

	void OnDisable()
	{
		// Both events are detached regardless of the timing, so changing m_PlayTiming while
		// enabled cannot leave a handler behind; removing a handler that was never attached is
		// harmless.
		if ( null != m_Adapter )
		{
			m_Adapter.OnPageChanged -= OnPlaySound;
			m_Adapter.OnIndexChanged -= OnPlaySound;
		}
	}

	// 再生
	private void OnPlaySound()
	{
		if ( string.IsNullOrEmpty( m_SoundName ) == false )
		{
			SEPlayer.Play( m_SoundName );
		}
	}
}
