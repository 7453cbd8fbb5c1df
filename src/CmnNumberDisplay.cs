/*
 * Shows an integer in a label with a color prefix, mark, optional zero padding and unit, and can
 * count toward a target over time. SetValue jumps straight to a number and stops any count.
 * SetTarget clamps the target to the inner maximum, then the view maximum, stores the gap and
 * duration, and picks up, down or stop. Update moves the float current value by a per-frame step
 * until it reaches the target, redrawing each frame and invoking CountFinishFunc once when it
 * stops. Value reports the clamped target at once, not the number on screen.
 */
using System;
using UnityEngine;

using VelveRix;

/// <summary>
/// コモン数字表示
/// </summary>
public class CmnNumberDisplay : DWBehaviour
{
    /// <summary>
    /// 動作状態
    /// </summary>
    public enum EViewState
    {
        /// <summary>
        /// eStop means idle; IsPlaying is true in eUp and eDown.
        /// </summary>
        eStop = 0,
        eUp,
        eDown,
    }

    [SerializeField]
    [DisplayName("表示上の最大値(0で無制限)")]
    [BeginGroup("設定(プログラムからも設定可)")]
    private int m_ViewMaxNum = 0;

    [SerializeField]
    [DisplayName("内部の最大値(0で無制限)")]
    private int m_InnerMaxNum = 0;

    [SerializeField]
    [DisplayName("記号(数値の前につく)")]
    private string m_Mark = string.Empty;

    [SerializeField]
    [DisplayName("単位(数値の後につく)")]
    [EndGroup]
    private string m_Unit = string.Empty;

    [SerializeField]
    [DisplayName("0埋め桁数(0で無制限)")]
    private int m_Digit = 0;

    [SerializeField]
    [DisplayName("表示ラベル")]
    private UILabel m_NumLabel = null;

    /// <summary>
    /// Final value, set at once by SetValue and SetTarget even while a count is still running.
    /// </summary>
    private int m_Value = 0;

    private Action m_CountFinishFunc = null;


    private int m_TargetValue = 0;
    /// <summary>
    /// Kept as float so small per-frame steps add up; the label shows it truncated to int.
    /// </summary>
    private float m_CurrentValue = 0;
    /// <summary>
    /// Absolute gap from the current value to the target, measured when SetTarget runs.
    /// </summary>
    private float m_SubValue = 0;
    private float m_Second = 0;
    private EViewState m_State = EViewState.eStop;

    /// <summary>
    /// Prepended as is before the mark.
    /// </summary>
    private string m_TextColor = string.Empty;

    public int ViewMaxNum
    {
        get { return m_ViewMaxNum; }
        set { m_ViewMaxNum = value; }
    }
    public int InnerMaxNum
    {
        get { return m_InnerMaxNum; }
        set { m_InnerMaxNum = value; }
    }
    public int Digit
    {
        get { return m_Digit; }
        set { m_Digit = value; }
    }
    public string Mark
    {
        get { return m_Mark; }
        set { m_Mark = value; }
    }
    public string Unit
    {
        get { return m_Unit; }
        set { m_Unit = value; }
    }

    /// <summary>
    /// 動いてるか
    /// </summary>
    public bool IsPlaying { get { return !(m_State == EViewState.eStop); } }

    /// <summary>
    /// 値
    /// </summary>
    public int Value { get { return m_Value; } }

    /// <summary>
    /// カウント終了時デリゲート
    /// </summary>
    public Action CountFinishFunc
    {
        set { m_CountFinishFunc = value; }
        get { return m_CountFinishFunc; }
    }

    /// <summary>
    /// テキストカラー
    /// </summary>
    public string TextColor
    {
        set { m_TextColor = value; }
        get { return m_TextColor; }
    }

    /// <summary>
    /// 数字変更
    /// </summary>
    /// <param name="_num"></param>
    public void SetValue(int _num)
    {
        m_State = EViewState.eStop;

        m_CurrentValue = _num;

        m_Value = _num;

        SetLabelText(_num);
    }

    
	//ターゲットセット
	public void SetTarget(int _target , float _sec = 1.0f )
	{
        // A max of 0 or less means no limit. Example: inner 999, view 99, target 1500 gives 999,
        // then 99.
        m_TargetValue = m_InnerMaxNum <= 0 || m_InnerMaxNum >= _target ? _target : m_InnerMaxNum;
        m_TargetValue = m_ViewMaxNum <= 0 || m_ViewMaxNum >= m_TargetValue ? m_TargetValue : m_ViewMaxNum;

        m_Value = m_TargetValue;

		// Measured from the current shown value, so a new target during a count continues from
		// where the display is.
		m_SubValue = m_TargetValue - m_CurrentValue;

        m_Second = ( _sec > 0.0f ) ? _sec : 1.0f;

        if (m_SubValue > 0)
		{
            m_State = EViewState.eUp;
		}
		else if(m_SubValue < 0)
		{
            m_State = EViewState.eDown;
        }
		else
		{
            m_State = EViewState.eStop;

            // With no gap the count is already done, so the callback runs inside SetTarget.
            if ((!IsPlaying) && (m_CountFinishFunc != null))
            {
                m_CountFinishFunc();
            }
        }

        // Made positive after its sign has chosen the direction.
        m_SubValue = Mathf.Abs(m_SubValue);
	}

    //アップデート
    void Update()
    {
        //動いてるかい？
        if (IsPlaying)
        {
            // Step is gap times deltaTime over seconds, so the count takes about m_Second seconds.
            // Example: 0 to 100 over 2 seconds at 0.02 seconds per frame moves 1 per frame.
            float number = m_SubValue * (Time.deltaTime / m_Second);//動く差分

            if (m_State == EViewState.eUp)
            {
                m_CurrentValue += number;

                // Rounds up, then snaps exactly to the target. Example: target 100 and current
                // 99.3 round up to 100 and stop.
                if( Mathf.CeilToInt( m_CurrentValue ) >= m_TargetValue)
                {
                    m_CurrentValue = m_TargetValue;
                    m_State = EViewState.eStop;
                }
            }
            else if (m_State == EViewState.eDown)
            {
                m_CurrentValue -= number;
                
                // Rounds down for counting down, then snaps to the target.
                if( Mathf.FloorToInt( m_CurrentValue ) <= m_TargetValue)
                {
                    m_CurrentValue = m_TargetValue;
                    m_State = EViewState.eStop;
                }
            }

            // The cast truncates toward zero.
            SetLabelText((int)m_CurrentValue);

            // Runs only in the frame the count stops, since IsPlaying is false afterwards and this
            // block is skipped.
            if ((!IsPlaying) && (m_CountFinishFunc != null))
            {
                m_CountFinishFunc();
            }
        }
    }

    /// <summary>
    /// ラベルのText設定
    /// </summary>
    private void SetLabelText(int _num)
	{
		if (m_NumLabel != null)
		{
            // Same clamps as SetTarget, so SetValue's numbers are limited as well.
            int num = m_InnerMaxNum <= 0 || m_InnerMaxNum >= _num ? _num : m_InnerMaxNum;
            num = m_ViewMaxNum <= 0 || m_ViewMaxNum >= num ? num : m_ViewMaxNum;

			// The D format pads with zeros: 3 digits and 7 give 007; longer numbers are not cut.
			string str_num = (m_Digit > 0) ? string.Format("{0:D" + m_Digit.ToString() + "}", num) : num.ToString();

            m_NumLabel.text = m_TextColor + m_Mark + str_num + m_Unit;
		}
	}
}
