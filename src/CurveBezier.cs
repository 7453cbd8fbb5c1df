/*
 * Moves this object's local position along a quadratic Bezier curve through three control points
 * over a fixed time, with pause support and optional per-frame and end callbacks. SetCurveInfo
 * copies the points and starts the clock, and Update evaluates the curve each frame until time
 * runs out.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// ２次ベジェ曲線
/// </summary>
public class CurveBezier : DWBehaviour
{
	private bool m_DoMove = false;
	private Vector3[] m_PtList;
	private float m_TakeSec;
	private float m_StartSec;
	private float tmpFloat;

	private System.Action<CurveBezier> m_UpdateFunc;
	private System.Action<GameObject> m_EndFunc;

	private bool m_Pause;

	public void Pause()
	{
		m_Pause = true;
	}
	
	public void Resume()
	{
		m_Pause = false;
	}
	
	/// <summary>
	/// _PtList length 3
	/// </summary>
	public void SetCurveInfo(Vector3[] _PtList, float _takeSec, System.Action<CurveBezier> updateFunc = null, System.Action<GameObject> func=null)
	{
		if (_PtList.Length != 3)
		{
			DWDebug.LogError("_PtList.Length : " + _PtList.Length);
		}

		this.m_PtList = new Vector3[3] {_PtList[0], _PtList[1], _PtList[2]};

		m_TakeSec = _takeSec;
		m_StartSec = Time.time;
		
		m_DoMove = true;

		m_UpdateFunc = updateFunc;
		m_EndFunc = func;
	}

	void Update()
	{
		if (false == m_DoMove)
		{
			return;
		}

		if(m_UpdateFunc != null) m_UpdateFunc(this);

		if(m_Pause) {
			// Each paused frame pushes the start time forward by that frame's length, which keeps
			// elapsed time frozen so the move resumes where it stopped. The update callback above
			// still runs while paused.
			m_StartSec += Time.deltaTime;
			return;
		}
		
		tmpFloat = (Time.time - m_StartSec) / m_TakeSec;
		if (1.0f < tmpFloat)
		{
			m_DoMove = false;
			tmpFloat = 1.0f;
		}


		transform.localPosition = m_PtList[0] * (1.0f - tmpFloat) * (1.0f - tmpFloat)
									 + m_PtList[1] * (1.0f - tmpFloat) * tmpFloat * 2.0f
									 + m_PtList[2] * tmpFloat * tmpFloat;
		if (tmpFloat < 1.0f)
		{
			return;
		}

		// On the finishing frame the position snaps exactly to the last point before the end
		// callback runs.
		if (false == m_DoMove)
		{
			transform.localPosition = m_PtList[2];
			if(m_EndFunc != null) m_EndFunc(gameObject);
		}
	}
}
