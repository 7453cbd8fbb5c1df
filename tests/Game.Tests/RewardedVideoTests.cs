/*
 * Exercises the rewarded-video flow on the quest scene against a local QuestTestServer. One test
 * checks that loading the quest scene consumes the video check flag without any
 * applovin/CheckInterstitial request. The other feeds reward events to the listener and checks
 * verification through applovin/Verify, including its retries and its limit on errors. Dispose
 * stops the quest test scene after each test.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RewardedVideoTests : IDisposable
{
	public void Dispose() { QuestTestScene.Stop(); }

	[Fact]
	public void QuestAfterBattle_ChecksForTheVideoOnce_AndAsksNothing_WithNoVideoReady()
	{
		using (var server = new QuestTestServer())
		{
			QuestTestScene.Start(server.Url);
			RuntimeData.IsCheckRewardedVideo = true;		// as a battle start sets it

			QuestTestScene.Load(new QuestScene.QuestSceneParam());

			Assert.False(RuntimeData.IsCheckRewardedVideo);
			Assert.Single(server.Sent<RequestData_QuestNormalQuestList>("quest/NormalQuestList"));
			Assert.Empty(server.Sent<RequestData_ApplovinCheckInterstitial>("applovin/CheckInterstitial"));
		}
	}

	[Fact]
	public void WatchedVideo_IsVerified_WithRetriesAsTheServerAsks_AndGivesUpAfterThreeErrors()
	{
		using (var server = new QuestTestServer())
		{
			int calls = 0;
			bool fail = false;
			// Once fail is set, every call answers with an unknown error. Before that, the first
			// call asks for one retry after an interval of 1, and the next call grants the reward
			// with stamina 35.
			server.Answers["applovin/Verify"] = req => fail ? new ResponseData_ApplovinVerify { response_code = ErrorCodeDefine.CODE_UNKNOWN_ERROR }
				: 0 == calls++ ? new ResponseData_ApplovinVerify { retry_count = 1, retry_interval = 1 }
				: new ResponseData_ApplovinVerify { reward_receive = true, user_data = new UserData { stamina = 35, stamina_recover_sec = RuntimeData.CurrentTimestamp } };
			QuestTestScene.Start(server.Url);
			QuestTestScene.Load(new QuestScene.QuestSceneParam());
			var messages = QuestTestScene.CommonDialogs();
			// Stamina starts at 10 of 50, so reaching 35 can come only from the verify answer's
			// user data.
			RuntimeData.SetStamina(10, RuntimeData.CurrentTimestamp, 50);
			RuntimeData.CurrentRewardedVideoType = RewardedVideoType.STAMINA_RECOVER;
			// The listener object that the ads SDK sends its events to by name.
			var listener = new GameObject("AppLovinEventListener").AddComponent<AppLovinEventListener>();
			// onAppLovinEventReceived is non-public, so reflection hands it the pipe-separated
			// event text directly.
			Action<string> receive = text => typeof(AppLovinEventListener).GetMethod("onAppLovinEventReceived", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(listener, new object[] { text });

			receive("REWARDAPPROVEDINFO|10|stamina");
			Assert.True(EngineLoop.RunUntil(() => 35 == RuntimeData.CurrentStamina, 3000));
			var sent = server.Sent<RequestData_ApplovinVerify>("applovin/Verify");
			// The retry is numbered: the first request has count 0 and the retried one has count
			// 1.
			Assert.Equal(new[] { 0, 1 }, sent.Select(r => r.request_count));
			EngineLoop.RunFrames(5);
			Assert.Equal(new[] { "53311" }, messages());
			Assert.All(sent, r => Assert.Equal(new object[] { RewardedVideoType.STAMINA_RECOVER, "stamina", "10" }, new object[] { r.reward_type, r.currency, r.amount }));

			fail = true;
			receive("REWARDAPPROVEDINFO|10|stamina");
			// This waits for 5 verify requests in all (the 2 earlier ones plus 3 failing ones) and
			// for no request still in flight.
			Assert.True(EngineLoop.RunUntil(() => 5 <= server.Sent<RequestData_ApplovinVerify>("applovin/Verify").Length && !AppHttpRequest.IsRequesting, 3000));
			EngineLoop.RunFrames(60);
			// After 60 more frames there are still 5 requests, so no fourth retry followed the
			// errors, and stamina stays at 35.
			Assert.Equal(5, server.Sent<RequestData_ApplovinVerify>("applovin/Verify").Length);
			Assert.Equal(35, RuntimeData.CurrentStamina);
			Assert.Contains("53390", messages());
			Assert.True(0 == QuestTestScene.Errors.Count, string.Join("\n", QuestTestScene.Errors));
		}
	}
}
