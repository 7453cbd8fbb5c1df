/*
 * The VOICE-category player is looked up from SoundManager on each call, so Play and SetVolume act
 * on whatever player the manager holds at that moment.
 */
using System;
using VelveRix.Sound;

namespace VelveRix
{
	/// <summary>
	/// Plays character voices of the VOICE group.
	/// </summary>
	public static class VoicePlayer
	{
		public static void Play(string name, float volume = 1f, float pitch = 1f, Action<global::Sound.SoundObject> callback = null)
		{
			SoundManager.Get().GetPlayer(SeCategoryType.VOICE).Play(name, false, volume, pitch, callback);
		}

		public static void SetVolume(float volume)
		{
			SoundManager.Get().GetPlayer(SeCategoryType.VOICE).Volume = volume;
		}
	}
}
