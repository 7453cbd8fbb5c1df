/*
 * Role of a dialog button: positive, negative, neutral, or disabled; values run 0 to 3.
 */
using UnityEngine;

//****************************************************
/// <summary>
/// ダイアログのボタン分類.
/// </summary>
//****************************************************
public enum DialogButtonCategory
{
    Positive,
    Negative,
    Neutral,
    Disable,
}
