/*
 * Wraps a single CmnUnitIcon. It stores a unit and shows it in ICON view, and passes collider
 * toggling through. Both do nothing until the Link callback has supplied the icon.
 */
using UnityEngine;
using VelveRix;


//-----------------------------------------------
/// <summary>
/// ユニット表示アイコン入れ物クラス
/// </summary>
public class CmnUnitStatusDisplay : DWBehaviour
{
	#region SerializeField

	//ユニットアイコン(Link)
	[DisplayName("ユニットアイコン(Link)"), SerializeField]CmnUnitIcon m_UnitIcon;

	#endregion
	#region Field
	
	//ユニットデータ
	private UnitData m_UnitData = null;

	#endregion

	#region Method

	public void SetData (UnitData _unit)
	{
		m_UnitData = _unit;

		if (m_UnitIcon != null) {
			m_UnitIcon.SetData (m_UnitData, UnitViewType.ICON);
		}
	}

	/// <summary>
	/// アイコンコライダーの切り替え
	/// </summary>
	/// <param name="flag">trueならON/falseならOFFへ</param>
	public void SetColliderEnable(bool flag)
	{
		if(m_UnitIcon != null) {
			m_UnitIcon.SetColliderEnable(flag);
		}
	}

	#endregion

	#region Callbacks
	/// <summary>
	/// Link prefab callback; the created object's CmnUnitIcon becomes the target of SetData and
	/// SetColliderEnable.
	/// </summary>
	public void OnCreateUnitIcon(LinkPrefab linkPrefab, GameObject create)
	{
		m_UnitIcon = create.GetComponent<CmnUnitIcon>();
	}

	#endregion
}
