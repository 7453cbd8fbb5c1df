using UnityEngine;

namespace VelveRix
{
	/// <summary>
	/// Passed to every handler of a scene change: the scene being changed to and the caller's parameter.
	/// </summary>
	public class SceneEventArgs
	{
		public SceneEventArgs(string sceneName, object param)
		{
			this.SceneName = sceneName;
			this.Param = param;
		}

		public string SceneName { get; private set; }
		public object Param { get; private set; }
	}
}
