/*
 * Manages the character animations of a scene fade screen. Each animation prefab that finishes
 * loading is stored in a list, hidden, and only the first is shown right away if the fade is
 * active and nothing is playing. Every time the object is enabled, one stored animation is picked
 * at random, rewound and played, and its index is recorded so that OnDisable can hide it.
 */
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// シーンフェード(キャラアニメつき)の制御
/// </summary>
public class SceneFade03Controller : DWBehaviour {
	/** アニメ情報 */
	private struct AnimData {
		/** ゲームオブジェクト */
		public GameObject gameObject;
		/** アニメ */
		public UnityEngine.Animation animation;
	};
	/** 管理しているアニメ一覧 */
	private List<AnimData> m_CharaAnims = new List<AnimData>();
	/** 現在再生中のインデックス */
	private int m_CurrentPlayIndex = -1;


	// ------------------------------------
	// implement DWBehaviour members
	// ------------------------------------
	/** リンク生成コールバック(キャラアニメ) */
	private void OnCreateLinkCharaAnim(VelveRix.LinkPrefab linkPrefab, GameObject create)
	{
		// キャラアニメを生成したら一旦非アクティブ状態にして管理一覧に登録し
		// 自オブジェクトがアクティブ状態かつ1つも再生中のアニメがなければこのアニメを有効化して再生対象にする(初回のみ)

		AnimData animData = new AnimData();
		// The Animation is looked up on the created object or its children and may be null;
		// OnEnable checks for that.
		animData.gameObject = create;
		animData.animation = create.GetComponentInChildren<UnityEngine.Animation>();

		create.SafeActive(false);
		m_CharaAnims.Add(animData);

		// Only the first animation added while the object is active starts at once; later ones
		// stay hidden until OnEnable picks one.
		if (gameObject.activeSelf
		&&	0 > m_CurrentPlayIndex
		&&	1 == m_CharaAnims.Count) {
			animData.gameObject.SafeActive(true);
			m_CurrentPlayIndex = 0;
		}
	}
	/** 有効になった時に呼ばれる */
	private void OnEnable()
	{
		// 有効になったらランダムで１つ選んで再生
		if (0 < m_CharaAnims.Count) {
			// The upper bound is exclusive, so every stored animation can be picked.
			var index = Random.Range(0, m_CharaAnims.Count);
			var animData = m_CharaAnims[index];
			if (null != animData.animation) {
				// Rewinding first makes the animation start from the beginning on each fade, not
				// from where it stopped before.
				animData.animation.Rewind();
				animData.animation.Play();
			}
			m_CharaAnims[index].gameObject.SafeActive(true);
			m_CurrentPlayIndex = index;
		}
		else {
			// -1 marks that nothing is playing, which OnDisable's range check and the first-load
			// check both rely on.
			m_CurrentPlayIndex = -1;
		}
	}
	/** 無効になった時に呼ばれる */
	private void OnDisable()
	{
		// 再生中のアニメを非アクティブに
		if (0 <= m_CurrentPlayIndex && m_CurrentPlayIndex < m_CharaAnims.Count) {
			// Only the recorded animation is hidden, since at most one is shown at a time.
			m_CharaAnims[m_CurrentPlayIndex].gameObject.SafeActive(false);
		}
	}
}
