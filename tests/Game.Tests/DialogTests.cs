/*
 * Checks that opening and closing a dialog raise their start and finish events in order, and that
 * a second dialog opened while the first is up waits until the first has fully closed.
 * DialogTestDialog gives itself short Open and Close clips. DialogTestMenuManager loads it from a
 * resource path and lets the caller hook its events before opening it. The test advances frames
 * with EngineLoop and logs every event, including DialogManager's last-dialog events, into one
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using VelveRix;
using Xunit;

/// <summary>A dialog whose open and close animations last 0.2 seconds; the stand-in loads it for any prefab of its name.</summary>
public class DialogTestDialog : AppDialogBase
{
	protected override void Awake()
	{
		// The clips are added before base.Awake runs, so the Animation already holds both clips
		// while the base initialisation executes.
		var animation = this.gameObject.AddComponent<Animation>();
		animation.AddClip(new AnimationClip { length = 0.2f }, "Open");
		animation.AddClip(new AnimationClip { length = 0.2f }, "Close");
		base.Awake();
	}
}

public class DialogTestMenuManager : MenuManager
{
	public void OpenTestDialog(Transform parent, System.Action<DialogTestDialog> created)
	{
		this.CreateDialogFromResource<DialogTestDialog>("Prefabs/Test/DialogTestDialog", parent, (dialog) =>
		{
			// The caller's callback runs before Open, so handlers attached there are in place to
			// see OpenStart.
			created(dialog);
			this.Open(dialog);
		});
	}
}

public class DialogTests
{
	[Fact]
	public void Dialogs_OpenAndClose_InOrder_AndAnExclusiveOneWaitsItsTurn()
	{
		TestGame.Start();
		var log = new List<string>();
		DialogManager.OnCloseStartDialogLast += () => log.Add("last CloseStart");
		DialogManager.OnCloseFinishDialogLast += () => log.Add("last CloseFinish");

		var manager = new DialogTestMenuManager();
		var parent = new GameObject("UI").transform;
		DialogTestDialog first = null, second = null;
		System.Action<DialogTestDialog, string> watch = (dialog, name) =>
		{
			dialog.OnOpenStart += (d) => log.Add(name + " OpenStart");
			dialog.OnOpenFinish += (d) => log.Add(name + " OpenFinish");
			dialog.OnCloseStart += (d) => log.Add(name + " CloseStart");
			dialog.OnCloseFinish += (d) => log.Add(name + " CloseFinish");
		};

		manager.OpenTestDialog(parent, (d) => watch(first = d, "first"));
		// Two frames don't cover the 0.2-second open clip, so the dialog is not yet open; RunUntil
		// then allows up to 60 frames.
		EngineLoop.RunFrames(2);
		Assert.False(first.IsOpen);
		Assert.True(EngineLoop.RunUntil(() => first.IsOpen, 60));

		// The first one is in use, so the same prefab gives a new dialog; it waits until the first has closed.
		manager.OpenTestDialog(parent, (d) => watch(second = d, "second"));
		Assert.NotSame(first, second);
		Assert.False(second.IsOpening);

		first.Close();
		Assert.True(EngineLoop.RunUntil(() => second.IsOpen, 60));
		second.Close();
		Assert.True(EngineLoop.RunUntil(() => !DialogManager.IsActive, 60));

		// The last-dialog events fire only around the second dialog's close, because the first
		// closed while another was waiting; last CloseStart follows second's own CloseStart, and
		// last CloseFinish follows second's CloseFinish.
		Assert.Equal(new[]
		{
			"first OpenStart", "first OpenFinish", "first CloseStart", "first CloseFinish",
			"second OpenStart", "second OpenFinish", "second CloseStart", "last CloseStart", "second CloseFinish", "last CloseFinish",
		}, log);
		Assert.False(first.gameObject.activeSelf);
		Assert.False(first.Used);
	}
}
