/*
 * Integer fade data IDs; None is 0 and the common fades run 1 to 3, one ID each.
 */
using UnityEngine;

//****************************************************
/// <summary>
/// フェードデータ名.
/// </summary>
//****************************************************
public static class FadeNames
{
	public const int None				= 0;

	public const int Common_BlackFade_01= 1;
	public const int Common_SceneFade_02= 2;
	public const int Common_SceneFade_03= 3;
}
