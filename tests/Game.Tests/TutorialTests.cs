using System.Collections.Generic;
using GameServer;
using UnityEngine;
using VelveRix;
using Xunit;
using SceneManager = VelveRix.SceneManager;

public class TutorialTests
{
	[Fact]
	public void ANewUsersTutorial_StoresThePushNoticeStep_ThenAfterTheNameSendsTheBattleDecision_AndGoesToBattle()
	{
		using (var server = new Server())
		{
			var requests = new List<string>();
			server.Log = requests.Add;
			TestGame.Start(server.Url);
			RuntimeData.UserID = 5001;

			// A new user begins at progress 0: the push-notice confirmation, answered, sends the options; once the server
			// has stored them, step 1 is stored here and on the server.
			Object.DontDestroyOnLoad(new GameObject("GlobalMenu").AddComponent<GlobalMenu>().gameObject);
			SceneManager.Reboot("Tutorial", FadeNames.None, null);
			TitleStage.Press(TestGame.Message(), "Yes");
			Assert.True(EngineLoop.RunUntil(() => requests.Contains("tutorial/SetProgress/ 1"), 600));
			Assert.Contains("menu/UpdateUserOption/ 1", requests);
			Assert.True(SaveDataAccessor<SDUserData>.Data.user.useRemotePush);
			Assert.Equal(1, TutorialManager.GetProgress());
			requests.Clear();

			// The name and birthday step ends as TutorialScene ends it: the progress is saved here and on the server.
			TestGame.Run(TutorialManager.SaveProgress(MainTutorialProgress.INPUT_NAME));
			Assert.Contains("tutorial/SetProgress/ 1", requests);
			Assert.True(SaveDataAccessor<SDTutorialData>.Load());
			Assert.Equal(MainTutorialProgress.INPUT_NAME, SaveDataAccessor<SDTutorialData>.Data.tutorialData.SetSelectData(5001).progress);
			Assert.Equal("Tutorial", TutorialManager.GetNextProgressSceneName());

			// Back in the Tutorial scene the next step is the battle: its scenario, the decision, then Battle.
			SceneManager.Reboot("Tutorial", FadeNames.None, null);
			Assert.True(EngineLoop.RunUntil(() => "Battle" == SceneManager.LoadingSceneName, 600));
			Assert.Contains("tutorial/TutorialBattleDecision/ 1", requests);

			// A sub-tutorial, once seen, is kept and told to the server.
			Assert.False(TutorialManager.IsClearSubTutorial(SubTutorialType.QUEST));
			TestGame.Run(TutorialManager.SaveSubTutorialClearFlag(SubTutorialType.QUEST));
			Assert.Contains("tutorial/ClearSubTutorial/ 1", requests);
			Assert.True(TutorialManager.IsClearSubTutorial(SubTutorialType.QUEST));
		}
	}

	[Fact]
	public void Progress_SkipsTheStepsNoScenePlays_AndIsKeptForEachAccount()
	{
		TestGame.Start();
		TutorialManager.Initialize(5101);
		// Step 3 (force select) has no scene and the reward (7) leads to the end; the gacha step and later play in Home.
		foreach (var (progress, next, scene) in new[] { (0, 1, "Tutorial"), (2, 4, "Tutorial"), (3, 4, "Tutorial"), (4, 5, "Home"), (7, 99, "Home") })
		{
			TestGame.Run(TutorialManager.SaveProgress(progress, false));
			Assert.Equal(next, TutorialManager.GetNextProgress());
			Assert.Equal(scene, TutorialManager.GetNextProgressSceneName());
			Assert.False(TutorialManager.IsFinished());
		}
		TestGame.Run(TutorialManager.SaveProgress(MainTutorialProgress.FINISH, false));
		Assert.True(TutorialManager.IsFinished());
		TestGame.Run(TutorialManager.SaveSubTutorialClearFlag(SubTutorialType.BANK, false));
		TestGame.Run(TutorialManager.SaveSubTutorialClearFlag(SubTutorialType.BANK, false));
		Assert.Single(SaveDataAccessor<SDTutorialData>.Data.tutorial.subTutorialClearList);

		// Another account on this device (e.g. after a transfer) starts from its own progress, and the first keeps its own.
		TutorialManager.Initialize(5102);
		Assert.Equal(0, TutorialManager.GetProgress());
		Assert.False(TutorialManager.IsClearSubTutorial(SubTutorialType.BANK));
		TutorialManager.Initialize(5101);
		Assert.True(TutorialManager.IsFinished());
		Assert.True(TutorialManager.IsClearSubTutorial(SubTutorialType.BANK));
	}
}
