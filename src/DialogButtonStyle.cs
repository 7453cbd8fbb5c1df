/*
 * Button set a dialog shows: a yes/no pair, a single OK, or close.
 */
using UnityEngine;

//****************************************************
/// <summary>
/// ダイアログのボタンスタイル.
/// </summary>
//****************************************************
public enum DialogButtonStyle
{
	YesNo,
	OK,
	Close
}
