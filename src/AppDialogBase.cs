/*
 * Animated dialog with a per-instance flag, hidden from the Inspector, that records prior use.
 */
using UnityEngine;
using VelveRix;

public class AppDialogBase : AnimationDialog
{
	/// <summary>
	/// 一度使用したかどうか
	/// </summary>
	[HideInInspector]
	public bool Used;
}
