/*
 * Checks the order of steps in a scene change between two minimal scenes. The test adds both
 * scenes to SceneSetting, builds a global menu kept across loads, and reboots into SceneTestA. It
 * then registers a logging callback on each of the four load stages and changes to SceneTestB,
 * expecting the log to interleave the callbacks with B's Initialize.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VelveRix;
using Xunit;
using SceneManager = VelveRix.SceneManager;

/// <summary>The scenes of the test; the engine stand-in puts "&lt;name&gt;Scene" on the root of scene "&lt;name&gt;".</summary>
public class SceneTestAScene : AppSceneBase
{
	protected override bool OpenMenuCore(int menuID) { return false; }
}

public class SceneTestBScene : AppSceneBase
{
	/// <summary>
	/// Static, so the test can read what the scene instance writes. The test clears it before each
	/// change.
	/// </summary>
	public static List<string> Log = new List<string>();

	protected override bool OpenMenuCore(int menuID) { return false; }

	protected override IEnumerator Initialize()
	{
		Log.Add("B Initialize");
		yield break;
	}
}

public class SceneChangeTests
{
	/// <summary>
	/// A coroutine that waits the given number of frames before logging, so the pre-fade step holds
	/// the change for that long and still logs first.
	/// </summary>
	static IEnumerator Frames(List<string> log, string step, int frames)
	{
		for (int i = 0; i < frames; i++) yield return null;
		log.Add(step);
	}

	[Fact]
	public void ChangeScene_RunsTheStepsInOrder_WithTheNewSceneCurrent()
	{
		EngineLoop.Reset();
		SceneSetting setting = SceneSetting.Instance;
		// SceneSetting.Instance lasts for the whole process, so the group is appended only when an
		// earlier run has not already added it.
		if (!setting.groups.Any(g => g.scenes.Any(s => s.name == "SceneTestA")))
		{
			var group = new SceneSetting.GroupData { type = SceneSetting.GroupType.Main, name = "Test" };
			group.scenes = new[] { new SceneSetting.SceneData { name = "SceneTestA" }, new SceneSetting.SceneData { name = "SceneTestB" } };
			setting.groups = setting.groups.Append(group).ToArray();
		}

		// The global menu that every scene but Title, Startup, Download and Tutorial asks for; its one link makes it.
		var menu = new GameObject("GlobalMenu");
		Object.DontDestroyOnLoad(menu);
		menu.AddComponent<GlobalMenu>();
		var link = new GameObject("Header");
		link.transform.SetParent(menu.transform, false);
		link.AddComponent<TestLink>().Set(Resources.Load<GameObject>("Prefabs/Test/SceneTestHeader"));

		SceneManager.Reboot("SceneTestA", FadeNames.None, null);
		Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoading, 100));
		Assert.True(GlobalMenu.IsCreated);
		Assert.IsType<SceneTestAScene>(SceneManager.CurrentScene);

		var log = SceneTestBScene.Log;
		log.Clear();
		SceneManager.PreFadeCallback.Add(args => Frames(log, "PreFade " + args.SceneName, 3), DelegatePriority.High, true);
		SceneManager.PreLoadCallback.Add(args => log.Add("PreLoad " + SceneManager.CurrentScene.GetType().Name), DelegatePriority.Normal, true);
		// A raw priority of 200 is passed here instead of a DelegatePriority value.
		SceneManager.PostLoadCallback.Add(args => log.Add("PostLoad " + SceneManager.CurrentScene.GetType().Name + " " + SceneManager.CurrentSceneName), 200, true);
		SceneManager.PostFadeCallback.Add(args => log.Add("PostFade"), DelegatePriority.Normal, true);

		AppSceneBase.ChangeScene("SceneTestB");
		// Loading begins as soon as ChangeScene is called, before any frame runs.
		Assert.True(SceneManager.IsLoading);
		Assert.True(EngineLoop.RunUntil(() => log.Contains("PostFade"), 300));

		// PreLoad still sees A as current, while PostLoad already sees B under the name
		// SceneTestB.
		Assert.Equal(new[] { "PreFade SceneTestB", "PreLoad SceneTestAScene", "B Initialize", "PostLoad SceneTestBScene SceneTestB", "PostFade" }, log);
		Assert.IsType<SceneTestBScene>(SceneManager.CurrentScene);
		Assert.False(SceneManager.IsLoading);
	}
}
