/*
 * Wraps a unit icon for lists and party slots. SetData stores the unit and its party position,
 * draws the icon and level, and clears the selection, party and mask marks, which the owner then
 * sets through the write-only properties. Awake routes the inner icon's click and long press to
 * this component's own callbacks, and OnDragStart passes the stored unit to OnDragStartFunc.
 */
using System;
using UnityEngine;
using VelveRix;

/// <summary>
/// A unit icon with what lists and party slots show around it: level, selection, party and mask
/// marks, a badge count, and the "remove" slot. Its icon's click selects it, long press and drag
/// pass the unit on.
/// </summary>
public class CmnDetailUnitIcon : DWBehaviour
{
	public enum ViewType
	{
		eDefault,
		eUnitList,
		eFormation,
		eRemove,
		eRanking,
	}

	[SerializeField, DisplayName("ユニットアイコン")]
	private CmnUnitIcon m_Icon;
	[SerializeField, DisplayName("コライダ")]
	private BoxCollider m_UnitCollider;
	[SerializeField, DisplayName("ドラッグスクロール")]
	private UIDragScrollView m_DragScrollView;
	[SerializeField, DisplayName("レベルラベル")]
	private UILabel m_LevelLabel;
	[SerializeField, DisplayName("選択中オブジェクト")]
	private GameObject m_SelectObj;
	[SerializeField, DisplayName("編成中オブジェクト")]
	private GameObject m_PartyObj;
	[SerializeField, DisplayName("マスクオブジェクト")]
	private GameObject m_MaskObj;
	[SerializeField, DisplayName("外すオブジェクト")]
	private GameObject m_RemoveObj;

	private UnitData m_Unit = null;
	private int m_Index = -1;

	public Action<CmnDetailUnitIcon> OnSelectFunc;
	public Action<UnitData> OnLongPressFunc;
	public Action<UnitData> OnDragStartFunc;

	public CmnUnitIcon Icon { get { return m_Icon; } }
	public BoxCollider UnitCollider { get { return m_UnitCollider; } }
	public UIDragScrollView DragScrollView { get { return m_DragScrollView; } }
	public UnitData Unit { get { return m_Unit; } }
	/// <summary>パーティ内の位置（-1は位置なし）</summary>
	public int Index { get { return m_Index; } }
	public bool IsSelect { set { m_SelectObj.SafeActive(value); } }
	public bool IsParty { set { m_PartyObj.SafeActive(value); } }
	public bool IsMask { set { m_MaskObj.SafeActive(value); } }
	public int BadgeNum { set { if (m_Icon != null && m_Icon.Badge != null) { m_Icon.Badge.SetData(value); } } }

	/// <summary>
	/// A click reports this component rather than the unit, so the receiver can read Index and set
	/// the marks. The lambdas read the Func fields when they fire, so those fields may be assigned
	/// after Awake.
	/// </summary>
	private void Awake()
	{
		if (m_Icon != null)
		{
			m_Icon.OnClickFunc = (unit) => { if (OnSelectFunc != null) { OnSelectFunc(this); } };
			m_Icon.OnLongPressFunc = (unit) => { if (OnLongPressFunc != null) { OnLongPressFunc(unit); } };
		}
	}

	public void SetData(UnitData _unit, ViewType _view_type, int _index = -1, bool _is_leader = false)
	{
		m_Unit = _unit;
		m_Index = _index;
		bool is_remove = (_view_type == ViewType.eRemove);
		m_RemoveObj.SafeActive(is_remove);
		if (m_Icon != null)
		{
			// In remove mode the icon gets null instead of the unit, while m_Unit still holds the
			// unit that was passed in.
			m_Icon.SetData(is_remove ? null : _unit, UnitViewType.ICON, _is_leader);
		}
		bool has_unit = !is_remove && _unit != null && !_unit.IsEmpty;
		m_LevelLabel.SafeText(has_unit ? AppUtil.GetLevelText(_unit.Level) : string.Empty);
		// Each SetData turns all three marks off, so callers must set them after SetData, not
		// before.
		IsSelect = false;
		IsParty = false;
		IsMask = false;
	}

	private void OnDragStart()
	{
		if (OnDragStartFunc != null)
		{
			OnDragStartFunc(m_Unit);
		}
	}
}
