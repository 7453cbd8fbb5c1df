/*
 * Sends every sound effect to SoundManager's player for the SE group, which plays without looping
 * at volume 1 and pitch 1 unless told otherwise. SetVolume changes the volume of the whole group,
 * including sounds already playing.
 */
using System;
using VelveRix.Sound;

namespace VelveRix
{
	/// <summary>
	/// Plays sound effects of the SE group.
	/// </summary>
	public static class SEPlayer
	{
		public static void Play(string name)
		{
			Play(name, false, 1f, 1f, null);
		}

		public static void Play(string name, float volume, float pitch, Action<global::Sound.SoundObject> callback = null)
		{
			Play(name, false, volume, pitch, callback);
		}

		public static void Play(string name, bool loop, float volume, float pitch, Action<global::Sound.SoundObject> callback)
		{
			SoundManager.Get().GetPlayer(SeCategoryType.SE).Play(name, loop, volume, pitch, callback);
		}

		public static void SetVolume(float volume)
		{
			SoundManager.Get().GetPlayer(SeCategoryType.SE).Volume = volume;
		}
	}
}
