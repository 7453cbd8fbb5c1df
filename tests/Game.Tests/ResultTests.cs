/*
 * Drives the result scene in the engine loop, from the count-up of the gains through the reward
 * dialogs to the scene it leaves for. FromBattle builds the scene's data from the battle/Init and
 * battle/Result answers. StartResult builds the scene root with its top controller and three
 * count-up effects, and TapThroughDialogs opens and closes each dialog that appears. Each test
 * sets ResultScene.Param before any effect or scene is built. Shown builds one item-count effect
 * on its own against whatever Param holds at that moment. The nested dialog classes fill their
 * fields in Awake before the base Awake runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using SceneManager = VelveRix.SceneManager;
using Xunit;

public class ResultTests
{
	// The dialogs' prefabs (the stand-in adds the component named after the file).
	public class Common_ItemListDialog_01 : CommonItemListDialog { protected override void Awake() { TestGame.Fill(this); base.Awake(); } }
	public class Result_StageMissionDialog : ResultStageMissionDialog
	{
		/// <summary>
		/// The fields are filled and a built button is passed to the center-button hook before
		/// base.Awake, so both are in place when the base setup runs.
		/// </summary>
		protected override void Awake() { TestGame.Fill(this); OnCreateCenterButton(null, Button(transform)); base.Awake(); }
	}
	public class Result_FriendRequestDialog : ResultFriendRequestDialog
	{
		protected override void Awake() { TestGame.Fill(this); OnCreateDialogButton(null, Button(transform)); base.Awake(); }
	}

	/// <summary>A dialog button, as the dialogs' links make it.</summary>
	static GameObject Button(Transform parent)
	{
		var button = TestGame.Child(parent, "Button");
		// Unity defers Awake on a component added to an inactive object, so Fill sets the button's
		// fields before CmnDialogButton's Awake runs on reactivation.
		button.SetActive(false);
		TestGame.Fill(button.AddComponent<CmnDialogButton>());
		button.SetActive(true);
		return button;
	}

	/// <summary>The result data the battle hands to the result scene, built from the battle/Init and battle/Result answers.</summary>
	static ResultScene.ResultSceneParam FromBattle()
	{
		// The battle/Init answer supplies the helper, the first party and the quest type, so the
		// result matches a real battle's data.
		BattleData battle = TestGame.Send<ResponseData_BattleInit>(APINames.BATTLE_INIT, new RequestData_BattleInit()).battleData;
		var result = new ResultScene.ResultData
		{
			response = TestGame.Send<ResponseData_BattleResult>(APINames.BATTLE_RESULT, new RequestData_BattleResult()),
			clear_time = 42.5f, helper_data = battle.helperData, party_data = battle.partyList[0], quest_type = battle.battleData.quest_type,
		};
		return new ResultScene.ResultSceneParam { result_data = result };
	}

	/// <summary>
	/// The global menu object is kept across loads, and the effect list is injected into
	/// m_EffectList before anything is filled. The root is activated only after every Inspect and
	/// Fill, so the components start with their fields set.
	/// </summary>
	static ResultScene StartResult(out ResultTopController top)
	{
		// The global menu, whose UI root the common dialogs go under.
		var global = new GameObject("GlobalObject");
		UnityEngine.Object.DontDestroyOnLoad(global);
		TestGame.Child(global.transform, "GlobalMenu").AddComponent<GlobalMenu>();
		GameObject root = TestGame.SceneRoot("Result");
		top = TestGame.Child(root.transform, "Result_Top").AddComponent<ResultTopController>();
		var effects = new ResultEffectBase[] { TestGame.Child(top.transform, "ClearTime").AddComponent<ResultEffectClearTime>(),
			TestGame.Child(top.transform, "Exp").AddComponent<ResultEffectGetExp>(), TestGame.Child(top.transform, "Money").AddComponent<ResultEffectItemNum>() };
		TestGame.Inspect(top, "m_EffectList", effects);
		var scene = root.AddComponent<ResultScene>();
		TestGame.Fill(scene);
		TestGame.Fill(top);
		foreach (var effect in effects) TestGame.Fill(effect);
		root.SetActive(true);
		return scene;
	}

	/// <summary>Taps through the reward dialogs as they open (following the helper on the friend request) and lists them.</summary>
	static List<string> TapThroughDialogs(ResultTopController top)
	{
		// OnButtonClick is non-public, so reflection makes the tap on the top screen that starts
		// the reward dialogs.
		typeof(ResultTopController).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(top, null);
		var seen = new List<string>();
		AppDialogBase open = null;
		// Each pass waits up to 100 frames for any open AppDialogBase. The loop ends once none
		// opens in that time, and the lambda's assignment leaves the found dialog in open.
		while (EngineLoop.RunUntil(() => (open = UnityEngine.Object.FindObjectsOfType<AppDialogBase>().FirstOrDefault(d => d.IsOpen)) != null, 100))
		{
			// The base type's name is recorded, so a nested class such as Common_ItemListDialog_01
			// appears as CommonItemListDialog.
			seen.Add(open.GetType().BaseType.Name);
			if (open is ResultFriendRequestDialog friend) friend.OnClickRightButton();
			else if (open is ResultStageMissionDialog mission) { mission.SkipAnim(); EngineLoop.RunFrames(30); mission.Close(); }
			else open.Close();
			// The dialog must finish closing within 300 frames before the next search, so the same
			// dialog is never counted twice.
			Assert.True(EngineLoop.RunUntil(() => !open.IsOpen, 300));
		}
		return seen;
	}

	[Fact]
	public void Result_CountsTheGains_ThenShowsTheRewardsAndFollowsTheHelper_AndLeaves()
	{
		var errors = BattleTests.Begin();
		// The flag starts false, so the assertion at the end shows that the result flow set it.
		RuntimeData.IsCheckReviewShow = false;
		ResultScene.Param = FromBattle();
		StartResult(out ResultTopController top);
		Assert.True(EngineLoop.RunUntil(() => top.IsOpen, 300));

		// Clear time, exp (1000) and money picked up (500) count up; the clear is a new record.
		Assert.True(EngineLoop.RunUntil(() => TestGame.Get<bool>(top, "m_IsEffectFinish"), 300));
		Assert.Equal(42.5f, top.GetComponentInChildren<CmnFloatNumberDisplay>().Value);
		// Children are visited in hierarchy order, so this reads Exp (1000) and then Money (500).
		// The clear time uses the float display instead.
		Assert.Equal(new[] { 1000, 500 }, top.GetComponentsInChildren<CmnNumberDisplay>().Select(d => d.Value));
		Assert.True(top.GetComponentInChildren<ResultEffectClearTime>().GetComponentInChildren<Animation>().gameObject.activeSelf);

		// First clear rewards, missions, mission rewards, the sale, the helper (followed: its message), the notice.
		List<string> dialogs = TapThroughDialogs(top);
		Assert.Equal(new[] { "CommonItemListDialog", "ResultStageMissionDialog", "CommonItemListDialog", "CmnSaleConfirmationDialog",
			"ResultFriendRequestDialog", "CommonDialog", "CommonDialog" }, dialogs);
		Assert.True(RuntimeData.IsCheckReviewShow);
		Assert.True(errors.Count == 0, string.Join("\n", errors));
	}

	/// <summary>
	/// Returns -1 when Init has deactivated the effect's object, meaning that type shows nothing
	/// here. Otherwise it plays the effect and returns the number displayed.
	/// </summary>
	static int Shown(ResultEffectItemNum.EffectNumType type)
	{
		var effect = new GameObject(type.ToString()).AddComponent<ResultEffectItemNum>();
		TestGame.Fill(effect);
		TestGame.Inspect(effect, "m_EffectType", type);
		effect.Init();
		if (!effect.gameObject.activeSelf) return -1;
		effect.Play();
		Assert.True(EngineLoop.RunUntil(() => !effect.IsPlaying, 300));
		return effect.GetComponentInChildren<CmnNumberDisplay>().Value;
	}

	[Fact]
	public void Gains_MoneyAddsMoneyRewardsToThePickup_AndRankingOrEventPointsShowOneAtATime()
	{
		var errors = BattleTests.Begin();
		// The money shown is 500 picked up plus the 300 of reward item 100001, which gives 800.
		var answer = new ResponseData_BattleResult { pickup_money = 500, short_ranking = new RankingRankChange { add_point = 20 },
			clear_reward_list = new[] { new RewardData { item_id = 100001, num = 300 }, new RewardData { item_id = 51100011, num = 1 } } };
		ResultScene.Param = new ResultScene.ResultSceneParam { result_data = new ResultScene.ResultData { response = answer } };

		Assert.Equal(800, Shown(ResultEffectItemNum.EffectNumType.Money));
		Assert.Equal(20, Shown(ResultEffectItemNum.EffectNumType.RankingPoint));
		// With no rank_event_ranking in the answer, the event-point effect hides itself.
		Assert.Equal(-1, Shown(ResultEffectItemNum.EffectNumType.EventPoint));

		// In a ranking event its points are shown instead of the 30-minute ranking's.
		answer.rank_event_ranking = new RankingRankChange { add_point = 7 };
		// The answer is still the object held in ResultScene.Param, so this change reaches the
		// Init of the next effects.
		Assert.Equal(-1, Shown(ResultEffectItemNum.EffectNumType.RankingPoint));
		Assert.Equal(7, Shown(ResultEffectItemNum.EffectNumType.EventPoint));
		Assert.True(errors.Count == 0, string.Join("\n", errors));
	}

	[Fact]
	public void Leaving_TheTutorialGoesToDownload_AndAResumedBattleRebuildsQuestWithItsType()
	{
		var errors = BattleTests.Begin();
		ResultScene.ResultSceneParam param = FromBattle();
		ResultScene.Param = param;
		param.result_data.tutorial_enable = true;
		StartResult(out ResultTopController top);
		Assert.True(EngineLoop.RunUntil(() => top.IsOpen, 300));
		top.ChangeQuestScene();
		Assert.Equal("Download", SceneManager.LoadingSceneName);

		// The Reboot and errors.Clear discard the first leave, so the second leave is judged on
		// its own errors.
		SceneManager.Reboot(string.Empty, FadeNames.None, null);
		errors.Clear();
		param.result_data.tutorial_enable = false;
		param.result_data.is_resume_battle = true;
		param.result_data.quest_type = 4;
		top.ChangeQuestScene();
		Assert.Equal("Quest", SceneManager.LoadingSceneName);
		// Two frames let the Quest scene's parameter be set before quest_type 4 is read back.
		EngineLoop.RunFrames(2);
		Assert.Equal(4, QuestScene.Param.quest_type);
		Assert.True(errors.Count == 0, string.Join("\n", errors));
	}
}
