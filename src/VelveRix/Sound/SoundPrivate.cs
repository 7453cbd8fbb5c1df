/*
 * Groups two internal sound interfaces: an object that can play and carries a settable master
 * volume, and a player that plays a given SoundObject.
 */
using UnityEngine;

namespace VelveRix.Sound
{
	//****************************************************
	/// <summary>
	/// 音管理内部で使用するインターフェース等
	/// </summary>
	//****************************************************
	public static class SoundPrivate
	{
		//================================================
		/// <summary>
		/// ISoundObject
		/// </summary>
		//================================================
		protected internal interface ISoundObject
		{
			void Play();
			/// <summary>
			/// Both get and set are declared, so callers can read the current master volume before
			/// changing it.
			/// </summary>
			float MasterVolume { set; get; }
		}

		//================================================
		/// <summary>
		/// ISoundPlayer
		/// </summary>
		//================================================
		protected internal interface ISoundPlayer
		{
			void Play(SoundObject obj);
		}
	}
}
