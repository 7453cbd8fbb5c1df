/*
 * Tests the options dialog's sound and notification settings. Each test boots the menu stage,
 * clears the saved user data, opens the dialog through the common menu manager and changes sliders
 * or buttons. CloseAndReload then closes the dialog and reads back what was saved on the device.
 * The nested Common_OptionDialog_01 stands in for the dialog's prefab: it makes its link children
 * and hooks the three sliders to the dialog's change handlers before the dialog itself wakes.
 */
using UnityEngine;
using VelveRix;
using VelveRix.Sound;
using Xunit;

public class OptionTests
{
	static float Volume(string group) { return SoundManager.Get().GetPlayer(group).Volume; }

	static UISlider Slider(CommonOptionDialog option, string sound) { return option.transform.Find(sound + ".slider").GetComponent<UISlider>(); }

	/// <summary>Closes the dialog with its close button and gives the settings saved on the device.</summary>
	static SDUserData.UserData CloseAndReload(CommonOptionDialog option)
	{
		option.OnButtonClickCenter();
		// The saved data is read only once the close has finished and no HTTP request is pending,
		// so the load sees what closing wrote and not the settings from before.
		Assert.True(EngineLoop.RunUntil(() => !option.IsOpening && !AppHttpRequest.IsRequesting, 300));
		Assert.True(SaveDataAccessor<SDUserData>.Load());
		return SaveDataAccessor<SDUserData>.Data.user;
	}

	[Fact]
	public void ChangedOptions_AreSentAndSaved_AndTheBgmVolumeFollowsItsSlider()
	{
		MenuStage.Boot();
		SaveDataAccessor<SDUserData>.Delete();
		AppSceneBase.CommonMenuManager.OpenOptionDialog();
		var option = TestGame.Opened<CommonOptionDialog>();

		Slider(option, "m_BGMSetting").value = 0.4f;
		Assert.Equal("40", MenuStage.Text(option, "m_BGMSetting.label"));
		// With the slider at 0.4 the label shows 40, and the BGM player gets half of it: 0.4 × 0.5
		// = 0.2.
		Assert.Equal(0.2f, Volume(SeCategoryType.BGM), 3);
		// Remote push is kept on the server: menu/UpdateUserOption answers, and its answer is saved.
		option.OnClickSwitchButton(1, false);

		var saved = CloseAndReload(option);
		Assert.Equal(0.4f, saved.bgmVolume, 3);
		Assert.False(saved.useRemotePush);
		Assert.True(saved.useHPPush);
	}

	[Fact]
	public void Muting_SilencesAChannel_ButKeepsItsVolume_AndAVoiceVolumeSetBackToTheDefaultIsSaved()
	{
		MenuStage.Boot();
		SaveDataAccessor<SDUserData>.Delete();
		// The voice volume starts at 0.5, so setting its slider to 1 later is a change the save
		// has to record.
		SaveDataAccessor<SDUserData>.Data.user.voiceVolume = 0.5f;
		SaveDataAccessor<SDUserData>.Save();
		AppSceneBase.CommonMenuManager.OpenOptionDialog();
		var option = TestGame.Opened<CommonOptionDialog>();
		// Each channel plays at its own share of the slider: BGM half, SE 0.8, voice all.
		Assert.Equal(0.5f, Volume(SeCategoryType.VOICE), 3);
		Assert.Equal(0.8f, Volume(SeCategoryType.SE), 3);

		// The first press mutes SE: its player goes to 0 and its label to 0. The second press
		// brings back 0.8, so the saved seVolume stays 1 and enableSeVolume stays true.
		option.OnClickSoundButton(1);
		Assert.Equal(0f, Volume(SeCategoryType.SE));
		Assert.Equal("0", MenuStage.Text(option, "m_SESetting.label"));
		option.OnClickSoundButton(1);
		Assert.Equal(0.8f, Volume(SeCategoryType.SE), 3);

		Slider(option, "m_VoiceSetting").value = 1f;
		var saved = CloseAndReload(option);
		Assert.Equal(1f, saved.voiceVolume);
		Assert.Equal(1f, saved.seVolume);
		Assert.True(saved.enableSeVolume);
	}

	/// <summary>The dialog as its prefab gives it: its links made and its sliders calling back.</summary>
	public class Common_OptionDialog_01 : CommonOptionDialog
	{
		protected override void Awake()
		{
			TestGame.Fill(this);
			// These make 2 switch buttons, 3 toggles and 4 bottom buttons, all before the sliders
			// are hooked and before base.Awake runs.
			for (int i = 0; i < 2; i++) TestGame.MadeByLink(this, "OnCreateSwitchButton", i, typeof(CmnButtonSwitch));
			for (int i = 0; i < 3; i++) TestGame.MadeByLink(this, "OnCreateToggle", i, typeof(UIToggle));
			for (int i = 0; i < 4; i++) TestGame.MadeByLink(this, "OnCreateBottomButton", i, typeof(CmnDialogButton));
			EventDelegate.Add(Slider(this, "m_BGMSetting").onChange, new EventDelegate(this, "OnBGMValueChange"));
			EventDelegate.Add(Slider(this, "m_SESetting").onChange, new EventDelegate(this, "OnSEValueChange"));
			EventDelegate.Add(Slider(this, "m_VoiceSetting").onChange, new EventDelegate(this, "OnVoiceValueChange"));
			base.Awake();
		}
	}
}
