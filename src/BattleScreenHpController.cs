/*
 * Drives a screen overlay from HP: SetHpRate turns HP below a threshold into a 0–1 "_Dying_Alpha"
 * value on the shared material, and SetDamage restarts the current Animator state on a hit.
 */
using UnityEngine;
using VelveRix;

public class BattleScreenHpController : DWBehaviour
{
	[DisplayName("HP割合以下でエフェクト(0.0f～1.0f)")]	[SerializeField]	private float m_TargetHpRate = 0.2f;

	[System.NonSerialized]
	public Animator	animator;		// アニメーション取得用

	private Renderer render;

	public void Awake()
	{
		render = GetComponent<Renderer>();
		animator = GetComponent<Animator>();
	}

	// ボール当たった時
	public void SetDamage()
	{
		AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
		// Replays the current layer-0 state from normalized time 0, so repeated hits restart the
		// effect.
		animator.Play(info.fullPathHash, -1, 0);
	}

	// HP割合設定
	public void SetHpRate(float hpRate)
	{
		// (hpRate -	0	) / (m_TargetHpRate -	0	)
		//  (Value - min_value) / (max_value   - min_value)
		float value = 0f;
		// With a threshold of 0.2 and hpRate 0.05, the value is 1 - 0.05/0.2 = 0.75. HP at or
		// above the threshold, or a threshold of 0, gives 0, and negative HP is clamped to 1.
		if(hpRate < m_TargetHpRate && m_TargetHpRate > 0f) value = 1f - (hpRate - 0f) / (m_TargetHpRate - 0f);
		if(value < 0f) value = 0f;
		else if(value > 1f) value = 1f;

		// Writing to sharedMaterial changes every renderer that uses this material.
		render.sharedMaterial.SetFloat("_Dying_Alpha", value);
	}
}
