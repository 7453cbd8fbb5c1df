// Stand-in for the engine player's launch (stubs/Player runs it; tests call it): the game server stand-in on a free
// loopback port, the first scene's persistent objects, the first scene of SceneSetting, then frames at the pace of real time.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using VelveRix;

namespace GameServer
{
	public class Launch : IDisposable
	{
		/// <summary>A prefab link of the first scene, set as the scene file sets it.</summary>
		class SceneLink : LinkPrefab
		{
			public void Set(string path, string callback)
			{
				m_LinkType = LinkType.Load;
				m_PrefabPath = path;
				m_CallbackName = callback;
			}
		}

		/// <summary>The game server stand-in (null in offline mode).</summary>
		public Server Server { get; private set; }

		/// <summary>Gets each scene change, each request with its response code, and each error dialog.</summary>
		public Action<string> Output = Console.WriteLine;

		public bool ErrorDialogOpened { get; private set; }

		string sceneName;

		public void Start(bool offline)
		{
			NetworkSetting.Instance.offlineMode = offline;
			if (!offline)
			{
				Server = new Server();
				Server.Log = line => Output("request " + line);
				NetworkSetting.UseNetworkInfo.appUrl = Server.Url;
			}
			Persistent(typeof(DWSystem), null, null);
			Persistent(typeof(HttpRequestManager), null, null);
			Persistent(typeof(ErrorDialog), "Prefabs/Common/CommonDialog", "OnCreateLinkCommonDialog");
			Persistent(typeof(ApplicationInitialize), "Prefabs/Common/ConnectingController", "OnCreateLinkConnecting");
			// A reboot into the first scene: a launch in a process that ran the game before starts afresh too.
			SceneManager.Reboot(SceneSetting.Instance.groups[0].scenes[0].name, FadeNames.None, null);
		}

		static void Persistent(Type type, string linkPath, string linkCallback)
		{
			var go = new GameObject(type.Name);
			go.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(go);
			go.AddComponent(type);
			if (null != linkPath)
			{
				var child = new GameObject("Link");
				child.transform.SetParent(go.transform, false);
				child.AddComponent<SceneLink>().Set(linkPath, linkCallback);
			}
			go.SetActive(true);
		}

		/// <summary>True once Title is current with its maintenance check answered (its menus are prefabs, not written).</summary>
		public bool AtTitle
		{
			get { return "Title" == SceneManager.CurrentSceneName && null != TitleScene.Param && null != TitleScene.Param.initResponseData; }
		}

		/// <summary>Runs frames for the given seconds (or until Title if asked, or a quit); returns whether Title was reached.</summary>
		public bool Run(float seconds, bool untilTitle)
		{
			var clock = Stopwatch.StartNew();
			for (int frame = 1; frame * EngineLoop.FrameDeltaTime <= seconds && !Application.QuitRequested; frame++)
			{
				EngineLoop.Step();
				if (!string.IsNullOrEmpty(SceneManager.CurrentSceneName) && sceneName != SceneManager.CurrentSceneName)
				{
					sceneName = SceneManager.CurrentSceneName;
					Output("scene " + sceneName);
				}
				if (ErrorDialog.IsOpen && !ErrorDialogOpened)
				{
					Output("error dialog open");
				}
				ErrorDialogOpened |= ErrorDialog.IsOpen;
				if (untilTitle && AtTitle)
				{
					break;
				}
				double ahead = frame * EngineLoop.FrameDeltaTime - clock.Elapsed.TotalSeconds;
				if (ahead > 0)
				{
					Thread.Sleep(TimeSpan.FromSeconds(ahead));
				}
			}
			return AtTitle;
		}

		public void Dispose()
		{
			Server?.Dispose();
		}
	}
}
