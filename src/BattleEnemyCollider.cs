/*
 * Passes each collider entering this object's trigger to the callback set by SetData, if any.
 */
using UnityEngine;


public class BattleEnemyCollider : DWBehaviour
{
	private System.Action<Collider> m_Func = null;
	
	public BattleEnemyCollider()
	{
		
	}
	
	
	public void SetData(System.Action<Collider> func)
	{
		m_Func = func;
		return;
	}
	
	
	private void OnTriggerEnter(Collider other)
	{
		if (m_Func != null)
		{
			m_Func(other);
		}
		
		return;
	}
}
