using UnityEngine;
using VelveRix;

/// <summary>
/// Payment selection for a holding-limit extension, showing the limit before and after.
/// </summary>
public class CmnPossessExtendDialog : CommonPaymentSelectDialog
{
	[SerializeField]
	[DisplayName("拡張前ラベル")]
	private UILabel m_BeforeLabel;

	[SerializeField]
	[DisplayName("拡張後ラベル")]
	private UILabel m_AfterLabel;

	public void SetData(Data data, int before_possess, int after_possess, OnDecideDelegate callback)
	{
		SetData(data, callback);
		m_BeforeLabel.SafeText(before_possess.ToString());
		m_AfterLabel.SafeText(after_possess.ToString());
	}
}
