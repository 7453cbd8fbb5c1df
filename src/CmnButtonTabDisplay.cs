/*
 * A tab button that keeps a number and a click callback from SetData, and switches between two
 * child objects to show whether it is selected. OnClickButton only hands the number to the
 * callback and never changes the selection itself; the owner does that through SetActive, as
 * CmnRankingDialog.SelectRange does.
 */
using UnityEngine;

/// <summary>
/// A tab button: shows its selected or plain look and reports its number when pressed.
/// </summary>
public class CmnButtonTabDisplay : DWBehaviour
{
	[SerializeField]
	[DisplayName("選択中オブジェクト")]
	private GameObject m_ActiveObj;

	[SerializeField]
	[DisplayName("非選択オブジェクト")]
	private GameObject m_InactiveObj;

	[SerializeField]
	[DisplayName("タブ名ラベル")]
	private UILabel[] m_NameLabels = new UILabel[0];

	private int m_Number = -1;
	private bool m_IsActive = false;
	private System.Action<int> m_ClickFunc = null;

	public bool IsActive { get { return m_IsActive; } }

	public void SetData(int _number, string _name, System.Action<int> _click_func)
	{
		m_Number = _number;
		m_ClickFunc = _click_func;
		foreach (UILabel label in m_NameLabels)
		{
			label.SafeText(_name);
		}
	}

	public void SetActive(bool enable)
	{
		m_IsActive = enable;
		m_ActiveObj.SafeActive(enable);
		m_InactiveObj.SafeActive(!enable);
	}

	public void OnClickButton()
	{
		if (m_ClickFunc != null)
		{
			m_ClickFunc(m_Number);
		}
	}
}
