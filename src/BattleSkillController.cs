/*
 * Component whose SetData does nothing and which holds no state.
 */
#define DISABLE_SBC

using UnityEngine;
using VelveRix;

public class BattleSkillController : DWBehaviour
{
	public void SetData()
	{
	}
}
