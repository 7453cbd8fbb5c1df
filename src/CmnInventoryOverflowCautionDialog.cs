/*
 * SetData keeps the Data and shows both holdings as "current/max". Each button closes the dialog
 * first and then runs its callback from the Data, skipping a null one.
 */
using System;
using UnityEngine;
using VelveRix;

/// <summary>
/// Warns that equipment or units are over their holding limit, with the counts held, and leads
/// to either extension or to organizing.
/// </summary>
public class CmnInventoryOverflowCautionDialog : AppDialogBase
{
	public class Data
	{
		public int current_equip_possess;
		public int max_equip_possess;
		public int current_unit_possess;
		public int max_unit_possess;
		public Action equip_extend;
		public Action unit_extend;
		public Action organize;
	}

	[SerializeField]
	[DisplayName("装備所持数ラベル")]
	private UILabel m_EquipPossessLabel;

	[SerializeField]
	[DisplayName("ユニット所持数ラベル")]
	private UILabel m_UnitPossessLabel;

	[SerializeField]
	[DisplayName("装備超過オブジェクト")]
	private GameObject m_EquipOverObj;

	[SerializeField]
	[DisplayName("ユニット超過オブジェクト")]
	private GameObject m_UnitOverObj;

	private Data m_Data;

	public void SetData(Data data)
	{
		m_Data = data;
		m_EquipPossessLabel.SafeText(data.current_equip_possess + "/" + data.max_equip_possess);
		m_UnitPossessLabel.SafeText(data.current_unit_possess + "/" + data.max_unit_possess);
		// A marker shows only when the count held is strictly over the limit: 120 of 100 shows
		// "120/100" and the marker, while 100 of 100 shows none.
		m_EquipOverObj.SafeActive(data.current_equip_possess > data.max_equip_possess);
		m_UnitOverObj.SafeActive(data.current_unit_possess > data.max_unit_possess);
	}

	/// <summary>
	/// SetData must run before any button is pressed, because m_Data is read here without a check.
	/// </summary>
	public void OnClickEquipExtend()
	{
		CloseAndRun(m_Data.equip_extend);
	}

	public void OnClickUnitExtend()
	{
		CloseAndRun(m_Data.unit_extend);
	}

	public void OnClickOrganize()
	{
		CloseAndRun(m_Data.organize);
	}

	public void OnClickClose()
	{
		Close();
	}

	private void CloseAndRun(Action action)
	{
		Close();
		if (action != null)
		{
			action();
		}
	}
}
