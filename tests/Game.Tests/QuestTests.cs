/*
 * Runs the Quest scene on the test engine loop from the quest list through stage, helper, party
 * and confirmation to the Battle scene change, and checks the review prompt, the sortie conditions
 * and how quest data is ordered and marked. QuestTestServer keeps each request under its action
 * with slashes trimmed and answers from a per-action table, otherwise deferring to its base.
 * QuestTestScene must be started first: Start resets the error list, hooks logging, loads master
 * data and marks the tutorials done; Load then fetches the init response, sets QuestScene.Param
 * and builds the inactive menu tree before activating it. QuestTests unhooks logging after each
 * test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VelveRix;
using Xunit;
using SceneManager = VelveRix.SceneManager;

/// <summary>The game server stand-in with the answers the test gives (by action; the stand-in's otherwise); it keeps each request.</summary>
public class QuestTestServer : GameServer.Server
{
	/// <summary>
	/// Keyed by action with leading and trailing slashes removed; each function builds the response
	/// for one request.
	/// </summary>
	public readonly Dictionary<string, Func<RequestData_Base, ResponseData_Base>> Answers = new Dictionary<string, Func<RequestData_Base, ResponseData_Base>>();
	/// <summary>
	/// Locked both where Answer adds and where Sent reads, so the two never overlap.
	/// </summary>
	public readonly List<KeyValuePair<string, RequestData_Base>> Requests = new List<KeyValuePair<string, RequestData_Base>>();

	public T[] Sent<T>(string action) where T : RequestData_Base
	{
		// Returns the kept requests of one action in arrival order, each cast to T.
		lock (Requests) return Requests.Where(r => r.Key == action).Select(r => (T)r.Value).ToArray();
	}

	protected override ResponseData_Base Answer(string action, RequestData_Base req, ResponseData_Base res)
	{
		// Trimming makes "/quest/EventQuestList" and "quest/EventQuestList" one key.
		string key = action.Trim('/');
		lock (Requests) Requests.Add(new KeyValuePair<string, RequestData_Base>(key, req));
		// The request is kept before this check, so those the base answers are recorded too.
		if (!Answers.TryGetValue(key, out Func<RequestData_Base, ResponseData_Base> answer)) return base.Answer(action, req, res);
		ResponseData_Base given = answer(req);
		// A response left at code 0 counts as success while any code the test sets passes through;
		// the server time is copied from the base response so the given answer carries the same
		// clock.
		given.response_code = 0 == given.response_code ? ErrorCodeDefine.CODE_SUCCESS : given.response_code;
		given.server_time = res.server_time;
		return given;
	}
}

/// <summary>
/// The Quest scene of the job tests. The stand-in has no scene assets: the scene is built as the engine loads it (a root
/// holding QuestScene with its menus as children, their serialized parts set as the inspector does) and entered with the
/// param and the init response that a scene change gives. Master data holds what the offline dummies refer to.
/// </summary>
public static class QuestTestScene
{
	/// <summary>
	/// Error and exception log lines since the last Start, joined into failure messages.
	/// </summary>
	public static readonly List<string> Errors = new List<string>();

	static ConstantMaster C(string n, string v) { return new ConstantMaster { name = n, value = v }; }

	static void LoadMaster()
	{
		// One version of master data with fifteen units (item ids 40000101 up to 40001501 in steps
		// of 100), their weapon and protector, one level set and limit-break set, and two skills.
		var m = new ResponseData_DownloadMasterData { current_master_version = 9100 };
		m.constant = new[] { C("party_num_max", "5"), C("stamina_recover_interval", "300") };
		m.unit = Enumerable.Range(0, 15).Select(i => new UnitMaster { item_id = 40000101 + i * 100, level_set_id = 1, limitbreak_id = 1, default_weapon_id = 51100011, default_protector_id = 51100021 }).ToArray();
		m.unit_level_set = new[] { new UnitLevelSetMaster { level_set_id = 1, level = 1, exp_to = 100 } };
		m.unit_limitbreak = new[] { new UnitLimitBreakMaster { limitbreak_id = 1, max_level = 10 } };
		m.equip = new[] { new EquipMaster { item_id = 51100011, equip_category = 501, level_set_id = 1, max_level = 10, normal_skill_id = 1, leader_skill_id = 2 },
			new EquipMaster { item_id = 51100021, equip_category = 502, level_set_id = 1, max_level = 10 } };
		m.equip_level_set = new[] { new EquipLevelSetMaster { level_set_id = 1, level = 1, exp_to = 100 } };
		m.skill = new[] { new SkillMaster { skill_id = 1, name = "s" }, new SkillMaster { skill_id = 2, name = "l" } };
		m.skill_level = new[] { new SkillLevelMaster { skill_id = 1, level = 1 }, new SkillLevelMaster { skill_id = 2, level = 1 } };
		// Item rows are built from the units, with category 401, and from the equips, with their
		// own equip category.
		m.item = m.unit.Select(u => new ItemMaster { item_id = u.item_id, name = "unit", category = 401 })
			.Concat(m.equip.Select(e => new ItemMaster { item_id = e.item_id, name = "equip", category = e.equip_category })).ToArray();
		TestGame.LoadMaster(m);
	}

	/// <summary>Starts the game offline (or on a server) as a fresh run.</summary>
	public static void Start(string appUrl = null)
	{
		TestGame.Start(appUrl);
		Errors.Clear();
		// Removing before adding keeps a single handler when Start runs twice in one test, as the
		// review test does.
		Debug.Logged -= Log;
		Debug.Logged += Log;
		// Both checks start off; the review test turns IsCheckReviewShow on itself.
		RuntimeData.IsCheckRewardedVideo = false;
		RuntimeData.IsCheckReviewShow = false;
		LoadMaster();
		// A player who reaches the quests has finished the tutorial and seen the guides of the quest screens.
		TutorialManager.Initialize(RuntimeData.UserID);
		// Select is lazy, so no save starts here; the loop below drives each enumerator to its
		// end, the four sub-tutorial flags first and the finished main progress last.
		var steps = new[] { SubTutorialType.HELPER, SubTutorialType.QUEST, SubTutorialType.SHORT_RANKING, SubTutorialType.GO_PARTY }.Select(t => TutorialManager.SaveSubTutorialClearFlag(t, false));
		foreach (var step in steps.Append(TutorialManager.SaveProgress(MainTutorialProgress.FINISH, false))) while (step.MoveNext()) { }
	}

	public static void Stop() => Debug.Logged -= Log;

	static void Log(LogType type, string text)
	{
		// Warnings and plain logs are not kept.
		if (LogType.Exception == type || LogType.Error == type) Errors.Add(text);
	}

	/// <summary>Loads the scene as a change to it with this param does, and runs frames until its first menu is open.</summary>
	public static QuestScene Load(QuestScene.QuestSceneParam param)
	{
		// The failure callback records the code and returns true; the wait stops on a response or
		// a failure, and a failure fails the test with the logged errors.
		int failed = 0;
		AppHttpRequest.SceneChangeRequest("Quest", param, r => param.initResponseData = r, (code, r) => { failed = code; return true; });
		Assert.True(EngineLoop.RunUntil(() => null != param.initResponseData || 0 != failed, 3000));
		Assert.True(0 == failed, "init failed " + failed + " " + string.Join("\n", Errors));
		QuestScene.Param = param;

		// The root stays inactive until every part and link is in place, so no component wakes
		// half-built.
		var root = new GameObject("Quest");
		root.SetActive(false);
		var select = Part<QuestQuestSelectController>(root, "Quest_QuestSelect");
		// Three tab links, numbered 0 to 2, one per tab of the select menu.
		for (int i = 0; i < 3; i++)
		{
			var tab = Part<CmnButtonTabDisplay>(select.gameObject, "Tab");
			select.OnCreateTab(new GameObject("TabLink").AddComponent<TestLink>().Set(null, i), tab.gameObject);
		}
		var info = Part<QuestStageInfoController>(root, "Quest_StageInfo");
		// Serialized references are set through TestGame.Inspect as the inspector would set them.
		TestGame.Inspect(info, "m_StageListDisp", Part<QuestStageListDisplay>(info.gameObject, "StageList"));
		Part<QuestHelperSelectController>(root, "Quest_HelpSelect");
		Part<QuestPartySelectController>(root, "Quest_PartySelect");
		Part<QuestSortieConfirmDialog>(root, "Quest_SortieConfim");
		var top = Part<QuestRankingEventTopController>(root, "Quest_EventTop_01");
		TestGame.Inspect(top, "m_OpenedObject", new GameObject("Opened"));
		TestGame.Inspect(top, "m_NextButton", Part<CmnDialogButton>(top.gameObject, "Next"));
		Part<QuestRankingEventQuestSelectController>(root, "Quest_EventQuestSelect_01");
		// QuestScene is added last, on the inactive root, so it wakes with all child menus already
		// present.
		var scene = root.AddComponent<QuestScene>();
		root.SetActive(true);
		// Loading is over once the scene manager stops reporting it; errors go into the failure
		// message.
		Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoading, 3000), string.Join("\n", Errors));
		return scene;
	}

	/// <summary>Common dialogs, which go beside the global menu, from their prefab holding the dialog and its message label; gives the messages of those open.</summary>
	public static Func<string[]> CommonDialogs()
	{
		// The global menu is made first; the dialog prefab gets a CommonDialog if it lacks one and
		// a Message label wired to m_LabelMessage.
		new GameObject("GlobalMenu").AddComponent<GlobalMenu>();
		var prefab = Resources.Load<GameObject>(AppUtil.GetCommonDialogPrefabPath("Common_DialogWindow_01"));
		TestGame.Inspect(prefab.GetComponent<CommonDialog>() ?? prefab.AddComponent<CommonDialog>(), "m_LabelMessage", Part<UILabel>(prefab, "Message"));
		// The returned function looks up the dialogs each time it is called, so it gives the
		// messages open at that moment.
		return () => UnityEngine.Object.FindObjectsOfType<CommonDialog>().Where(d => d.IsOpen).Select(d => d.GetComponentInChildren<UILabel>().text).ToArray();
	}

	/// <summary>An inactive object standing in for a prefab (which outlives scenes), holding T.</summary>
	public static T Prefab<T>(string name) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		// DontDestroyOnLoad keeps it through scene changes, and being inactive it never wakes on
		// its own.
		UnityEngine.Object.DontDestroyOnLoad(go);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Unlike Prefab, the part is active and owned by its parent, so it goes with the parent's
	/// scene.
	/// </summary>
	public static T Part<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	/// <summary>Runs frames until the menu or dialog is open.</summary>
	public static void Opened(AnimationDialog menu)
	{
		// Waits until the menu is open and no request is in flight, then runs two more frames.
		Assert.True(EngineLoop.RunUntil(() => menu.IsOpen && !AppHttpRequest.IsRequesting, 3000), menu.name + " did not open\n" + string.Join("\n", Errors));
		EngineLoop.RunFrames(2);
	}
}

public class QuestTests : IDisposable
{
	/// <summary>
	/// Unhooks the log handler that Start added.
	/// </summary>
	public void Dispose() { QuestTestScene.Stop(); }

	[Fact]
	public void Sortie_FromTheQuestList_ThroughStageHelperAndParty_GoesToBattle()
	{
		QuestTestScene.Start();
		var scene = QuestTestScene.Load(new QuestScene.QuestSceneParam());
		var param = QuestScene.Param;
		// The offline init gives fifteen normal quests and a bank point of 250, and the force list
		// is not loaded until its tab is picked.
		Assert.Equal(15, scene.NormalQuest.Length);
		Assert.Equal(250, param.bank_point);
		Assert.Null(scene.ForceQuest);

		// The force tab asks for its list.
		var select = scene.GetComponentInChildren<QuestQuestSelectController>(true);
		select.ButtonClickFunc((int)QuestQuestSelectController.TabButtonType.Force);
		Assert.True(EngineLoop.RunUntil(() => null != scene.ForceQuest, 100));
		Assert.Equal("ダミーハードクエスト(15)", scene.ForceQuest[0].Master.name);

		var quest = scene.ForceQuest[2];
		// Picking a quest sets the param's quest type and quest id and opens the stage info.
		select.ItemClickFunc(quest);
		QuestTestScene.Opened(scene.GetComponentInChildren<QuestStageInfoController>(true));
		Assert.Equal(BattleCategory.FORCE_QUEST, param.quest_type);
		Assert.Equal(quest.Master.quest_id, param.select_quest_id);

		// The stage costing 4 stamina is chosen, which the stamina set below covers.
		var stage = Array.Find(quest.StageList, s => s.Master.consume_stamina == 4);
		scene.GetComponentInChildren<QuestStageListDisplay>(true).ItemClickFunc(stage);
		var helpers = scene.GetComponentInChildren<QuestHelperSelectController>(true);
		QuestTestScene.Opened(helpers);
		Assert.Same(stage, param.select_stage);
		Assert.Equal(15, param.helper_list.Length);

		helpers.UserClickFunc(param.helper_list[2]);
		var party = scene.GetComponentInChildren<QuestPartySelectController>(true);
		QuestTestScene.Opened(party);
		Assert.Same(param.helper_list[2], param.select_helper);

		// The party list's centre item is the second party.
		param.select_party = scene.PartyData[1];
		// 40 stamina of a maximum 50 is well above the stage's cost of 4, so the sortie goes
		// ahead.
		RuntimeData.SetStamina(40, RuntimeData.CurrentTimestamp, 50);
		party.OnClickBattleButton();
		var confirm = scene.GetComponentInChildren<QuestSortieConfirmDialog>(true);
		QuestTestScene.Opened(confirm);
		confirm.OnButtonClickYes();

		// Confirming starts loading Battle and saves PartyData[1] as last used party 2.
		Assert.True(EngineLoop.RunUntil(() => "Battle" == SceneManager.LoadingSceneName, 100), string.Join("\n", QuestTestScene.Errors));
		Assert.Equal(2, SaveDataAccessor<SDUserData>.Data.user.lastUsePartyId);
		Assert.Empty(QuestTestScene.Errors);
	}

	[Fact]
	public void BattleConfirm_AsksForSortie_OnlyWithEnoughStaminaAndRoom()
	{
		QuestTestScene.Start();
		var scene = QuestTestScene.Load(new QuestScene.QuestSceneParam());
		var param = QuestScene.Param;
		var party = scene.GetComponentInChildren<QuestPartySelectController>(true);
		var confirm = scene.GetComponentInChildren<QuestSortieConfirmDialog>(true);
		param.select_party = scene.PartyData[0];
		// Chooses the stage with the given cost, sets stamina and its maximum, asks for battle
		// confirmation and reports whether the confirm dialog is open 40 frames later.
		Func<int, int, int, bool> asks = (stamina, max, cost) =>
		{
			param.select_stage = Array.Find(scene.NormalQuest[0].StageList, s => s.Master.consume_stamina == cost);
			RuntimeData.SetStamina(stamina, RuntimeData.CurrentTimestamp, max);
			party.ChangeBattleConfirm();
			EngineLoop.RunFrames(40);
			return confirm.IsOpen;
		};

		Assert.False(asks(3, 10, 5));		// short: recovery with paid currency
		Assert.False(asks(12, 10, 14));		// short though above the maximum: recovery item
		// One unit over the maximum leaves no room; back at the maximum counts as room, and
		// stamina equal to cost is enough for the dialog to open.
		param.unit_quantity.num = param.unit_quantity.max + 1;
		Assert.False(asks(10, 10, 10));		// no room for units
		param.unit_quantity.num = param.unit_quantity.max;
		Assert.True(asks(10, 10, 10));
	}

	[Fact]
	public void ReviewPrompt_OpensOncePerVersion_AndTracksTheAnswer()
	{
		using (var server = new QuestTestServer())
		{
			// Starting with the server's URL sends every request to QuestTestServer, where it is
			// recorded.
			QuestTestScene.Start(server.Url);
			var messages = QuestTestScene.CommonDialogs();
			SaveDataAccessor<SDUserData>.Load();
			var data = SaveDataAccessor<SDUserData>.Data;
			// With lastReviewOpenVersion at 0 and review enabled, the prompt opens once the scene
			// loads.
			data.user.lastReviewOpenVersion = 0;
			SaveDataAccessor<SDUserData>.Data = data;
			RuntimeData.ReviewEnable = true;
			RuntimeData.IsCheckReviewShow = true;		// as a return from battle sets it

			QuestTestScene.Load(new QuestScene.QuestSceneParam());
			EngineLoop.RunFrames(5);
			Assert.Equal(new[] { "53401" }, messages());
			// Yes sends one banner-click KPI naming the prompt, its step and the answer, and
			// stores the current version as the last one opened.
			UnityEngine.Object.FindObjectOfType<CommonDialog>().OnButtonClickYes();
			Assert.True(EngineLoop.RunUntil(() => 1 == server.Sent<RequestData_KpiBannerClick>("kpi/BannerClick").Length && !AppHttpRequest.IsRequesting, 3000));
			var banner = server.Sent<RequestData_KpiBannerClick>("kpi/BannerClick")[0].banner_data;
			Assert.Equal(new[] { "ReviewPromptDialog", "Step1", "Yes" }, new[] { banner.resource, banner.scene_name, banner.param });
			Assert.Equal(ApplicationSetting.VersionValue, SaveDataAccessor<SDUserData>.Data.user.lastReviewOpenVersion);

			// A second run in the same version with the check flag set again shows no dialog and
			// clears the flag.
			QuestTestScene.Start(server.Url);
			messages = QuestTestScene.CommonDialogs();
			RuntimeData.IsCheckReviewShow = true;
			QuestTestScene.Load(new QuestScene.QuestSceneParam());
			EngineLoop.RunFrames(5);
			Assert.Empty(messages());
			Assert.False(RuntimeData.IsCheckReviewShow);
		}
	}

	[Fact]
	public void QuestList_OrdersQuestsAndStages_AndTakesClearAndCompleteFromStagesAndMissions()
	{
		var group = new QuestDataGroup
		{
			quest_list = new[] { new QuestMaster { quest_id = 1, order_no = 1 }, new QuestMaster { quest_id = 2, order_no = 3 }, new QuestMaster { quest_id = 3, order_no = 2 } },
			stage_list = new[]
			{
				new StageMaster { quest_id = 1, stage_id = 11, order_no = 2, is_release = true },
				new StageMaster { quest_id = 1, stage_id = 10, order_no = 1, is_release = true },
				new StageMaster { quest_id = 2, stage_id = 20, order_no = 1, is_release = true },
				new StageMaster { quest_id = 2, stage_id = 21, order_no = 2, is_release = true },
				new StageMaster { quest_id = 9, stage_id = 90, order_no = 1, is_release = true },
			},
			play_stage = new[]
			{
				new StagePlayData { stage_id = 10, play_count = 3, clear_count = 1 },
				new StagePlayData { stage_id = 11, play_count = 1, clear_count = 1 },
				new StagePlayData { stage_id = 20, play_count = 2, clear_count = 0 },
			},
			mission_data_group = new MissionDataGroup
			{
				mission_list = new[] { new MissionMaster { stage_id = 10, mission_type = 1, condition_id = 5 } },
				mission_condition = Enumerable.Range(1, 3).Select(rank => new MissionConditionMaster { condition_id = 5, rank = 4 - rank }).ToArray(),
				clear_mission = new[] { new MissionClearData { stage_id = 10, mission_type = 1, rank = 2 } },
				reward_list = new RewardData[0],
			},
		};

		// Quests come back by descending order_no (2, 3, 1 for 3, 2, 1) and stages by ascending
		// order_no.
		QuestData[] quests = group.Convert();

		Assert.Equal(new[] { 2, 3, 1 }, quests.Select(q => q.Master.quest_id));
		QuestData first = quests[2];
		Assert.Equal(new[] { 10, 11 }, first.StageList.Select(s => s.Master.stage_id));
		// Cleared ranks are cumulative: rank 2 clears ranks 1 and 2, so the stage and its quest are cleared but not complete.
		Assert.Equal(new[] { true, true, false }, first.StageList[0].GetMissionContents(1).MissionList.Select(m => m.IsClear));
		// Conditions were given as ranks 3, 2, 1 and come back as ranks 1, 2, 3; rank 3 is open,
		// so stage 10 is not complete, while stage 11 with no missions is once cleared.
		Assert.False(first.StageList[0].IsComplete);
		Assert.True(first.StageList[1].IsComplete);
		// Cleared because both stages have a clear count above zero, but not complete while stage
		// 10 is not.
		Assert.True(first.IsClear);
		Assert.False(first.IsComplete);
		Assert.False(first.IsNew);
		// A stage played but never cleared, and one never played.
		Assert.False(quests[0].IsClear);
		Assert.True(quests[0].IsNew);
		// Quest 3 has no stages, and with nothing to clear counts as both cleared and complete.
		Assert.True(quests[1].IsClear && quests[1].IsComplete);
	}
}
