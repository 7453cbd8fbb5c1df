/*
 * Tests of the account transfer flow at the title, each against its own local server: taking an
 * account over with a typed code, refusing a code the server didn't issue, and showing and copying
 * codes in groups of four. Type opens the transfer form from the start button and types into it.
 * Common_ContactID_Dialog_01 gives the contact code dialog a label that the tests read back.
 */
using GameServer;
using UnityEngine;
using VelveRix;
using Xunit;
using SceneManager = VelveRix.SceneManager;

public class TransferTests
{
	/// <summary>A device with no account at the title: the start button opens the transfer form, whose code is typed in.</summary>
	static Common_TakeoveCode_Dialog_01 Type(TitleTopController top, string typed)
	{
		// The callers clear the user first, so the start button asks in a message window, and
		// pressing Yes there opens the transfer form.
		TestGame.Click(top, "OnButtonClick");
		TitleStage.Press(TestGame.Message(), "Yes");
		Common_TakeoveCode_Dialog_01 form = TestGame.Opened<Common_TakeoveCode_Dialog_01>();
		form.Input.value = typed;
		// The form trims the text and enables its Yes button in OnInputChanged, so it is called by
		// hand after the value is set.
		form.OnInputChanged();
		return form;
	}

	[Fact]
	public void TransferCode_TakesTheAccountOver_AndGoesOnToDownload()
	{
		using (var server = new Server())
		{
			TitleStage.Start(server.Url);
			AccountManager.Load();
			TitleTopController top = TitleStage.Title();
			// The old device's account and the code it shows.
			RuntimeData.UserID = 0;
			StartupLoginController.LoginSequence(HttpRequestManager.Instance, false);
			Assert.True(EngineLoop.RunUntil(() => 0 < RuntimeData.UserID && !AppHttpRequest.IsRequesting, 3000));
			// The old account's id and code are kept so the takeover can be compared against them
			// once this device is cleared.
			int userId = RuntimeData.UserID;
			string code = RuntimeData.TransferCode;

			// With no user and no token, this device looks like a new one at the title.
			RuntimeData.UserID = 0;
			RuntimeData.AuthToken = null;
			// A dash follows the first four characters, as a user might type it; the check on the
			// shown form drops dashes before comparing.
			Common_TakeoveCode_Dialog_01 form = Type(top, code.Substring(0, 4) + "-" + code.Substring(4));
			TitleStage.Press(form, "Yes");
			// Centre closes the message after Yes, and the form opens again showing the code taken
			// over; its No button goes on to Download.
			TitleStage.Press(TestGame.Message(), "Center");
			Common_TakeoveCode_Dialog_01 shown = TestGame.Opened<Common_TakeoveCode_Dialog_01>();
			Assert.Equal(code, shown.Input.value.Replace("-", ""));
			TitleStage.Press(shown, "No");
			Assert.True(EngineLoop.RunUntil(() => "Download" == SceneManager.LoadingSceneName, 300));
			Assert.Equal(userId, RuntimeData.UserID);
			Assert.Equal(userId, AccountManager.UserID);

			// The next launch logs in with the pass phrase saved by the transfer.
			RuntimeData.AuthToken = null;
			StartupLoginController.LoginSequence(HttpRequestManager.Instance, false);
			Assert.True(EngineLoop.RunUntil(() => null != RuntimeData.AuthToken && !AppHttpRequest.IsRequesting, 3000));
			Assert.Equal(1, StartupLoginController.LastHttpErrorCode);
		}
	}

	[Fact]
	public void WrongCode_IsToldAndTheFormComesBack_AndTheFormKeepsTwelveLettersAndDigits()
	{
		using (var server = new Server())
		{
			TitleStage.Start(server.Url);
			AccountManager.Load();
			TitleTopController top = TitleStage.Title();
			RuntimeData.UserID = 0;

			Common_TakeoveCode_Dialog_01 form = Type(top, "");
			Assert.False(form.Yes.isEnabled);
			form.Input.value = "abcdefghij-klm";
			form.OnInputChanged();
			// The dash is dropped and the rest is cut to twelve: "abcdefghijklm" has thirteen
			// letters, so "m" goes.
			Assert.Equal("abcdefghijkl", form.Input.value);
			Assert.True(form.Yes.isEnabled);

			// A code the server didn't issue: the error closes, and the transfer form is offered again.
			TitleStage.Press(form, "Yes");
			// Centre closes the error, and Yes on the message that follows reopens the same form
			// instance.
			TitleStage.Press(TitleStage.ErrorDialog(), "Center");
			TitleStage.Press(TestGame.Message(), "Yes");
			Assert.Same(form, TestGame.Opened<Common_TakeoveCode_Dialog_01>());
			Assert.Equal(ErrorCodeDefine.CODE_FAILED_TRANSFER_CODE_NOTFOUND, StartupLoginController.LastHttpErrorCode);
			Assert.Equal(0, RuntimeData.UserID);
			Assert.Equal("Title", SceneManager.CurrentSceneName);
			// No load is pending, so the title was never left.
			Assert.Null(SceneManager.LoadingSceneName);
		}
	}

	[Fact]
	public void Codes_AreShownInFours_AndCopied()
	{
		using (var server = new Server())
		{
			TitleStage.Start(server.Url);
			AccountManager.Load();
			TitleTopController top = TitleStage.Title();
			TitleTests.LogIn();
			string code = RuntimeData.TransferCode;

			TestGame.Click(top, "OnButtonClickTransfarCode");
			Common_TakeoveCode_Dialog_01 transfer = TestGame.Opened<Common_TakeoveCode_Dialog_01>();
			// A twelve-character code is shown as characters 0–3, 4–7 and 8–11, joined by dashes.
			Assert.Equal(code.Substring(0, 4) + "-" + code.Substring(4, 4) + "-" + code.Substring(8), transfer.Input.value);
			TitleStage.Press(transfer, "Yes");
			Assert.Equal(code, NativeAccessor.Clipboard);
			TitleStage.Press(TestGame.Message(), "Center");
			TitleStage.Press(transfer, "No");

			// The contact code, from the global menu's entry.
			AppSceneBase.CommonMenuManager.OpenUserCodeConfirmDialog(null);
			Common_ContactID_Dialog_01 contact = TestGame.Opened<Common_ContactID_Dialog_01>();
			Assert.Equal(RuntimeData.UserCode.Substring(0, 4) + "-" + RuntimeData.UserCode.Substring(4, 4) + "-" + RuntimeData.UserCode.Substring(8), contact.Shown);
			TitleStage.Press(contact, "Yes");
			Assert.Equal(RuntimeData.UserCode, NativeAccessor.Clipboard);
		}
	}
}

public class Common_ContactID_Dialog_01 : CommonUserCodeDialog
{
	public string Shown { get { return GetComponent<UILabel>().text; } }

	protected override void Awake()
	{
		// The label is set before base.Awake runs, as the inspector would have set it; the buttons
		// are added afterwards if the prefab gave none.
		TestGame.Inspect(this, "m_LabelCode", gameObject.AddComponent<UILabel>());
		base.Awake();
		TestGame.Buttons(this);
	}
}
