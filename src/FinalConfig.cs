using UnityEngine;
using VelveRix;

/// <summary>
/// 確定設定.
/// </summary>
public static class FinalConfig
{
	/// <summary>
	/// Priorities of scene change handlers; a lower value runs first.
	/// </summary>
	public enum SceneEventCallbackOrder
	{
		Higher = DelegatePriority.High,
	}
}
