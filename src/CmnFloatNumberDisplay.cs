/*
 * Shows a float on a UI label, with an optional mark before it and unit after it, either set at
 * once or counted toward a target over a number of seconds. SetTarget caps the target, publishes
 * it as Value at once and stores the distance and direction. Update then moves m_CurrentValue each
 * frame and redraws the label until it reaches the target. SetValue and SetLabel stop any running
 * count. CountFinishFunc runs when a count ends, or at once from SetTarget when there is nothing
 * to count.
 */
using UnityEngine;
using System;
using VelveRix;

/// <summary>
/// 小数型の数値表示
/// </summary>
public class CmnFloatNumberDisplay : DWBehaviour {
	/// <summary>
	/// 表示ステート
	/// </summary>
	public enum EViewState {
		/// <summary>
		/// 表示停止中
		/// </summary>
		eStop, 
		/// <summary>
		/// 数値増加
		/// </summary>
		eUp,
		/// <summary>
		/// 数値減少
		/// </summary>
		eDown,
	}

	[DisplayName( "表示上の最大値(0で無制限)" )]
	[BeginGroup( "設定(プログラムからも設定可)" )]
	[SerializeField]
	private float m_ViewMaxNum;
	/// <summary>
	/// 表示上の最大値を取得・設定
	/// </summary>
	public float ViewMaxNum {
		get {
			return m_ViewMaxNum;
		}
		set {
			m_ViewMaxNum = value;
		}
	}
	[DisplayName( "内部の最大値(0で無制限)" )]
	[SerializeField]
	private float m_InnerMaxNum;
	/// <summary>
	/// 内部取得値の最大値を取得・設定
	/// </summary>
	public float InnerMaxNum {
		get {
			return m_InnerMaxNum;
		}
		set {
			m_InnerMaxNum = value;
		}
	}
	[DisplayName( "小数点以下桁数(0で無制限)" )]
	[SerializeField]
	private int m_Digit;
	/// <summary>
	/// 小数点以下の桁数を取得・設定
	/// </summary>
	public int Digit {
		get {
			return m_Digit;
		}
		set {
			m_Digit = value;
		}
	}
	
	[DisplayName( "記号(数値の前につく)" )]
	[SerializeField]
	private string m_Mark = string.Empty;
	/// <summary>
	/// 記号を取得・設定
	/// </summary>
	public string Mark {
		get {
			return m_Mark;
		}
		set {
			m_Mark = value;
		}
	}
	[DisplayName( "単位(数値の後につく)" )]
	[EndGroup()]
	[SerializeField]
	private string m_Unit = string.Empty;
	/// <summary>
	/// 単位を取得・設定
	/// </summary>
	public string Unit {
		get {
			return m_Unit;
		}
		set {
			m_Unit = value;
		}
	}
	[DisplayName( "表示ラベル" )]
	[SerializeField]
	private UILabel m_NumLabel;
	
	/// <summary>
	/// 実行中
	/// </summary>
	public bool IsPlaying {
		get {
			return m_State != EViewState.eStop;
		}
	}
	
	private float m_Value;
	/// <summary>
	/// 現在の値を取得
	/// </summary>
	public float Value {
		get {
			return m_Value;
		}
	}

	private Action m_CountFinishFunc;
	/// <summary>
	/// 表示終了時に呼ばれる関数を取得・設定
	/// </summary>
	public Action CountFinishFunc {
		get {
			return m_CountFinishFunc;
		}
		set {
			m_CountFinishFunc = value;
		}
	}
	
	/// <summary>
	/// ラベルを直接更新する
	/// </summary>
	/// <param name="_text">ラベルの文字列</param>
	public void SetLabel(string _text) {
		// Stopping the count here keeps the next Update from overwriting this text.
		m_State = EViewState.eStop;
		if(m_NumLabel != null) {
			m_NumLabel.SafeText(_text);
		}
	}
	
	/// <summary>
	/// 数値を直接変更する
	/// </summary>
	/// <param name="_num">数値</param>
	public void SetValue(float _num) {
		m_State = EViewState.eStop;
		// m_CurrentValue is where the next SetTarget count starts, so the next count begins from
		// this number. The number is stored uncapped; only the label text is capped.
		m_CurrentValue = _num;
		m_Value = _num;
		SetLabelText(_num);
	}

	private float m_TargetValue;
	private float m_CurrentValue;
	private float m_SubValue;
	private float m_Second;
	private EViewState m_State;
	
	/// <summary>
	/// 数値変更スタート
	/// </summary>
	/// <param name="_target">変更後の数値</param>
	/// <param name="_sec">秒</param>
	public void SetTarget(float _target, float _sec = 1.0f) {
		// 値計算
		m_TargetValue = (m_InnerMaxNum > 0.0f) && (m_InnerMaxNum < _target) ? m_InnerMaxNum : _target;
		// The inner cap is applied first, then the view cap, and a cap of 0 or less is off.
		// Example: inner 100, view 50, target 80 gives 80, then 50.
		m_TargetValue = (m_ViewMaxNum > 0.0f) && (m_ViewMaxNum < m_TargetValue) ? m_ViewMaxNum : m_TargetValue;
		// Value reports the end value straight away, before the count has finished.
		m_Value = m_TargetValue;
		m_SubValue = m_TargetValue - m_CurrentValue;
		// A duration of zero or less falls back to one second, which also keeps Update from
		// dividing by zero.
		m_Second = (_sec > 0.0f) ? _sec : 1.0f;
		if(m_SubValue > 0.0f) {
			m_State = EViewState.eUp;
		} else if(m_SubValue < 0.0f) {
			m_State = EViewState.eDown;
		} else {
			// 数値の変更なし
			m_State = EViewState.eStop;
			// The state was just set to eStop, so IsPlaying is false and the callback fires
			// whenever one is set.
			if((IsPlaying == false) && (m_CountFinishFunc != null)) {
				m_CountFinishFunc();
			}
		}
		// The distance is kept as a magnitude; m_State holds the direction.
		m_SubValue = Mathf.Abs(m_SubValue);
	}
	
	private void Update() {
		if(IsPlaying) {
			// The step is a share of the whole distance, so any change takes about m_Second
			// seconds. Example: distance 10, 2 seconds, deltaTime 0.1 gives 0.5 per frame.
			float punish = m_SubValue * (Time.deltaTime / m_Second);
			if(m_State == EViewState.eUp) {
				m_CurrentValue += punish;
				// The count ends once the rounded-up value reaches the target, then snaps to it.
				// Example: target 10, current 9.2 gives ceil 10, so it ends at 10.
				if(Mathf.CeilToInt(m_CurrentValue) >= m_TargetValue) {
					m_CurrentValue = m_TargetValue;
					m_State = EViewState.eStop;
				}
			} else if(m_State == EViewState.eDown) {
				m_CurrentValue -= punish;
				// This mirrors the up case with a floor. Example: target 3, current 3.8 gives
				// floor 3, so it ends at 3.
				if(Mathf.FloorToInt(m_CurrentValue) <= m_TargetValue) {
					m_CurrentValue = m_TargetValue;
					m_State = EViewState.eStop;
				}
			}
			SetLabelText(m_CurrentValue);
			// The callback runs on the frame the count ends, after the label shows the final
			// value.
			if((IsPlaying == false) && (m_CountFinishFunc != null)) {
				m_CountFinishFunc();
			}
		}
	}
	
	private void SetLabelText(float _num) {
		if(m_NumLabel != null) {
			// The caps are applied again here, so numbers passed to SetValue above a cap still
			// display capped.
			float calcNum = ((m_InnerMaxNum > 0.0f) && (m_InnerMaxNum < _num)) ? m_InnerMaxNum : _num;
			calcNum = ((m_ViewMaxNum > 0.0f) && (m_ViewMaxNum < calcNum)) ? m_ViewMaxNum : calcNum;
			// Digit 0 or less uses the default ToString; otherwise it is fixed-point. Example:
			// Digit 2, 3.14159, mark "x", unit "%" gives "x3.14%".
			string str = ( m_Digit <= 0 ) ? calcNum.ToString() : string.Format( "{0:f" + m_Digit.ToString() + "}", calcNum );
			m_NumLabel.text = m_Mark + str + m_Unit;
		}
	}
}
