using UnityEngine;
using VelveRix;
using System;

public class CmnGaugeGroup : DWBehaviour {
	
	/// <summary>
	/// ゲージステータス
	/// </summary>
	public enum EGaugeState {
		/// <summary>
		/// 停止中
		/// </summary>
		eStop, 
		/// <summary>
		/// 値増加
		/// </summary>
		eUp, 
		/// <summary>
		/// 値減少
		/// </summary>
		eDown,
	}
	
	[DisplayName( "記号(数値の前につく)" )]
	[SerializeField]
	[BeginGroup( "設定" )]
	[EndGroup()]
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

	[DisplayName( "セパレート表示用ラベル" )]
	[SerializeField]
	private UILabel m_SepValueLabel;
	[DisplayName( "パーセント表示用ラベル" )]
	[SerializeField]
	private UILabel m_RateLabel;
	[DisplayName( "残数表示用ラベル" )]
	[SerializeField]
	private UILabel m_SubValueLabel;
	[DisplayName( "プログレスバー" )]
	[SerializeField]
	private UIProgressBar m_ProgressBar;
	[DisplayName( "セパレート表示用カラーによる割合値" )]
	[SerializeField]
	private float m_TargetHpRate = 0.2f;
	[DisplayName( "セパレート表示用カラー変更有効無効" )]
	[SerializeField]
	private bool m_ChangeColorEnable = false;

	private string m_Fotmat = "D";
	
	/// <summary>
	/// 数値型を設定
	/// </summary>
	/// <param name="_current"></param>
	/// <param name="_max"></param>
	public void SetValue(float _current, float _max) {
		// A negative max becomes 0 and the current value is clamped into 0..max. Example: (150,
		// 100) is shown as 100/100.
		if(_max < 0) _max = 0;
		_current = Mathf.Clamp(_current, 0.0f, _max);
		// Setting State through the property fires the stop callback if an animation was still
		// running.
		State = EGaugeState.eStop;
		m_CurrentValue = _current;
		m_MaxValue = _max;
		ApplyValue(_current, _max);
	}
	/// <summary>
	/// 数値型を設定
	/// </summary>
	/// <param name="_current"></param>
	/// <param name="_max"></param>
	public void SetValue(int _current, int _max) {
		SetValue((float)_current, (float)_max);
	}
	
	private float m_CurrentValue = 0.0f;
	private float m_MaxValue = 0.0f;
	private float m_TargetValue = 0.0f;
	private float m_Second = 0.0f;
	private EGaugeState m_State;
	/// <summary>
	/// 再生ステート
	/// </summary>
	public EGaugeState State {
		get {
			return m_State;
		}
		private set {
			// The stop callback fires only on a change from playing to stopped, not when the state
			// is set to stop while already stopped.
			var tmp = IsPlaying;
			m_State = value;
			if(tmp == true && value == EGaugeState.eStop) {
				if(m_ProgressStopFunc != null) {
					m_ProgressStopFunc();
				}
			}
		}
	}
	
	/// <summary>
	/// 表示終了時に呼び出す関数
	/// </summary>
	private Action m_ProgressStopFunc;
	/// <summary>
	/// 表示終了時に呼び出す関数を取得・設定
	/// </summary>
	public Action ProgressStopFunc {
		get {
			return m_ProgressStopFunc;
		}
		set {
			m_ProgressStopFunc = value;
		}
	}
		
	/// <summary>
	/// 数値変更
	/// </summary>
	/// <param name="_target">変更後の数値</param>
	/// <param name="_max">TOP値</param>
	/// <param name="_sec">遷移にかかる秒数</param>
	public void SetTarget(float _target, float _max, float _sec = 1.0f) {
		if(_max < 0) _max = 0;
		_target = Mathf.Clamp(_target, 0.0f, _max);

		m_TargetValue = _target;
		m_MaxValue = _max;
		// A duration of 0 or less falls back to one second, so the divisor in Update is never
		// zero.
		m_Second = (_sec > 0.0f) ? _sec : 1.0f;
		if(_target > m_CurrentValue) {
			State = EGaugeState.eUp;
		} else if(_target < m_CurrentValue) {
			State = EGaugeState.eDown;
		} else {
			// Unlike the float display, a target equal to the current value does not fire the stop
			// callback unless an animation was running.
			State = EGaugeState.eStop;
		}
	}
	
	/// <summary>
	/// 数値変更
	/// </summary>
	/// <param name="_target">変更後の数値</param>
	/// <param name="_max">TOP値</param>
	/// <param name="_sec">遷移にかかる秒数</param>
	public void SetTarget(int _target, int _max, float _sec = 1.0f) {
		SetTarget((float)_target, (float)_max, _sec);
	}

	/// <summary>
	/// 数値型（単純な数値表記）の表記フォーマット
	/// 整数のToStringに渡す書式文字列
	/// </summary>
	/// <param name="_format"></param>
	public void SetFormat(string _format) {
		m_Fotmat = _format;
	}
	
	/// <summary>
	/// 実行中
	/// </summary>
	public bool IsPlaying {
		get {
			return m_State != EGaugeState.eStop;
		}
	}

	/// <summary>
	/// プログレスバーを表示する
	/// </summary>
	/// <param name="_enable">表示の有無</param>
	public void SetActiveProgressBar( bool _enable ) {
		m_ProgressBar.gameObject.SetActive( _enable );
	}

	private void Update() {
		if(IsPlaying) {
			// The step is based on the max, not the distance, so the bar moves at a fixed speed. A
			// full-range change takes m_Second seconds; shorter changes finish sooner. A max of 0
			// jumps to the target.
			float punish = (m_MaxValue > 0.0f) ? m_MaxValue * (Time.deltaTime / m_Second) : Mathf.Abs(m_TargetValue - m_CurrentValue);
			if(m_State == EGaugeState.eUp) {
				m_CurrentValue += punish;
				if(m_CurrentValue >= m_TargetValue) {
					m_CurrentValue = m_TargetValue;
					State = EGaugeState.eStop;
				}
			} else if(m_State == EGaugeState.eDown) {
				m_CurrentValue -= punish;
				if(m_CurrentValue <= m_TargetValue) {
					m_CurrentValue = m_TargetValue;
					State = EGaugeState.eStop;
				}
			}
			ApplyValue(m_CurrentValue, m_MaxValue);
		}
	}
	
	private void ApplyValue(float _current, float _max) {
		if(m_SepValueLabel != null) {
			// With a max of 0 this ratio is NaN, and NaN is never below the threshold, so the
			// label stays in the normal color.
			var tmpPercent = _current / _max;
			if( m_ChangeColorEnable == true && tmpPercent < m_TargetHpRate ) {
				// NGUI color tags show the current value in red, then switch back to white for
				// "/max", when the fill is below m_TargetHpRate.
				m_SepValueLabel.text = m_Mark + "[fe4647]" + ((int)_current).ToString( m_Fotmat ) + "[ffffff]/" + ((int)_max).ToString( m_Fotmat );
			} else {
				m_SepValueLabel.text = m_Mark + ((int)_current).ToString( m_Fotmat ) + "/" + ((int)_max).ToString( m_Fotmat );
			}
		}
		if(m_RateLabel != null) {
			// 0除算防止
			float rate = (_max > 0.0f) ? _current / _max : 1.0f;
			// The percent is truncated, not rounded. Example: 99.9% shows as 99%. A max of 0 shows
			// 100%.
			m_RateLabel.text = m_Mark + ((int)(rate * 100.0f)).ToString( m_Fotmat ) + "%";
		}
		if(m_SubValueLabel != null) {
			// With a max of 0, text 80908 is shown in place of the remaining count.
			m_SubValueLabel.text = (_max > 0.0f) ? m_Mark + ((int)(_max - _current)).ToString( m_Fotmat ) : TextData.GetText(80908);
		}
		if(m_ProgressBar != null) {
			if(_max > 0.0f) {
				m_ProgressBar.value = _current / _max;
			} else {
				// 0除算防止
				m_ProgressBar.value = 1.0f;
			}
		}
	}
}
