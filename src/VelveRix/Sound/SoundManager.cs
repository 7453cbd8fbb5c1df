using System.Collections.Generic;
using UnityEngine;

namespace VelveRix.Sound
{
	/// <summary>
	/// Kept across scenes; holds one SoundPlayer per sound group, made on first use under this
	/// object and named after the group.
	/// </summary>
	public class SoundManager : DWBehaviour<SoundManager>
	{
		private Dictionary<string, SoundPlayer> m_Players = new Dictionary<string, SoundPlayer>();

		/// <summary>
		/// The manager, made and kept across scenes when none exists yet.
		/// </summary>
		public static SoundManager Get()
		{
			SoundManager manager = Instance;
			if (manager == null)
			{
				GameObject obj = new GameObject("SoundManager");
				DontDestroyOnLoad(obj);
				manager = obj.AddComponent<SoundManager>();
			}
			return manager;
		}

		public SoundPlayer GetPlayer(string type)
		{
			SoundPlayer player;
			if (!m_Players.TryGetValue(type, out player) || player == null)
			{
				GameObject obj = new GameObject(type);
				obj.transform.SetParent(transform, false);
				player = obj.AddComponent<SoundPlayer>();
				// Registered first: reading the group may load SoundSetting, which asks for players.
				m_Players[type] = player;
				player.SetGroup(type);
			}
			return player;
		}
	}
}
