using UnityEngine;
using VelveRix;

/// <summary>
/// Shows a number before and after a change, with a close button.
/// </summary>
public class CmnNumberConfirmationDialog : CommonDialog
{
	[SerializeField]
	[DisplayName("変更前ラベル")]
	private UILabel m_BeforeLabel;

	[SerializeField]
	[DisplayName("変更後ラベル")]
	private UILabel m_AfterLabel;

	public void SetData(string title, string message, int before, int after, OnButtonClickDelegate callback)
	{
		SetData(message, title, null, DialogButtonCategory.Neutral, TextData.GetText(20004), callback);
		m_BeforeLabel.SafeText(before.ToString());
		m_AfterLabel.SafeText(after.ToString());
	}
}
