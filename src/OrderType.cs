/*
 * Sort direction: ascending is 0, descending is 1.
 */
using UnityEngine;

//****************************************************
/// <summary>
/// 並び順の定義
/// </summary>
//****************************************************
public enum OrderType
{
	ASCEND,
	DESCEND
}
