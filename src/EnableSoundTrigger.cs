/*
 * Plays the configured sound effect each time the object becomes enabled, skipping the call when
 * no name is set.
 */
using UnityEngine;
using VelveRix;

public class EnableSoundTrigger : DWBehaviour {
	
	[SerializeField]
	[DisplayName("再生するサウンド名")]
	[DrawSENames]
	string m_SEName;

	/// <summary>
	/// 再生するサウンド名
	/// </summary>
	public string SEName
	{
		get { return m_SEName == null ? null : m_SEName; }
		set { this.m_SEName = value; }
	}

	void OnEnable()
	{
		if ( string.IsNullOrEmpty( this.m_SEName ) == false )
		{
			SEPlayer.Play( this.m_SEName );
		}
	}

}
