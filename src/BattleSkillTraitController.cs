/*
 * Sets the skill-type icon sprite from a skill-type number through AppUtil, and does nothing when
 * no icon is assigned.
 */
#define DISABLE_SBC

using UnityEngine;
using VelveRix;

public class BattleSkillTraitController : DWBehaviour
{
	[DisplayName("スキルタイプアイコン")]	[SerializeField]	private UISprite	m_SkillTypeIcon;

	public void SetData(int skill_type)
	{
		if(m_SkillTypeIcon != null) AppUtil.ChangeSkillTypeSprite(m_SkillTypeIcon, skill_type);
	}
}
