/*
 * A badge made of a sprite and a label that share one alpha, which can be set directly, toggled,
 * or faded frame by frame.
 */
using UnityEngine;
using System.Collections;
using VelveRix;

public class CmnFadeBadge : DWBehaviour
{
	[SerializeField]
	[DisplayName("スプライト")]
	private UISprite m_Sprite;
	[SerializeField]
	[DisplayName("ラベル")]
	private UILabel m_Label;

	public string text
	{
		set
		{
			m_Label.SafeText(value);
		}
	}
	public float alpha
	{
		set
		{
			m_Sprite.alpha	= value;
			m_Label.alpha	= value;
		}
	}
	public bool visible
	{
		set
		{
			alpha = value ? 1.0f : 0.0f;
		}
	}

	public IEnumerator FadeInCoroutine()
	{
		float _alpha = 0f;
		// Steps 0.05 per frame. The last alpha written is the final step below 1, not 1 itself;
		// likewise the fade-out never writes 0.
		while(_alpha < 1f)
		{
			alpha = _alpha;
			yield return null;
			_alpha += 0.05f;
		}
	}
	public IEnumerator FadeOutCoroutine()
	{
		float _alpha = 1f;
		while(_alpha > 0f)
		{
			alpha = _alpha;
			yield return null;
			_alpha -= 0.05f;
		}
	}
}
