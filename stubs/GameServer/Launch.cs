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
			foreach (Type type in new[] { typeof(DWSystem), typeof(HttpRequestManager), typeof(ErrorDialog), typeof(ApplicationInitialize) })
			{
				var go = new GameObject(type.Name);
				UnityEngine.Object.DontDestroyOnLoad(go);
				go.AddComponent(type);
			}
			UnityEngine.SceneManagement.SceneManager.LoadScene(SceneSetting.Instance.groups[0].scenes[0].name);
		}

		/// <summary>True once Title is current, loaded and waits on no request.</summary>
		public bool AtTitle
		{
			get { return SceneManager.CurrentSceneName == "Title" && !SceneManager.IsLoading && !AppHttpRequest.IsRequesting; }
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
