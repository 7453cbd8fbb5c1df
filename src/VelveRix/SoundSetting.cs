/*
 * Stores sound groups, each with a resource directory, a concurrent-play limit, a priority and a
 * list of sounds, and builds lookup tables keyed by group type and sound name. OnLoaded rebuilds
 * the tables from the serialized groups and then pushes the limits to the sound manager's players.
 * Until it runs, GetGroupData and GetSoundData return null.
 */
using UnityEngine;
using VelveRix;
using VelveRix.Sound;
using System.Collections.Generic;

namespace VelveRix
{
	[Settings("サウンド", order = -100)]
	public class SoundSetting : DWScriptableObject<SoundSetting>
	{
		[SerializeField, DisplayNameElementVariable("type")]
		private SoundGroupData[] groups = new SoundGroupData[0];

		private Dictionary<string, SoundGroupData> m_SoundGroupData = new Dictionary<string, SoundGroupData>();
		private Dictionary<string, Dictionary<string, SoundData>> m_SoundData = new Dictionary<string, Dictionary<string, SoundData>>();
		

		public static List<string> GroupNames
		{
			get {
				// A new list is built on each call, in serialized order, with duplicates included.
				List<string> tmp = new List<string>();
				foreach(var groupData in Instance.groups) {
					tmp.Add(groupData.type);
				}
				return tmp;
			}
		}
		
		
		[System.Serializable]
		public class SoundGroupData
		{
			[HideProperty]
			public string type = string.Empty;
			
			
			[DisplayName("リソースディレクトリ")]
			public string resourceDirectory = string.Empty;
			
			[DisplayName("同時再生数"), Tooltip("0で無制限"), IntClamp(0)]
			public int soundLimit;
			
			[DisplayName("再生優先度"), Tooltip("高 0 ～ 255 低\nこのグループ内に定義されるサウンド全てに適用されます"), IntClamp(0, 255, false)]
			public int priority = 255;
			
			[DisplayName("サウンド一覧")]
			public SoundData[] sounds = new SoundData[0];
		}

		public static SoundGroupData GetGroupData(string soundType)
		{
			if( Instance.m_SoundGroupData.ContainsKey(soundType) ) 
			{
				return Instance.m_SoundGroupData[soundType];
			}

			return null;
		}

		public static SoundData GetSoundData(string soundType, string soundName)
		{
			if( Instance.m_SoundData.ContainsKey(soundType) && Instance.m_SoundData[soundType].ContainsKey(soundName) ) 
			{
				return Instance.m_SoundData[soundType][soundName];
			}

			return null;
		}

		public void ApplySetting()
		{
			SoundManager sound = SoundManager.Instance;
			if ( null != sound )
			{
				foreach ( var groupItr in groups ) 
				{
					// A limit of 0 means unlimited, so the player's current limit is left
					// untouched rather than set to 0.
					if ( 0 < groupItr.soundLimit )
					{
						SoundPlayer player = sound.GetPlayer( groupItr.type );
						if ( null != player )
						{
							player.SoundLimit = groupItr.soundLimit;
						}
					}
				}
			}
		}

		public override void OnLoaded ()
		{
			this.OnAfterDeserialize();
			this.ApplySetting();
		}
	
		private void OnAfterDeserialize() 
		{
			// Clearing first lets a reload start from scratch instead of hitting duplicate keys.
			m_SoundGroupData.Clear();
			m_SoundData.Clear();

			foreach ( var groupItr in groups )
			{
				// With duplicate group types the first one wins, and later ones are skipped
				// together with all their sounds.
				if ( m_SoundGroupData.ContainsKey( groupItr.type ) ) 
				{
					DWDebug.LogWarning( "重複したサウンドグループ名が存在します。name=" + groupItr.type );
					continue;
				}

				m_SoundGroupData.Add( groupItr.type, groupItr );

				foreach ( var soundItr in groupItr.sounds ) 
				{
					// The inner table is created only when a group has at least one sound, so
					// lookups in an empty group return null.
					if ( !m_SoundData.ContainsKey( groupItr.type ) )
					{
						m_SoundData[ groupItr.type ] = new Dictionary<string, SoundData>();
					}

					// Unnamed sounds are dropped. For duplicate names within a group, the first
					// entry is kept.
					if ( string.IsNullOrEmpty( soundItr.SoundName ) ) continue;

					if ( m_SoundData[ groupItr.type ].ContainsKey( soundItr.SoundName ) ) 
					{
						DWDebug.LogWarning( "重複したサウンド名が存在します。type=" + groupItr.type + " name=" + soundItr.SoundName );
						continue;
					}

					m_SoundData[ groupItr.type ].Add( soundItr.SoundName, soundItr );
				}
			}
		}
	}
}
