/*
 * Shows exactly one of the left, right or center objects for the given direction; any other value
 * leaves all three as they were.
 */
using UnityEngine;
using VelveRix;

public class BattleStartTapController : DWBehaviour
{
	[DisplayName("左")]		[SerializeField]	private GameObject	m_ObjLeft;
	[DisplayName("右")]		[SerializeField]	private GameObject	m_ObjRight;
	[DisplayName("中央")]	[SerializeField]	private GameObject	m_ObjCenter;

	// 表示を行う
	public void SetData(BattleType.LR dir)
	{
		// Each case also turns off the other two objects, so a previous direction never stays
		// visible.
		switch(dir)
		{
		case BattleType.LR.eLeft:
			m_ObjLeft.SafeActive(true);
			m_ObjRight.SafeActive(false);
			m_ObjCenter.SafeActive(false);
			break;

		case BattleType.LR.eRight:
			m_ObjLeft.SafeActive(false);
			m_ObjRight.SafeActive(true);
			m_ObjCenter.SafeActive(false);
			break;

		case BattleType.LR.eCenter:
			m_ObjLeft.SafeActive(false);
			m_ObjRight.SafeActive(false);
			m_ObjCenter.SafeActive(true);
			break;
		}
	}
}
