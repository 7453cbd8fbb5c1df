/*
 * Passes the trigger-enter events of its own collider to the callback set by SetData, and ignores
 * them when none is set.
 */
using System;
using UnityEngine;

public class BattleLineCollider : DWBehaviour
{
	private Action<Collider> m_FuncTriggerEnter;

	public void SetData(Action<Collider> triggerEnter)
	{
		m_FuncTriggerEnter = triggerEnter;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (m_FuncTriggerEnter != null)
		{
			m_FuncTriggerEnter(other);
		}
	}
}
