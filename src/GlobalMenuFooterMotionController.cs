/*
 * Plays one randomly chosen footer motion at a time. Link prefabs register on awake, Create
 * instantiates them, and each created motion is stored hidden. Update hides the current motion
 * once its Animation stops. When none is playing and more than the interval has passed since the
 * last start, it rewinds, plays and shows a random motion.
 */
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

/// <summary>グローバルメニューフッターモーション処理</summary>
public class GlobalMenuFooterMotionController : DWBehaviour, IAwakeLinkPrefabListener {

	#region インスペクタ設定項目

	[SerializeField, DisplayName("モーション再生間隔(秒)")]
	private float m_MotionPlayIntervalSec					= 70.0f;

	#endregion

	#region 構造体、列挙体

	private struct MotionPrefab {
		public GameObject		gameObject;
		public Animation		animation;
	}

	#endregion

	#region パブリックメソッド

	/// <summary>Prefabの構築</summary>
	public void Create() {
		foreach(LinkPrefab _link in m_LinkPrefabs) {
			_link.Create(null);
		}
	}

	/// <summary>Prefabの削除</summary>
	public void Clear() {
		foreach(LinkPrefab _link in m_LinkPrefabs) {
			foreach(Transform _child in _link.transform) {
				Destroy(_child.gameObject);
			}
		}
		m_MotionPrefabs.Clear();
		// Returns to idle so Update does not index into the emptied list.
		m_CurrentMotionIndex = -1;
	}

	#endregion

	#region IAwakeLinkPrefabListenerインターフェース
	
	public void OnAwakeLinkPrefab(LinkPrefab linkPrefab) {
		m_LinkPrefabs.Add(linkPrefab);
	}
	
	#endregion

	#region リンクイベント
	
	private void OnCreateLinkMotion(LinkPrefab linkPrefab, GameObject create) {
		MotionPrefab prefab				= new MotionPrefab();
		prefab.gameObject				= create;
		prefab.animation				= create.GetComponentInChildren<Animation>();
		create.SetActive(false);
		m_MotionPrefabs.Add(prefab);
	}
	
	#endregion

	#region MonoBehaviourイベント

	private void Update() {
		int count	= m_MotionPrefabs.Count;
		if (0 < count) {
			if (0 <= m_CurrentMotionIndex && m_CurrentMotionIndex < count) {
				bool not_playing = true;
				MotionPrefab current = m_MotionPrefabs[m_CurrentMotionIndex];
				if (current.animation != null) {
					// A motion without an Animation counts as finished on the next Update after it
					// starts.
					not_playing = !current.animation.isPlaying;
				}
				if (not_playing) {
					MotionPrefab finished = m_MotionPrefabs[m_CurrentMotionIndex];
					finished.gameObject.SafeActive(false);
					m_CurrentMotionIndex = -1;
				}
			} else {
				// The interval counts from the previous start, not from when that motion ended.
				if (Time.time - m_LastMotionPlayTime > m_MotionPlayIntervalSec) {
					// The int overload of Random.Range excludes the upper bound, so index runs
					// from 0 to count - 1.
					int index = Random.Range(0, count);
					MotionPrefab selected = m_MotionPrefabs[index];
					Animation m_animation = selected.animation;
					if(m_animation != null) {
						m_animation.Rewind();
						m_animation.Play();
					}
					m_MotionPrefabs[index].gameObject.SafeActive(true);
					m_CurrentMotionIndex = index;
					m_LastMotionPlayTime = Time.time;
				}
			}
		}
	}

	#endregion

	#region Coローカル

	private List<LinkPrefab>			m_LinkPrefabs				= new List<LinkPrefab>();
	private List<MotionPrefab>			m_MotionPrefabs				= new List<MotionPrefab>();

	private int							m_CurrentMotionIndex		= -1;
	/// <summary>
	/// Set far in the past so the first motion plays on the first idle Update; Time.time + 1000
	/// already exceeds the 70-second default.
	/// </summary>
	private float						m_LastMotionPlayTime		= -1000;

	#endregion
}
