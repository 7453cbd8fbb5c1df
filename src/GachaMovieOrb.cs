/*
 * Shows one reveal orb. SetData always hides it and, for a non-null prize, sets the orb and effect
 * sprites by rarity. SetDepth raises both sprites' depth so the orbs layer in the controller's
 * order.
 */
using UnityEngine;

using VelveRix;

public class GachaMovieOrb : DWBehaviour {
	[DisplayName("オーブスプライト)")]
	[SerializeField]
	private UISprite m_OrbSprite;
	
	[SerializeField]
	[DisplayName("エフェクトスプライト)")]
	private UISprite m_OrbEffectSprite;
	
	private GachaPrizeData m_Prize;
	
	
	public void SetData(GachaPrizeData _prize)
	{
		m_Prize = _prize;
		this.gameObject.SafeActive(false);
		
		if (m_Prize == null) return;
		
		// スプライト変更
		if (m_OrbSprite != null)
		{
			AppUtil.ChangeGachaOrbSprite(m_OrbSprite,m_Prize.Master.rarity);
		}
		if (m_OrbEffectSprite != null)
		{
			AppUtil.ChangeGachaOrbEffectSprite(m_OrbEffectSprite,m_Prize.Master.rarity);
		}

	}
	
	/// <summary>
	/// 描画優先順位を設定する
	/// </summary>
	public void SetDepth(int _priority)
	{
		if (m_OrbSprite != null)
		{
			// Adds to the current depth instead of setting it, so repeated calls accumulate; each
			// priority step moves the orb up by 2.
			m_OrbSprite.depth += _priority*2;
		}
		if (m_OrbEffectSprite != null)
		{
			m_OrbEffectSprite.depth += _priority*2;
		}
	}

}
