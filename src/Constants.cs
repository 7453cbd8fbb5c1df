using UnityEngine;

/// <summary>
/// 定数.
/// </summary>
public static class Constants
{
	/// <summary>
	/// シーン名. Constants, so they can be used as case labels.
	/// </summary>
	public static class SceneName
	{
		public const string Startup = SceneNames.Startup;
		public const string Title = SceneNames.Title;
		public const string Download = SceneNames.Download;
		public const string Battle = SceneNames.Battle;
		public const string Result = SceneNames.Result;
		public const string Tutorial = SceneNames.Tutorial;
	}
}
