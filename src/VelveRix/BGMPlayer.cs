using UnityEngine;
using VelveRix.Sound;

namespace VelveRix
{
	/// <summary>
	/// Plays the BGM group and keeps the current BGM: a new one fades the current one out, and the
	/// one already playing is left as it is.
	/// </summary>
	public static class BGMPlayer
	{
		private const float FADE_OUT_SEC = 0.5f;

		private static string s_CurrentName = null;
		private static global::Sound.SoundObject s_Current = null;

		private static SoundPlayer Player { get { return SoundManager.Get().GetPlayer(SeCategoryType.BGM); } }

		public static void Play(string name, bool loop = true, float volume = 1f)
		{
			if (IsCurrent(name))
			{
				return;
			}
			StopCurrentBGM();
			s_CurrentName = name;
			Player.Play(name, loop, volume, 1f, (snd) =>
			{
				// A BGM changed again while this one loaded is not kept.
				if (name == s_CurrentName && s_Current == null)
				{
					s_Current = snd;
				}
				else
				{
					snd.Stop();
				}
			});
		}

		public static void Play(AudioClip clip, bool loop = true, float volume = 1f)
		{
			if (IsCurrent(clip.name))
			{
				return;
			}
			StopCurrentBGM();
			s_CurrentName = clip.name;
			s_Current = Player.Play(clip, loop, volume, 1f);
		}

		private static bool IsCurrent(string name)
		{
			return name == s_CurrentName && s_Current != null && s_Current.gameObject.activeSelf;
		}

		public static void StopCurrentBGM()
		{
			if (s_Current != null)
			{
				s_Current.FadeOut(FADE_OUT_SEC);
			}
			s_Current = null;
			s_CurrentName = null;
		}

		public static void SetVolume(float volume)
		{
			Player.Volume = volume;
		}
	}
}
