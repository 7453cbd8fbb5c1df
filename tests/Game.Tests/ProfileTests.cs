/*
 * Drives the profile menu through its comment, name and birthday dialogs and checks what each one
 * stores in the param, the page and RuntimeData. The nested Menu_Profile_01 fills its own
 * serialized parts and makes the two player buttons and the helper button before the base Awake
 * runs. EnterMenu boots the stage with the three dialog prefabs registered and enters the menu by
 * its type number. Each test then opens a dialog, sets its input, confirms, and runs until the
 * answer arrives before reading the stored values.
 */
using UnityEngine;
using Xunit;

public class ProfileTests
{
	/// <summary>The profile menu as its prefab gives it, with the player's two buttons and the helper button its links make.</summary>
	public class Menu_Profile_01 : MenuProfileController
	{
		/// <summary>
		/// Runs ahead of base.Awake so the base setup finds m_PlayerButtonNum and every button
		/// already in place.
		/// </summary>
		protected override void Awake()
		{
			TestGame.Fill(this);
			TestGame.Inspect(this, "m_PlayerButtonNum", 2);
			// The count of 2 set just above and this loop's bound go together; changing one alone
			// leaves a button count that does not match the buttons made.
			for (int i = 0; i < 2; i++)
			{
				// Each player button gets link number i, 0 and 1, as the two links would pass
				// them.
				OnCreatePlayerButton(TestLink.Number(i), TestGame.Child(transform, "PlayerButton" + i, typeof(CmnDialogButton)));
			}
			OnCreateHelperDetailButton(TestLink.Number(0), TestGame.Child(transform, "HelperButton", typeof(CmnDialogButton)));
			base.Awake();
		}
	}

	static TestMenuScene EnterMenu()
	{
		PastTutorialStage.Boot();
		// All three dialogs are registered before the menu is entered, since the tests open each
		// of them from the menu.
		PastTutorialStage.Prefab<CmnInputDialog>(AppUtil.GetCommonDialogPrefabPath("Common_InputDialog_01"));
		PastTutorialStage.Prefab<CmnNameInputConfirmDialog>(AppUtil.GetCommonDialogPrefabPath("Common_NameInputConfirmationDialog_01"));
		PastTutorialStage.Prefab<CmnBirthdayDialog>(AppUtil.GetCommonDialogPrefabPath("Common_BirthdayInputDialog_01"));
		return TestGame.Enter<TestMenuScene>((int)MenuScene.MenuType.Profile);
	}

	[Fact]
	public void Comment_Name_AndBirthday_AreSentAndKept()
	{
		// The profile menu fetches the player's own profile.
		EnterMenu();
		// With no other user chosen, the menu targets the player's own id.
		Assert.Equal(RuntimeData.UserID, MenuScene.Param.target_user_id);
		var page = TestGame.Opened<MenuProfileController>();

		page.OnClickUpdateCommentButton();
		var comment = TestGame.Opened<CmnInputDialog>();
		TestGame.Get<UIInput>(comment, "m_Input").value = "Hello";
		comment.OnButtonClickYes();
		// Done is called before the checks, which read the stored comment and the page's label.
		PastTutorialStage.Done();
		Assert.Equal("Hello", MenuScene.Param.FocusProfile.profile_comment);
		Assert.Equal("Hello", TestGame.Get<UILabel>(page, "m_CommentLabel").text);

		RuntimeData.UserName = "dummy";
		AppSceneBase.CommonMenuManager.OpenInputNameDialog();
		var name = TestGame.Opened<CmnInputDialog>();
		// The name dialog opens filled with the current name.
		Assert.Equal("dummy", TestGame.Get<UIInput>(name, "m_Input").value);
		TestGame.Get<UIInput>(name, "m_Input").value = "Rin";
		name.OnButtonClickCenter();
		// Renaming takes two confirmations, the centre button of the input dialog and then Yes in
		// the confirm dialog; UserName changes only after the answer.
		TestGame.Opened<CmnNameInputConfirmDialog>().OnButtonClickYes();
		TestGame.RunUntilAnswered();
		Assert.Equal("Rin", RuntimeData.UserName);
		Assert.True(EngineLoop.RunUntil(() => !name.IsOpening, 100));

		AppSceneBase.CommonMenuManager.OpenBirthdayDialog(6, 15);
		TestGame.Opened<CmnBirthdayDialog>().OnButtonClickCenter();
		TestGame.RunUntilAnswered();
		// Confirming without touching the pulldowns stores the month and day OpenBirthdayDialog
		// was given.
		Assert.Equal(new[] { 6, 15 }, new[] { RuntimeData.BirthMonth, RuntimeData.BirthDay });
	}

	[Fact]
	public void Birthday_DayFollowsTheMonthsLength()
	{
		EnterMenu();
		AppSceneBase.CommonMenuManager.OpenBirthdayDialog(1, 31);
		var dialog = TestGame.Opened<CmnBirthdayDialog>();
		var month = dialog.transform.Find("m_MonthPulldown").GetComponent<CmnPulldownListButton>();
		var day = dialog.transform.Find("m_DayPulldown").GetComponent<CmnPulldownListButton>();
		// Picks a value in a pulldown, waits three frames for the dialog to react, and returns
		// what the day pulldown then shows.
		int DayAfter(CmnPulldownListButton pulldown, int value)
		{
			pulldown.OnClickListItem(new CmnPulldownListButton.OptionData(value, string.Empty));
			EngineLoop.RunFrames(3);
			return day.GetValue();
		}

		Assert.Equal(31, day.GetValue());
		// A day past the new month's length is cut to it: 31 becomes 30 under April and 29 under
		// February, so February allows the leap day.
		Assert.Equal(30, DayAfter(month, 4));
		Assert.Equal(29, DayAfter(month, 2));
		// Moving to a longer month keeps the cut day (29 stays under December); a day picked by
		// hand survives any month, and 30 falls to 29 again under February, which is what gets
		// stored.
		Assert.Equal(29, DayAfter(month, 12));
		Assert.Equal(10, DayAfter(day, 10));
		Assert.Equal(10, DayAfter(month, 11));
		Assert.Equal(30, DayAfter(day, 30));
		Assert.Equal(29, DayAfter(month, 2));
		dialog.OnButtonClickCenter();
		TestGame.RunUntilAnswered();
		Assert.Equal(new[] { 2, 29 }, new[] { RuntimeData.BirthMonth, RuntimeData.BirthDay });
	}
}
