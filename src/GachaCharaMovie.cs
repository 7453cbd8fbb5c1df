using System;
using System.Collections;
using UnityEngine;
using VelveRix;

/// <summary>
/// Shows the unit a gacha prize brings: its picture and name, for as long as the animation
/// plays or until a tap skips it.
/// </summary>
public class GachaCharaMovie : DWBehaviour
{
	[SerializeField]
	[DisplayName("キャラテクスチャ")]
	private UITexture m_CharaTex;

	[SerializeField]
	[DisplayName("キャラ名ラベル")]
	private UILabel m_NameLabel;

	[SerializeField]
	[DisplayName("演出アニメーション")]
	private Animation m_Animation;

	private bool m_Skip = false;

	public IEnumerator MovieStart(GachaPrizeData _prize, Action _end_func)
	{
		m_Skip = false;
		UnitData unit = _prize.Unit;
		if (unit != null)
		{
			m_NameLabel.SafeText(unit.Master.name);
			if (m_CharaTex != null)
			{
				yield return AppUtil.ChangeUnitTexture(m_CharaTex, unit.ResourceName, UnitViewType.FULL, UnitExpressionType.OPEN_EYES);
			}
		}
		gameObject.SafeActive(true);
		if (m_Animation != null)
		{
			m_Animation.Play();
			while (m_Animation.isPlaying && !m_Skip)
			{
				yield return null;
			}
		}
		if (_end_func != null)
		{
			_end_func();
		}
	}

	public void OnClickSkip()
	{
		m_Skip = true;
	}
}
