/*
 * Extends the particle effect manager with five inspector-assigned parent objects, for scroll,
 * game, UI-overlay, non-effect 2D and background-scroll layers, each exposed read-only so callers
 * can parent spawned objects by layer.
 */
using UnityEngine;
using VelveRix;

public class BattleEffectManager : ParticleEffectManager {

	[DisplayName("スクロールエフェクト")]
	[SerializeField]
	private	GameObject			m_Scroll;
	public GameObject scrollParent{ get{ return m_Scroll;} }

	[SerializeField]
	[DisplayName("ゲームエフェクト")]
	private	GameObject			m_Game;
	public GameObject gameParent{ get{ return m_Game;} }

	[SerializeField]
	[DisplayName("UIエフェクト[UIの上に表示]")]
	private	GameObject			m_UI;
	public GameObject uiParent{ get{ return m_UI;} }

	[SerializeField]
	[DisplayName("2Dオブジェクト[エフェクト以外]")]
	private	GameObject			m_2D;
	public GameObject ui2DParent{ get{ return m_2D;} }


	[SerializeField]
	[DisplayName("背景スクロール")]
	private	GameObject			m_BG;
	public GameObject bgScrollParent{ get{ return m_BG;} }

}
