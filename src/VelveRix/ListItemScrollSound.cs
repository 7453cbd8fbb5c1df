/*
 * Plays a named sound effect whenever the linked ListItemAdapter raises OnPageChanged or
 * OnIndexChanged, with m_PlayTiming choosing which event.
 */
using UnityEngine;
using VelveRix;
using VelveRix.Sound;

namespace VelveRix
{
	public class ListItemScrollSound : DWBehaviour
	{
		private enum PlayTiming
		{
			[DisplayName("インデックス変化時")]IndexChange,
			[DisplayName("ページ変化時")]PageChange,
		}

		[DisallowNullOrEmpty , DisplayName("ListItemAdapter") , SerializeField]
		private ListItemAdapter m_Adapter;
		[SerializeField , DisplayName("再生タイミング")]
		private PlayTiming m_PlayTiming;
		[SerializeField , DisplayName("サウンド名")]
		private string m_SoundName;
		// Use this for initialization
		private void Start () {

			if(null == m_Adapter)
			{
				m_Adapter = this.GetComponent<ListItemAdapter>();
			}
		}

		private void OnEnable()
		{
			if(null != m_Adapter)
			{
				if(PlayTiming.PageChange == m_PlayTiming)
				{
					m_Adapter.OnPageChanged += this.OnPlaySound;
				}
				else
				{
					m_Adapter.OnIndexChanged += this.OnPlaySound;
				}
			}
		}
		private void OnDisable()
		{
			if(null != m_Adapter)
			{
				// Both events are unsubscribed, because removing a handler that was never added
				// has no effect, so the timing choice need not be checked here.
				m_Adapter.OnPageChanged -= this.OnPlaySound;
				m_Adapter.OnIndexChanged -= this.OnPlaySound;
			}
		}
		private void OnPlaySound()
		{
			// A null or empty name plays nothing.
			if(false == string.IsNullOrEmpty(m_SoundName))
			{
				SEPlayer.Play(m_SoundName , 1.0f , 1.0f);
			}
		}
	}
}
