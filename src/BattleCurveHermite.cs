/*
 * Moves this object's local position along a cubic Hermite curve between two end points with given
 * tangents, over a fixed time. SetCurveInfo turns the points and tangents into polynomial
 * coefficients and records the start time. Each Update turns elapsed time into a curve parameter,
 * reshapes it with the chosen easing, and evaluates the polynomial. Start creates the coefficient
 * array, so SetCurveInfo must not be called before Start has run.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// 変形エルミート曲線
/// </summary>
public class BattleCurveHermite : DWBehaviour
{
	private bool m_DoMove = false;
	/// <summary>
	/// Coefficients of P(t) = c0 + c1 t + c2 t² + c3 t³. At t=0 this gives the first end point and
	/// at t=1 the second.
	/// </summary>
	private Vector3[] m_CoefList;
	private float m_TakeSec;
	private float m_StartSec;
	private CurveType m_CurveType;
	private float tmpFloat;
	private System.Action<GameObject> m_EndFunc;

	public enum CurveType
	{
		LINEAR,
		QUADRATIC,
		CUBIC,
		CUBIC_PRIME
	}

	public bool moving
	{
		get { return m_DoMove; }
	}
	
	private float m_Slope = 0.5f;

	/// <summary>
	/// _endPtList length 2
	/// _tangentVecList length 2
	/// </summary>
	public void SetCurveInfo(Vector3[] _endPtList, Vector3[] _tangentVecList, CurveType type, float _takeSec, System.Action<GameObject> func=null)
	{
		// A wrong length is only logged; the code still goes on to read indices 0 and 1.
		if(_endPtList.Length != 2 || _tangentVecList.Length != 2)
		{
			DWDebug.LogError("Length : " + _endPtList.Length + " : " + _tangentVecList.Length);
		}
		
		m_CoefList[0] = _endPtList[0] * 1.0f;
		m_CoefList[1] = _tangentVecList[0] * 1.0f;
		m_CoefList[2] = _tangentVecList[0] * -2.0f + _tangentVecList[1] * -1.0f + _endPtList[0] * -3.0f + _endPtList[1] * 3.0f;
		m_CoefList[3] = _tangentVecList[0] * 1.0f + _tangentVecList[1] * 1.0f + _endPtList[0] * 2.0f  + _endPtList[1] * -2.0f;
		
		m_TakeSec = _takeSec;
		m_StartSec = Time.time;
		m_CurveType = type;
		
		m_DoMove = true;
		m_EndFunc = func;
	}

	private void Start()
	{
		m_CoefList = new Vector3[4];
		m_DoMove = false;
	}

	private void Update()
	{
		if (false == m_DoMove)
		{
			return;
		}

		tmpFloat = (Time.time - m_StartSec) / m_TakeSec;

		switch(m_CurveType)
		{
			case CurveType.LINEAR:
			break;
			
			case CurveType.QUADRATIC:
				tmpFloat *= tmpFloat;
				break;
			
			case CurveType.CUBIC:
				tmpFloat *= tmpFloat * tmpFloat;
				break;
			
			case CurveType.CUBIC_PRIME:
				// With the default slope 0.5 this is 2t³ − 3t² + 2t. It maps 0 to 0, 0.5 to 0.5
				// and 1 to 1, and its gradient at both ends is 3 − 2·slope = 2.
				tmpFloat = (4.0f - 4.0f * m_Slope) * Mathf.Pow(tmpFloat, 3) + (6.0f * m_Slope - 6.0f) * Mathf.Pow(tmpFloat, 2) + (3.0f - 2.0f * m_Slope) * tmpFloat;
				break;
		}
		
		// Completion is tested on the eased value, not on raw time. The end callback runs before
		// the clamped final position is written below.
		if (1.0f < tmpFloat)
		{
			m_DoMove = false;
			tmpFloat = 1.0f;
			if(m_EndFunc != null) m_EndFunc(gameObject);
		}

		this.transform.localPosition = m_CoefList[0] + m_CoefList[1] * tmpFloat +
		                               m_CoefList[2] * tmpFloat * tmpFloat +
		                               m_CoefList[3] * tmpFloat * tmpFloat * tmpFloat;
	}
}
