using UnityEngine;

/// <summary>
/// シーン遷移の状態.
/// </summary>
public static class SceneLoadState
{
	/// <summary>
	/// Steps of a scene change in the order they run; None when no change is running.
	/// </summary>
	public enum StateType
	{
		None,
		PreFade,
		FadeOut,
		PreLoad,
		Load,
		PostLoad,
		FadeIn,
	}
}
