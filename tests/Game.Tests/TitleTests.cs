using System;
using System.Reflection;
using GameServer;
using UnityEngine;
using VelveRix;
using Xunit;
using Object = UnityEngine.Object;
using SceneManager = VelveRix.SceneManager;

/// <summary>
/// What scene files and prefabs hold and the engine stand-in doesn't write, for the jobs that start at Title: the first scene's
/// error dialog and global menu, each scene's UI panel and top menu link, and the dialog prefabs with their buttons (the
/// stand-in loads a prefab with the component named like it).
/// </summary>
public static class TitleStage
{
	public static void Start(string appUrl)
	{
		TestGame.Start(appUrl);
		GameObject error = Keep("ErrorDialog");
		error.AddComponent<ErrorDialog>();
		TestGame.Link(error.transform, Resources.Load<GameObject>("Prefabs/Common/CommonDialog"), "OnCreateLinkCommonDialog");
		var menu = new GameObject("GlobalMenu");
		menu.transform.SetParent(Keep("GlobalObject").transform, false);
		menu.AddComponent<GlobalMenu>();
	}

	public static int FreePort()
	{
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	static GameObject Keep(string name)
	{
		var go = new GameObject(name);
		Object.DontDestroyOnLoad(go);
		return go;
	}

	/// <summary>The next scene loaded gets its UI panel and its top menu: a link to the prefab menuName holding T.</summary>
	public static void NextScene<T>(string menuName) where T : AppMenuBase
	{
		SceneManager.PostLoadCallback.Add(args =>
		{
			Transform scene = SceneManager.CurrentScene.transform;
			var panel = new GameObject("UI Panel");
			panel.transform.SetParent(scene, false);
			TestGame.Inspect(SceneManager.CurrentScene, "m_2DPanel", panel.AddComponent<UIPanel>());
			var prefab = new GameObject(menuName);
			prefab.SetActive(false);
			prefab.transform.SetParent(scene, false);
			prefab.AddComponent<T>();
			TestGame.Link(scene, prefab, null);
		}, DelegatePriority.Normal, true);
	}

	/// <summary>Waits for the Title load now running and its first request; gives the top menu.</summary>
	public static TitleTopController AwaitTitle()
	{
		Assert.True(EngineLoop.RunUntil(() => "Title" == SceneManager.LoadingSceneName, 300), "no title load");
		NextScene<TitleTopController>("Title_Top_01");
		Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoading && !AppHttpRequest.IsRequesting, 3000), "title not loaded");
		return Object.FindObjectOfType<TitleTopController>();
	}

	public static TitleTopController Title()
	{
		AppSceneBase.Reboot();
		return AwaitTitle();
	}

	public static CommonDialog ErrorDialog()
	{
		Assert.True(EngineLoop.RunUntil(() => global::ErrorDialog.IsOpen, 3000), "no error dialog");
		return TestGame.Opened<CommonDialog>("CommonDialog");
	}

	/// <summary>Presses the dialog's button ("Yes", "No" or "Center"), giving it its buttons first if its prefab hasn't.</summary>
	public static void Press(CommonDialog dialog, string button)
	{
		const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
		var data = typeof(CommonDialog).GetField("m_Button" + button, any).GetValue(dialog);
		if (null == data.GetType().GetField("gameObject").GetValue(data))
		{
			TestGame.Buttons(dialog);
		}
		typeof(CommonDialog).GetMethod("OnButtonClick" + button).Invoke(dialog, null);
	}

	/// <summary>Runs press and frames until the app asks to quit.</summary>
	public static void Quits(Action press)
	{
		press();
		Assert.True(EngineLoop.RunUntil(() => Application.QuitRequested, 300), "no quit");
	}
}

public class Common_Maintenance_Dialog_01 : CommonMaintenanceDialog
{
	public string Message { get { return m_LabelMessage.text; } }

	protected override void Awake()
	{
		base.Awake();
		m_LabelMessage = gameObject.AddComponent<UILabel>();
		TestGame.Buttons(this);
	}
}

public class Common_TakeoveCode_Dialog_01 : CommonTransferCodeDialog
{
	public UIInput Input { get { return GetComponent<UIInput>(); } }
	public UIButton Yes { get { return m_ButtonYes.button; } }

	protected override void Awake()
	{
		TestGame.Inspect(this, "m_InputCode", gameObject.AddComponent<UIInput>());
		base.Awake();
		TestGame.Buttons(this);
	}
}

public class TitleTests
{
	public static void LogIn()
	{
		RuntimeData.UserID = 0;
		StartupLoginController.LoginSequence(HttpRequestManager.Instance, false);
		Assert.True(EngineLoop.RunUntil(() => 0 < RuntimeData.UserID && !AppHttpRequest.IsRequesting, 3000));
	}

	static bool Downloaded()
	{
		var param = AppSceneBase.CtrlParam as DownloadScene.DownloadSceneParam;
		return null != param && DownloadScene.Phase.Finish == param.currentPhase && !AppHttpRequest.IsRequesting;
	}

	[Fact]
	public void StartButton_DownloadsWhenTheServerHasNewerData_ElseGoesOn()
	{
		using (var server = new Server())
		{
			TitleStage.Start(server.Url);
			AccountManager.Load();
			MasterDataManager.ClearCache();
			TitleTopController top = TitleStage.Title();
			LogIn();

			TestGame.Click(top, "OnButtonClick");
			TitleStage.Press(TestGame.Message(), "Center");
			Assert.True(EngineLoop.RunUntil(Downloaded, 3000));
			Assert.Equal("Download", SceneManager.CurrentSceneName);

			// Up to date now: the start button goes on into the game.
			top = TitleStage.Title();
			TutorialManager.Initialize(RuntimeData.UserID);
			string next = TutorialManager.GetNextProgressSceneName();
			TestGame.Click(top, "OnButtonClick");
			Assert.True(EngineLoop.RunUntil(() => next == SceneManager.LoadingSceneName, 300));
		}
	}

	[Fact]
	public void Maintenance_ShowsItsMessage_AndOkAsksAgainUntilItIsOver()
	{
		using (var server = new Server())
		{
			TitleStage.Start(server.Url);
			AccountManager.Load();
			RuntimeData.UserID = 0;
			server.Maintenance = "back at noon";
			TitleStage.Title();
			Common_Maintenance_Dialog_01 dialog = TestGame.Opened<Common_Maintenance_Dialog_01>();
			Assert.Equal("back at noon", dialog.Message);

			server.Maintenance = "back at one";
			TitleStage.Press(dialog, "Yes");
			Assert.True(EngineLoop.RunUntil(() => dialog.IsOpen && "back at one" == dialog.Message, 300));

			// Over: the title wakes up and logs in again (a device with no account gets one).
			server.Maintenance = null;
			TitleStage.Press(dialog, "Yes");
			Assert.True(EngineLoop.RunUntil(() => 0 < RuntimeData.UserID && !AppHttpRequest.IsRequesting, 3000));
			Assert.False(dialog.IsOpen);

			// A maintenance that starts later is found by the start button.
			server.Maintenance = "back at two";
			TestGame.Click(Object.FindObjectOfType<TitleTopController>(), "OnButtonClick");
			Assert.Equal("back at two", TestGame.Opened<Common_Maintenance_Dialog_01>().Message);
		}
	}

	[Fact]
	public void CacheClear_DropsMasterDataAndAssets_AndDownloadsAgain()
	{
		using (var server = new Server())
		{
			TitleStage.Start(server.Url);
			AccountManager.Load();
			TitleTopController top = TitleStage.Title();
			LogIn();
			MasterDataManager.LoadAndSave(new MsgPack.ObjectPacker().Unpack<ResponseData_DownloadMasterData>(Resources.Load<TextAsset>("Dummy/DummyMasterData").bytes));
			Assert.True(EngineLoop.RunUntil(() => 0 < MasterDataManager.MasterVersion, 300));
			string asset = DWResources.AssetCacheDirectory + "old.unity3d";
			System.IO.Directory.CreateDirectory(DWResources.AssetCacheDirectory);
			System.IO.File.WriteAllText(asset, "old");

			TestGame.Click(top, "OnButtonClickClearCache");
			TitleStage.Press(TestGame.Message(), "Yes");
			Assert.True(EngineLoop.RunUntil(() => "Download" == SceneManager.LoadingSceneName, 300));
			Assert.Equal(0, MasterDataManager.MasterVersion);
			Assert.False(System.IO.File.Exists(asset));
			Assert.True(EngineLoop.RunUntil(Downloaded, 3000));
			Assert.True(0 < MasterDataManager.MasterVersion);
		}
	}
}
