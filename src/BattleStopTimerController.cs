/*
 * Fades the panel's widgets in or out through the "_Range" material value. Open and Close only
 * pick the direction. Each Update moves m_Rate by 0.2 and clamps it, so a full fade from 0 to 1
 * takes five frames. Calling Close during an Open reverses from the current rate.
 */
using UnityEngine;
using VelveRix;

public class BattleStopTimerController : DWBehaviour
{
	private UIPanel m_Panel;
	private bool m_OpenEnable;
	private bool m_CloseEnable;
	private float m_Rate;

	public void Awake()
	{
		m_Panel = GetComponent<UIPanel>();
	}

	// フェードON
	public void Open()
	{
		m_OpenEnable = true;
		m_CloseEnable = false;
	}

	// フェードOFF
	public void Close()
	{
		m_OpenEnable = false;
		m_CloseEnable = true;
	}

	public void Update()
	{
		// フェードON
		if(m_OpenEnable)
		{
			m_Rate += 0.2f;
			if(m_Rate >= 1.0f)
			{
				m_Rate = 1.0f;
				m_OpenEnable = false;
			}

			SetWidgetRange(m_Rate);
		}
		// フェードOFF
		else if(m_CloseEnable)
		{
			m_Rate -= 0.2f;
			if(m_Rate <= 0)
			{
				m_Rate = 0;
				m_CloseEnable = false;
			}

			SetWidgetRange(m_Rate);
		}
	}

	// alpha値設定
	private void SetWidgetRange(float rate)
	{
		for(int i = 0; i < m_Panel.widgets.Count; i++)
		{
			UIWidget w = m_Panel.widgets[i];
			// Only visible widgets that have vertices and a material get the value.
			if(w.isVisible && w.hasVertices && w.material != null)
			{
				w.material.SetFloat("_Range", rate);
			}
		}

		// The panel is marked dirty and refreshed after each step so the new value is drawn.
		m_Panel.SetDirty();
		m_Panel.Refresh();
	}
}
