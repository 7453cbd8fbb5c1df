using UnityEngine;
using VelveRix;

/// <summary>
/// Asks Yes/No on the name just typed; the prefab's title and message stay.
/// </summary>
public class CmnNameInputConfirmDialog : CommonDialog
{
	[SerializeField]
	[DisplayName("名前ラベル")]
	private UILabel m_NameLabel;

	public void SetData(string name, OnButtonClickDelegate callback)
	{
		string message = (m_LabelMessage != null) ? m_LabelMessage.text : null;
		string title = (m_LabelTitle != null) ? m_LabelTitle.text : null;
		SetData(message, title, null, TextData.GetText(20000), TextData.GetText(20001), callback);
		m_NameLabel.SafeText(name);
	}
}
