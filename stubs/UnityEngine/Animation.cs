// Stand-in for the Unity engine (UnityEngine): legacy Animation, Animator, curves and clips. Clips are blank unless
// given a length, so a played state ends when its length has passed in game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public class AudioClip : Object
	{
		internal AudioClip() { }
		public float length { get; set; }
	}

	/// <summary>Plays nothing: a clip "plays" until its length has passed in game time, or until stopped when looping.</summary>
	public class AudioSource : Behaviour
	{
		float m_Start = -1f;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public int priority { get; set; } = 128;
		public bool isPlaying => m_Start >= 0 && (loop || (Time.time - m_Start) * Mathf.Abs(pitch) < (clip?.length ?? 0f));
		public void Play() { m_Start = Time.time; }
		public void Stop() { m_Start = -1f; }
	}

	public class AnimationState
	{
		internal float m_Start = -1f;
		internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; }
		public AnimationClip clip { get; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float speed { get; set; } = 1f;
		public float normalizedSpeed { get => length == 0 ? 0 : speed / length; set => speed = value * length; }
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length => clip?.length ?? 0f;
		public float time
		{
			get => enabled && m_Start >= 0 ? (Time.time - m_Start) * speed : 0f;
			set => m_Start = Time.time - (speed == 0 ? 0 : value / speed);
		}
		public float normalizedTime { get => length == 0 ? 1f : time / length; set => time = value * length; }
		internal bool Playing => enabled && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || (speed >= 0 ? time < length : time > 0));
		internal void Play() { enabled = true; weight = 1f; m_Start = Time.time; if (speed < 0) time = length; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_States = new List<AnimationState>();
		AnimationClip m_Clip;
		public AnimationClip clip { get => m_Clip; set { m_Clip = value; if (value != null) State(value.name, value); } }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool isPlaying => m_States.Any(s => s.Playing);
		/// <summary>
		/// An unknown name creates and keeps a blank state here. Unity's indexer gives null
		/// instead.
		/// </summary>
		public AnimationState this[string name] => State(name, null);
		public IEnumerator GetEnumerator() => m_States.ToArray().GetEnumerator();

		AnimationState State(string name, AnimationClip clip)
		{
			var s = m_States.FirstOrDefault(x => x.name == name);
			if (s == null) m_States.Add(s = new AnimationState(clip ?? new AnimationClip { m_Name = name }, name) { wrapMode = (clip ?? m_Clip)?.wrapMode ?? wrapMode });
			return s;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_States.RemoveAll(s => s.name == newName);
			State(newName, clip);
		}
		public bool Play() => m_Clip != null && Play(m_Clip.name);
		public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
		/// <summary>
		/// The mode is ignored and every state is stopped. A name with no clip gets a blank state
		/// and the call still returns true, whereas Unity returns false when no such animation
		/// exists.
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			foreach (var s in m_States) s.enabled = false;
			State(animation, null).Play();
			return true;
		}
		public AnimationState PlayQueued(string animation)
		{
			var s = State(animation, null);
			float wait = m_States.Where(x => x.Playing && x != s).Select(x => x.length - x.time).DefaultIfEmpty(0f).Max();
			s.Play();
			s.m_Start += wait;
			return s;
		}
		public void Blend(string animation) { var s = State(animation, null); if (!s.enabled) s.Play(); }
		public void Stop() { foreach (var s in m_States) s.enabled = false; }
		public void Stop(string name) => State(name, null).enabled = false;
		public void Rewind() { foreach (var s in m_States) s.time = 0; }
		/// <summary>
		/// Does nothing in this stub. Unity applies the current animation states to the object at
		/// once.
		/// </summary>
		public void Sample() { }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public int length => keys.Length;
		public Keyframe this[int index] => keys[index];
		/// <summary>Linear between keys (tangents are not used), clamped at the ends.</summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					var a = keys[i - 1]; var b = keys[i];
					return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			return keys[keys.Length - 1].value;
		}
	}

	public struct AnimatorStateInfo
	{
		public int fullPathHash { get; internal set; }
		public float normalizedTime { get; internal set; }
	}

	/// <summary>Holds the state asked for; a played state counts as finished (normalizedTime 1) since no controller runs.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<int, int> m_Integers = new Dictionary<int, int>();
		int m_State;
		public float speed { get; set; } = 1f;
		public static int StringToHash(string name) => (int)Crc.Compute(Encoding.UTF8.GetBytes(name), 0, Encoding.UTF8.GetByteCount(name));
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => Play(StringToHash(stateName), layer, normalizedTime);
		/// <summary>
		/// Only the state hash is kept; the layer and normalizedTime are ignored. Unity starts the
		/// state on that layer at that time.
		/// </summary>
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) => m_State = stateNameHash;
		public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
		public void SetInteger(int id, int value) => m_Integers[id] = value;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { fullPathHash = m_State, normalizedTime = 1f };
	}
}
