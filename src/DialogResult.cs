/*
 * Outcome of a dialog: OK is 0, Cancel is 1.
 */
using UnityEngine;

//****************************************************
/// <summary>
/// ダイアログ処理結果.
/// </summary>
//****************************************************
public enum DialogResult
{
	OK,
	Cancel
}
