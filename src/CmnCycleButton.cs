using UnityEngine;

/// <summary>
/// A button that steps through its choices in turn, wrapping at either end, shows the chosen
/// one's name and reports each choice to OnChangeFunc.
/// </summary>
public class CmnCycleButton : DWBehaviour
{
	[SerializeField]
	[DisplayName("選択名ラベル")]
	private UILabel m_NameLabel;

	private CycleData[] m_DataList = new CycleData[0];
	private int m_Index = 0;

	public System.Action<CycleData> OnChangeFunc;

	public void SetData(CycleData[] _data_list)
	{
		m_DataList = _data_list ?? new CycleData[0];
		m_Index = 0;
	}

	/// <summary>
	/// An index past either end wraps round.
	/// </summary>
	public void SetIndex(int _index)
	{
		if (m_DataList.Length <= 0)
		{
			return;
		}
		m_Index = ((_index % m_DataList.Length) + m_DataList.Length) % m_DataList.Length;
		CycleData data = m_DataList[m_Index];
		m_NameLabel.SafeText(data.name);
		if (OnChangeFunc != null)
		{
			OnChangeFunc(data);
		}
	}

	public void OnClickNext()
	{
		SetIndex(m_Index + 1);
	}

	public void OnClickPrev()
	{
		SetIndex(m_Index - 1);
	}

	public class CycleData
	{
		public int type;
		public string name;

		public CycleData(int _type, string _name)
		{
			type = _type;
			name = _name;
		}
	}
}
