/*
 * Ways a unit can be drawn: full, icon, home icon, bust-up or super-deformed.
 */
using UnityEngine;

//****************************************************
/// <summary>
/// ユニットの見た目の種別.
/// </summary>
//****************************************************
public enum UnitViewType
{
	FULL,
	ICON,
	HOME_ICON,
	BUST_UP,
	SUPER_DEFORMED
}
