using System.Collections.Generic;
using GameServer;
using UnityEngine;
using VelveRix;
using Xunit;
using SceneManager = VelveRix.SceneManager;

namespace JobTestPrefabs
{
	/// <summary>Prefabs the Home and Menu scenes load by path; the stand-in gives a loaded prefab the component named like it.</summary>
	public class Home_LoginBonus_01 : HomeLoginBonusDialog { }
}

/// <summary>What the Home and present box tests share: master data as the download loads it, and a scene built as its asset holds it.</summary>
public static class JobTestScene
{
	public static void LoadMaster(ConstantMaster[] constants, ItemMaster[] items = null)
	{
		var md = new ResponseData_DownloadMasterData { current_master_version = MasterDataManager.MasterVersion + 1 };
		md.constant = constants;
		md.item = items;
		// The leader of the dummy answers and the default equipment it wears.
		md.unit = new[] { new UnitMaster { item_id = 40000101, category = 401, default_weapon_id = 51100011, default_protector_id = 51100021 } };
		md.equip = new[] { new EquipMaster { item_id = 51100011, category = 501 }, new EquipMaster { item_id = 51100021, category = 502 } };
		TestGame.LoadMaster(md);
	}

	/// <summary>Makes the scene's root with its UI root, 2D panel and menu, and last the scene component, which wakes and
	/// runs as a scene the engine loaded.</summary>
	public static T Build<T>(string name, GameObject menu) where T : AppSceneBase
	{
		Object.DontDestroyOnLoad(new GameObject("GlobalMenu").AddComponent<GlobalMenu>().gameObject);
		var root = new GameObject(name);
		var ui = new GameObject("UI Root");
		ui.AddComponent<UIRoot>();
		ui.transform.SetParent(root.transform, false);
		var panel = new GameObject("2D") { layer = LayerMask.NameToLayer("2D") };
		panel.AddComponent<UIPanel>();
		panel.transform.SetParent(ui.transform, false);
		menu.transform.SetParent(panel.transform, false);
		return root.AddComponent<T>();
	}
}

public class HomeTests
{
	[Fact]
	public void HomeInit_SetsMoneyStaminaAndBadges_ShowsTheLoginBonus_AndRetiresTheInterruptedBattle()
	{
		using (var server = new Server())
		{
			var requests = new List<string>();
			server.Log = requests.Add;
			TestGame.Start();
			JobTestScene.LoadMaster(new[] { new ConstantMaster { name = ConstantNameType.STAMINA_RECOVER_INTERVAL, value = "300" } });
			RuntimeData.UserID = 6001;
			TutorialManager.Initialize(RuntimeData.UserID);
			var finish = TutorialManager.SaveProgress(MainTutorialProgress.FINISH, false);
			while (finish.MoveNext()) { }
			SaveDataAccessor<SDBattleData>.Load();
			SaveDataAccessor<SDBattleData>.Data.m_Ver = SDBattleData.VER;
			SaveDataAccessor<SDBattleData>.Data.m_Enable = true;
			PlayerPrefs.DeleteKey("Territory_Dummy_LoginBonusCheck");

			// The answer the scene change to Home gets (offline, from the dummy); the news were seen today, and the popups this
			// test doesn't close are left out.
			var home = TestGame.Send<ResponseData_HomeInit>(APINames.HOME_INIT, new RequestData_HomeInit());
			SaveDataAccessor<SDUserData>.Load();
			SaveDataAccessor<SDUserData>.Data.user.lastInfomationOpenDay = int.Parse(RuntimeData.CurrentTime.ToString("yyyyMMdd"));
			home.short_ranking_last_result = null;
			home.ranking_event_data_list = null;
			AppSceneBase.CtrlParam = new HomeScene.HomeSceneParam { initResponseData = home };
			var top = new GameObject("Home_Top_01");
			top.AddComponent<HomeTopController>();
			JobTestScene.Build<HomeScene>("Home", top);
			Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoading, 300));

			Assert.Equal(12345, RuntimeData.GameMoney);
			Assert.Equal(678, RuntimeData.FreeVMoney);
			Assert.Equal(40, RuntimeData.CurrentStamina);
			Assert.Equal(50, RuntimeData.MaxStamina);
			Assert.Equal(1, RuntimeData.PresentBoxBadgeNum);
			Assert.Equal(3, RuntimeData.NewsBadgeNum);
			Assert.True(top.activeSelf);
			HomeLoginBonusDialog bonus = null;
			Assert.True(EngineLoop.RunUntil(() => null != (bonus = Object.FindObjectOfType<HomeLoginBonusDialog>()) && bonus.IsOpen, 100));

			// After the login bonus the interrupted battle is offered; ending it retires on the server and opens the quest
			// list of the battle's type.
			NetworkSetting.Instance.offlineMode = false;
			NetworkSetting.UseNetworkInfo.appUrl = server.Url;
			bonus.Close();
			CommonDialog comeback = null;
			Assert.True(EngineLoop.RunUntil(() => null != (comeback = Object.FindObjectOfType<CommonDialog>()) && comeback.IsOpen, 100));
			comeback.OnButtonClickNo();
			Assert.True(EngineLoop.RunUntil(() => "Quest" == SceneManager.LoadingSceneName, 3000));
			Assert.Contains("battle/Retire/ 1", requests);
			// The change asks for the force quest list; its answer is waited for before the server goes.
			Assert.True(EngineLoop.RunUntil(() => requests.Contains("quest/ForceQuestList/ 1"), 3000));
			EngineLoop.RunUntil(() => !AppHttpRequest.IsRequesting, 300);
			Assert.Equal(2, ((QuestScene.QuestSceneParam)AppSceneBase.CtrlParam).quest_type);
		}
	}

	[Fact]
	public void ANewAccountsHome_OpensOnTheServersAnswer()
	{
		using (var server = new Server())
		{
			TestGame.Start(server.Url);
			JobTestScene.LoadMaster(new[] { new ConstantMaster { name = ConstantNameType.STAMINA_RECOVER_INTERVAL, value = "300" } });
			var errors = new List<string>();
			System.Action<LogType, string> logged = (type, text) => { if (LogType.Exception == type) errors.Add(text); };
			Debug.Logged += logged;
			try
			{
				// A new account has no bonus, telop or battle to resume: only its user record.
				AppSceneBase.CtrlParam = new HomeScene.HomeSceneParam { initResponseData = TestGame.Send<ResponseData_HomeInit>(APINames.HOME_INIT, new RequestData_HomeInit()) };
				var top = new GameObject("Home_Top_01");
				top.AddComponent<HomeTopController>();
				JobTestScene.Build<HomeScene>("Home", top);
				Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoading, 300));
				Assert.True(top.activeSelf);
			}
			finally
			{
				Debug.Logged -= logged;
			}
			Assert.Empty(errors);
		}
	}

	[Fact]
	public void Stamina_RecoversAPointEachInterval_UpToTheMaximum()
	{
		TestGame.Start();
		JobTestScene.LoadMaster(new[] { new ConstantMaster { name = ConstantNameType.STAMINA_RECOVER_INTERVAL, value = "300" } });
		RuntimeData.LastResponseServerTime = 1000000;
		int now = RuntimeData.CurrentTimestamp;

		// 700 s after the server's count: two points back, the next one in 200 s, full in 200 s.
		RuntimeData.SetStamina(7, now - 700, 10);
		Assert.Equal(9, RuntimeData.CurrentStamina);
		Assert.Equal(200, RuntimeData.UpdateStamina(true));
		// Recovery stops at the maximum; a full gauge isn't recounted.
		RuntimeData.SetStamina(9, now - 700, 10);
		Assert.Equal(10, RuntimeData.CurrentStamina);
		Assert.Equal(0, RuntimeData.UpdateStamina());
		// More than the maximum (e.g. after a recovery item) is kept.
		RuntimeData.SetStamina(12, now, 10);
		Assert.Equal(12, RuntimeData.CurrentStamina);
		// A count from ahead of the clock recovers nothing: a whole interval to the next point.
		RuntimeData.SetStamina(7, now + 50, 10);
		Assert.Equal(7, RuntimeData.CurrentStamina);
		Assert.Equal(900, RuntimeData.UpdateStamina(true));
	}
}
