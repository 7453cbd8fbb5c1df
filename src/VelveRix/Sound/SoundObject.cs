using UnityEngine;

namespace VelveRix.Sound
{
	/// <summary>
	/// One sound on its own AudioSource, a pooled child of its SoundPlayer: the object is active
	/// while the sound plays and goes inactive, back to the pool, once it stops or ends.
	/// </summary>
	public class SoundObject : MonoBehaviour, SoundPrivate.ISoundObject
	{
		private AudioSource m_Source;
		private SoundPlayer m_Player;
		private float m_Volume = 1f;
		private float m_MasterVolume = 1f;
		private float m_Fade = 1f;
		private float m_FadeSpeed = 0f;
		private bool m_Playing = false;

		public float MasterVolume
		{
			get { return m_MasterVolume; }
			set { m_MasterVolume = value; ApplyVolume(); }
		}

		/// <summary>
		/// Readies the source; the player starts it through ISoundObject.Play once the group's
		/// limit has room.
		/// </summary>
		public void Setup(SoundPlayer player, AudioClip clip, bool loop, float volume, float pitch, int priority)
		{
			if (m_Source == null)
			{
				m_Source = gameObject.AddComponent<AudioSource>();
			}
			m_Player = player;
			m_Volume = volume;
			m_Source.clip = clip;
			m_Source.loop = loop;
			m_Source.pitch = pitch;
			m_Source.priority = priority;
		}

		void SoundPrivate.ISoundObject.Play()
		{
			gameObject.SetActive(true);
			m_Fade = 1f;
			m_FadeSpeed = 0f;
			ApplyVolume();
			m_Source.Play();
			m_Playing = true;
		}

		public void Stop()
		{
			if (!m_Playing)
			{
				return;
			}
			m_Playing = false;
			m_Source.Stop();
			m_Player.OnStop(this);
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Lowers the volume to silence over sec seconds and then stops; 0 stops at once.
		/// </summary>
		public void FadeOut(float sec)
		{
			if (sec <= 0f)
			{
				Stop();
				return;
			}
			m_FadeSpeed = m_Fade / sec;
		}

		private void ApplyVolume()
		{
			if (m_Source != null)
			{
				m_Source.volume = m_Volume * m_MasterVolume * m_Fade;
			}
		}

		private void Update()
		{
			if (!m_Playing)
			{
				return;
			}
			if (0f < m_FadeSpeed)
			{
				m_Fade -= m_FadeSpeed * Time.deltaTime;
				if (m_Fade <= 0f)
				{
					Stop();
					return;
				}
				ApplyVolume();
			}
			// A clip that has played to its end frees its place in the group.
			if (!m_Source.isPlaying)
			{
				Stop();
			}
		}
	}
}
