/*
 * Plays legacy Animation clips in response to input messages and named animation events. OnPress
 * (only on press down), the click handlers and OnLongPress each play their own target list.
 * OnAnimationEvent looks its key up in a dictionary rebuilt from m_OnAnimationEvent after each
 * deserialization. Each valid target plays its clip according to its mode: blended, queued, or
 * restarted from the beginning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VelveRix
{
	[AddComponentMenu("VelveRix/UI/Play Animation Trigger")]
	public class PlayAnimationTrigger : DWBehaviour , ISerializationCallbackReceiver
	{
		public enum PlayMode
		{
			[Tooltip("現在再生中のアニメーションをリセットしてから再生します")]Reset,
			[Tooltip("現在再生中のアニメーションとブレンドして再生します")]Blend,
			[Tooltip("現在再生中のアニメーションが全て停止するのを待ってから再生します")]Queue,
		}

		[System.Serializable]
		public class AnimationTarget
		{
			public Animation target;
			
			[CallFunction("~/DrawAnimationName", false), DisplayName("再生するアニメーション名")]
			public string animationName;
			
			[DisplayName("再生モード") , ShowNotIfProperty("target" , null)]
			public PlayMode mode;

			/// <summary>
			/// A target counts only when it has both an Animation and a non-empty clip name; other
			/// entries are skipped.
			/// </summary>
			public bool isValid{ get{return (null != target && !string.IsNullOrEmpty(animationName)) ;}}
		}

		[System.Serializable]
		public class NamedAnimationTarget
		{
			public string name;
			[DisplayName("ターゲット一覧")]
			public AnimationTarget[] list = new AnimationTarget[0];
		}

		[SerializeField, DisplayName("On Press")]
		private AnimationTarget[] m_OnPress = new AnimationTarget[0];
		[SerializeField, DisplayName("On Click")]
		private AnimationTarget[] m_OnClick = new AnimationTarget[0];
		[SerializeField, DisplayName("On Long Press")]
		private AnimationTarget[] m_OnLongPress = new AnimationTarget[0];
		[SerializeField, DisplayName("On Animation Event"), Tooltip("AnimationのイベントでOnAnimationEvent(string)を呼び出すようにしてください。\n引数に渡したstringと同じ名前のキーが存在すれば、関連付けられたアニメーションが再生されます。")]
		private NamedAnimationTarget[] m_OnAnimationEvent = new NamedAnimationTarget[0];

		private Dictionary<string, NamedAnimationTarget> m_OnAnimationEventData = new Dictionary<string, NamedAnimationTarget>();

		/// <summary>
		/// Static, so it applies to every instance: true makes OnButtonClick play the click list,
		/// false makes OnClick do so, and the other handler ignores the call.
		/// </summary>
		public static bool ClickEventIsOnButtonClick = true;

		public void OnBeforeSerialize()
		{
		}
		public void OnAfterDeserialize()
		{
			m_OnAnimationEventData.Clear();
			foreach(var loopList in m_OnAnimationEvent)
			{
				// When names are duplicated, the first entry is kept and each later one only logs
				// a warning.
				if(m_OnAnimationEventData.ContainsKey(loopList.name))
				{
					DWDebug.LogWarning("重複したキー名が存在します。name=" + loopList.name);
				}
				else
				{
					m_OnAnimationEventData.Add(loopList.name , loopList);
				}
			}
		}
		public static bool IsValid(AnimationTarget[] list)
		{
			// True when any entry is valid; an empty array gives false.
			foreach(var loopTarget in list)
			{
				if(true == loopTarget.isValid)
				{
					return true;
				}
			}
			return false;
		}
		// Use this for initialization
		private void Start ()
		{
		
		}
		
		private void OnPress (bool press)
		{
			if(enabled)
			{
				if (press)
				{
					InvokeAnimationTrigger(m_OnPress);
				}
			}
		}
		private void OnButtonClick()
		{
			if(enabled && ClickEventIsOnButtonClick)
			{
				InvokeAnimationTrigger(m_OnClick);
			}
		}
		private void OnClick()
		{
			if(enabled && !ClickEventIsOnButtonClick)
			{
				InvokeAnimationTrigger(m_OnClick);
			}
		}
		private void OnLongPress()
		{
			if(enabled)
			{
				InvokeAnimationTrigger(m_OnLongPress);
			}
		}
		private void OnAnimationEvent(string key)
		{
			if(enabled)
			{
				if(m_OnAnimationEventData.ContainsKey(key))
				{
					InvokeAnimationTrigger(m_OnAnimationEventData[key].list);
				}
			}
		}
		private void InvokeAnimationTrigger(AnimationTarget[] list)
		{
			if(enabled)
			{
				foreach(var loopTarget in list)
				{
					if(true == loopTarget.isValid)
					{
						switch(loopTarget.mode)
						{
						case PlayMode.Blend:
							loopTarget.target.Blend(loopTarget.animationName);
							break;
						case PlayMode.Queue:
							loopTarget.target.PlayQueued(loopTarget.animationName);
							break;
						// Covers Reset and any other value: a playing Animation is rewound,
						// sampled to apply its first-frame pose, and stopped before the clip
						// plays.
						default:
							if(loopTarget.target.isPlaying)
							{
								loopTarget.target.Rewind();
	                            loopTarget.target.Sample();
	                            loopTarget.target.Stop();
							}
							loopTarget.target.Play(loopTarget.animationName);
	                        break;
						}
					}
				}
			}
		}
	}
}
