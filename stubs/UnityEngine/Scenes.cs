// Stand-in for the Unity engine (UnityEngine.SceneManagement): loading a scene by name.
using System.Linq;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	/// <summary>Scenes aren't written: loading one drops the roots not kept by DontDestroyOnLoad and adds a root named after
	/// the scene carrying the component "&lt;name&gt;Scene" where that class exists.</summary>
	public static class SceneManager
	{
		static Scene s_Active = new Scene { name = "" };
		public static Scene GetActiveScene() => s_Active;

		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName, mode);
		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation { m_Progress = 0.9f };
			void Try()
			{
				if (!op.allowSceneActivation) { EngineLoop.s_FrameStart.Add(Try); return; }
				Load(sceneName, mode);
				op.m_Done = true;
			}
			EngineLoop.s_FrameStart.Add(Try);
			return op;
		}

		static void Load(string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
				foreach (var go in EngineLoop.s_Objects.Where(g => g.transform.m_Parent == null && !g.m_Keep).ToArray())
					EngineLoop.DestroyNow(go);
			s_Active = new Scene { name = sceneName };
			var root = new GameObject(sceneName);
			var type = EngineLoop.FindType(sceneName + "Scene", typeof(MonoBehaviour));
			if (type != null) root.AddComponent(type);
		}

		internal static void Reset() => s_Active = new Scene { name = "" };
	}
}
