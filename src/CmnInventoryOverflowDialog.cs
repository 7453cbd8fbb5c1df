/*
 * SetData turns on only the type object at the OverflowType's position and shows the count as
 * "current/max". It shows the sortie button only when a sortie action is given, and keeps all
 * three actions. Each button closes the dialog and then runs its action, skipping a null one.
 */
using System;
using UnityEngine;
using VelveRix;

/// <summary>
/// Tells that the holdings are full, with the count held, and leads to organizing, to the
/// extension, or (when given) to a sortie.
/// </summary>
public class CmnInventoryOverflowDialog : AppDialogBase
{
	public enum OverflowType
	{
		Present,
	}

	[SerializeField]
	[DisplayName("種類別オブジェクト(OverflowType順)")]
	private GameObject[] m_TypeObjs = new GameObject[0];

	[SerializeField]
	[DisplayName("所持数ラベル")]
	private UILabel m_PossessLabel;

	[SerializeField]
	[DisplayName("出撃ボタン")]
	private GameObject m_SortieButton;

	private Action m_OrganizeAction;
	private Action m_ExtendAction;
	private Action m_SortieAction;

	public void SetData(OverflowType type, int current_slot_num, int slot_max, Action organize_action, Action extend_action, Action sortie_action)
	{
		// With the single type Present (0), only m_TypeObjs[0] is turned on and any other objects
		// are turned off.
		for (int i = 0; i < m_TypeObjs.Length; i++)
		{
			m_TypeObjs[i].SafeActive(i == (int)type);
		}
		m_PossessLabel.SafeText(current_slot_num + "/" + slot_max);
		m_SortieButton.SafeActive(sortie_action != null);
		m_OrganizeAction = organize_action;
		m_ExtendAction = extend_action;
		m_SortieAction = sortie_action;
	}

	public void OnClickOrganize()
	{
		CloseAndRun(m_OrganizeAction);
	}

	public void OnClickExtend()
	{
		CloseAndRun(m_ExtendAction);
	}

	public void OnClickSortie()
	{
		CloseAndRun(m_SortieAction);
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
