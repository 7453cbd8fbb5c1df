using UnityEngine;
using Xunit;

public class ProfileTests
{
	static JobFMenuScene EnterMenu()
	{
		JobFStage.Boot();
		JobFStage.Prefab<CmnInputDialog>(AppUtil.GetCommonDialogPrefabPath("Common_InputDialog_01"));
		JobFStage.Prefab<CmnNameInputConfirmDialog>(AppUtil.GetCommonDialogPrefabPath("Common_NameInputConfirmationDialog_01"));
		JobFStage.Prefab<CmnBirthdayDialog>(AppUtil.GetCommonDialogPrefabPath("Common_BirthdayInputDialog_01"));
		return JobFStage.Enter<JobFMenuScene>(0);
	}

	[Fact]
	public void Comment_Name_AndBirthday_AreSentAndKept()
	{
		JobFMenuScene scene = EnterMenu();
		// The player's own profile, as the profile menu fetches it.
		MenuScene.Param.target_user_id = RuntimeData.UserID;
		JobFStage.Run(scene, scene.RequestProfileInit());
		var page = JobFStage.ProfilePage();

		page.OnClickUpdateCommentButton();
		var comment = JobFStage.Opened<CmnInputDialog>();
		TestGame.Get<UIInput>(comment, "m_Input").value = "Hello";
		comment.OnButtonClickYes();
		JobFStage.Done();
		Assert.Equal("Hello", MenuScene.Param.FocusProfile.profile_comment);
		Assert.Equal("Hello", TestGame.Get<UILabel>(page, "m_CommentLabel").text);

		RuntimeData.UserName = "dummy";
		AppSceneBase.CommonMenuManager.OpenInputNameDialog();
		var name = JobFStage.Opened<CmnInputDialog>();
		Assert.Equal("dummy", TestGame.Get<UIInput>(name, "m_Input").value);
		TestGame.Get<UIInput>(name, "m_Input").value = "Rin";
		name.OnButtonClickCenter();
		JobFStage.Opened<CmnNameInputConfirmDialog>().OnButtonClickYes();
		JobFStage.Settle();
		Assert.Equal("Rin", RuntimeData.UserName);
		Assert.True(EngineLoop.RunUntil(() => !name.IsOpening, 100));

		AppSceneBase.CommonMenuManager.OpenBirthdayDialog(6, 15);
		JobFStage.Opened<CmnBirthdayDialog>().OnButtonClickCenter();
		JobFStage.Settle();
		Assert.Equal(new[] { 6, 15 }, new[] { RuntimeData.BirthMonth, RuntimeData.BirthDay });
	}

	[Fact]
	public void Birthday_DayFollowsTheMonthsLength()
	{
		EnterMenu();
		AppSceneBase.CommonMenuManager.OpenBirthdayDialog(1, 31);
		var dialog = JobFStage.Opened<CmnBirthdayDialog>();
		var month = dialog.transform.Find("m_MonthPulldown").GetComponent<CmnPulldownListButton>();
		var day = dialog.transform.Find("m_DayPulldown").GetComponent<CmnPulldownListButton>();
		int DayAfter(CmnPulldownListButton pulldown, int value)
		{
			pulldown.OnClickListItem(new CmnPulldownListButton.OptionData(value, string.Empty));
			EngineLoop.RunFrames(3);
			return day.GetValue();
		}

		Assert.Equal(31, day.GetValue());
		Assert.Equal(30, DayAfter(month, 4));
		Assert.Equal(29, DayAfter(month, 2));
		Assert.Equal(29, DayAfter(month, 12));
		Assert.Equal(10, DayAfter(day, 10));
		Assert.Equal(10, DayAfter(month, 11));
		Assert.Equal(30, DayAfter(day, 30));
		Assert.Equal(29, DayAfter(month, 2));
		dialog.OnButtonClickCenter();
		JobFStage.Settle();
		Assert.Equal(new[] { 2, 29 }, new[] { RuntimeData.BirthMonth, RuntimeData.BirthDay });
	}
}
