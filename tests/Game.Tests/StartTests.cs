/*
 * Tests the launch path. One test logs in against a local GameServer as a new account, then logs
 * in again knowing only the saved user ID and expects the same token. The other runs a whole
 * Launch and checks that it goes from Startup to Title, sends login/Init and title/Maintenance,
 * and opens no error dialog. NewHost resets the engine loop and makes the HTTP host.
 */
using System.Collections.Generic;
using GameServer;
using UnityEngine;
using VelveRix;
using Xunit;

public class StartTests
{
	static HttpRequestManager NewHost()
	{
		EngineLoop.Reset();
		return new GameObject("HttpRequestManager").AddComponent<HttpRequestManager>();
	}

	[Fact]
	public void NewAccount_IsSaved_AndAuthIsAcceptedOnTheNextLaunch()
	{
		using (var server = new Server())
		{
			var host = NewHost();
			NetworkSetting.Instance.offlineMode = false;
			NetworkSetting.UseNetworkInfo.appUrl = server.Url;
			// With no user ID or token, the login sequence has to create an account.
			RuntimeData.UserID = 0;
			RuntimeData.AuthToken = null;
			AccountManager.Load();

			StartupLoginController.LoginSequence(host, false);
			Assert.True(EngineLoop.RunUntil(() => null != RuntimeData.AuthToken, 3000));
			int userId = RuntimeData.UserID;
			string token = RuntimeData.AuthToken;

			// The next launch knows only the saved account.
			RuntimeData.UserID = 0;
			RuntimeData.AuthToken = null;
			Assert.True(SaveDataAccessor<SDAccount>.Load());
			// The user ID comes only from the saved account, as on a fresh launch.
			RuntimeData.UserID = AccountManager.UserID;
			Assert.Equal(userId, RuntimeData.UserID);
			StartupLoginController.LoginSequence(host, false);
			Assert.True(EngineLoop.RunUntil(() => null != RuntimeData.AuthToken, 3000));
			Assert.Equal(1, StartupLoginController.LastHttpErrorCode);
			Assert.Equal(token, RuntimeData.AuthToken);
		}
	}

	[Fact]
	public void Launch_GoesFromStartupToTitle_WithNoErrorDialog()
	{
		EngineLoop.Reset();
		RuntimeData.UserID = 0;
		RuntimeData.AuthToken = null;
		var lines = new List<string>();
		using (var launch = new Launch { Output = lines.Add })
		{
			launch.Start(false);
			Assert.True(launch.Run(10, true));
			Assert.False(launch.ErrorDialogOpened);
			Assert.Equal(new[] { "scene Startup", "scene Title" }, lines.FindAll(l => l.StartsWith("scene ")));
			Assert.Contains("request login/Init/ 1", lines);
			Assert.Contains("request title/Maintenance/ 1", lines);
		}
	}
}
