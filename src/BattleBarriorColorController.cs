/*
 * Uses the grid attribute's enum value as an index into m_Colors and writes that color to the
 * target's shared material; out-of-range values change nothing.
 */
using UnityEngine;

public class BattleBarriorColorController : DWBehaviour 
{
	[DisplayName("属性別カラー")]
	[SerializeField]
	private Color[]		m_Colors;
	[DisplayName("ターゲット")]
	[SerializeField]
	private GameObject	m_Target;
	
	public void SetData( BattleType.EGridAttribute attr )
	{
		int att = (int)attr;
		if( att >= 0 && att < m_Colors.Length && (m_Target != null) ){
			m_Target.GetComponent<Renderer>().sharedMaterial.SetColor( "_ChangeColor", m_Colors[att] ); 
		}
	}
}
