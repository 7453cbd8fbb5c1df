using System;
using System.Collections.Generic;
using UnityEngine;

namespace VelveRix.Sound
{
	/// <summary>
	/// Plays the sounds of one SoundSetting group: finds their clips in the group's resource
	/// directory, keeps the group's volume, and holds at most SoundLimit sounds at once (0 is no
	/// limit), stopping the oldest to make room.
	/// </summary>
	public class SoundPlayer : MonoBehaviour, SoundPrivate.ISoundPlayer
	{
		public int SoundLimit = 0;
		public List<SoundObject> PlayList = new List<SoundObject>();

		private List<global::Sound.SoundObject> m_Pool = new List<global::Sound.SoundObject>();
		private string m_Type;
		private int m_Priority = 128;
		private float m_Volume = 1f;

		public bool IsPlaying { get { return 0 < PlayList.Count; } }

		public float Volume
		{
			get { return m_Volume; }
			set
			{
				m_Volume = value;
				foreach (SoundObject obj in PlayList)
				{
					obj.MasterVolume = value;
				}
			}
		}

		/// <summary>
		/// Takes the group's limit and priority; a group SoundSetting does not know keeps the defaults.
		/// </summary>
		public void SetGroup(string type)
		{
			m_Type = type;
			SoundSetting.SoundGroupData group = SoundSetting.GetGroupData(type);
			if (group != null)
			{
				if (0 < group.soundLimit)
				{
					SoundLimit = group.soundLimit;
				}
				m_Priority = group.priority;
			}
		}

		/// <summary>
		/// Loads the clip and plays it; callback gets the sound once it plays, and nothing when the
		/// clip cannot be loaded.
		/// </summary>
		public void Play(string soundName, bool loop, float volume, float pitch, Action<global::Sound.SoundObject> callback)
		{
			if (string.IsNullOrEmpty(soundName))
			{
				return;
			}
			SoundSetting.SoundGroupData group = SoundSetting.GetGroupData(m_Type);
			string directory = (group != null) ? group.resourceDirectory : "Sounds/" + m_Type;
			string path = string.IsNullOrEmpty(directory) ? soundName : directory.TrimEnd('/') + "/" + soundName;
			DWResources.Load<AudioClip>(path, (loadPath, clip) =>
			{
				if (clip == null)
				{
					DWDebug.LogWarning("サウンドがありません。path=" + loadPath);
					return;
				}
				global::Sound.SoundObject obj = Play(clip, loop, volume, pitch);
				if (callback != null)
				{
					callback(obj);
				}
			}, true);
		}

		public global::Sound.SoundObject Play(AudioClip clip, bool loop, float volume, float pitch)
		{
			global::Sound.SoundObject obj = m_Pool.Find(item => item != null && !item.gameObject.activeSelf);
			if (obj == null)
			{
				GameObject go = new GameObject(m_Type + "_" + m_Pool.Count);
				go.transform.SetParent(transform, false);
				obj = go.AddComponent<global::Sound.SoundObject>();
				m_Pool.Add(obj);
			}
			obj.Setup(this, clip, loop, volume, pitch, m_Priority);
			((SoundPrivate.ISoundPlayer)this).Play(obj);
			return obj;
		}

		void SoundPrivate.ISoundPlayer.Play(SoundObject obj)
		{
			while (0 < SoundLimit && SoundLimit <= PlayList.Count)
			{
				SoundObject oldest = PlayList[0];
				PlayList.RemoveAt(0);
				oldest.Stop();
			}
			PlayList.Add(obj);
			obj.MasterVolume = m_Volume;
			((SoundPrivate.ISoundObject)obj).Play();
		}

		public void OnStop(SoundObject obj)
		{
			PlayList.Remove(obj);
		}
	}
}
