/*
 * Tests how failed requests are handled. Check sends a resource-update check and returns a getter
 * for its answer, which stays null until a response arrives. The first test starts with no server
 * on the chosen port, so the request fails; it then starts a server on that port before pressing
 * retry. The second covers maintenance and the offer to quit at the title. The third covers a
 * stale auth token and a login the server rejects.
 */
using GameServer;
using UnityEngine;
using Xunit;

public class ErrorHandlingTests
{
	static System.Func<ResponseData_TitleCheckResourceUpdate> Check()
	{
		ResponseData_TitleCheckResourceUpdate answer = null;
		AppHttpRequest.Send<ResponseData_TitleCheckResourceUpdate>(APINames.TITLE_CHECKRESOURCEUPDATE, new RequestData_TitleCheckResourceUpdate(), r => answer = r);
		return () => answer;
	}

	[Fact]
	public void FailedRequest_OffersRetry_AndTheRetryIsAnswered()
	{
		// A free port is taken, but nothing listens on it yet, so the first request fails and the
		// error dialog opens.
		int port = TitleStage.FreePort();
		TitleStage.Start("http://127.0.0.1:" + port + "/");
		var answer = Check();
		CommonDialog retry = TitleStage.ErrorDialog();

		using (new Server(port))
		{
			TitleStage.Press(retry, "Center");
			Assert.True(EngineLoop.RunUntil(() => null != answer() && !AppHttpRequest.IsRequesting, 3000));
		}
		Assert.False(ErrorDialog.IsOpen);
	}

	[Fact]
	public void MaintenanceGoesToTheTitle_WhereTheThirdFailureOffersToQuit()
	{
		int port = TitleStage.FreePort();
		using (var server = new Server(port))
		{
			TitleStage.Start(server.Url);
			TitleStage.Title();
			server.Maintenance = "back soon";
			var during = Check();
			TitleStage.Press(TitleStage.ErrorDialog(), "Center");
			TitleStage.AwaitTitle();
			// The maintenance answer never reaches the callback, so the getter is still null after
			// returning to the title.
			Assert.Null(during());
		}

		// Two failures may only be retried; at the title the third one's second button quits.
		var answer = Check();
		TitleStage.Press(TitleStage.ErrorDialog(), "No");
		TitleStage.Press(TitleStage.ErrorDialog(), "No");
		TitleStage.Quits(() => TitleStage.Press(TitleStage.ErrorDialog(), "No"));
		Assert.Null(answer());
	}

	[Fact]
	public void StaleToken_LogsInAgain_ButARejectedLoginEndsInTheDialog()
	{
		using (var server = new Server())
		{
			TitleStage.Start(server.Url);
			AccountManager.Load();
			TitleStage.Title();
			RuntimeData.UserID = 0;
			StartupLoginController.LoginSequence(HttpRequestManager.Instance, false);
			Assert.True(EngineLoop.RunUntil(() => 0 < RuntimeData.UserID && !AppHttpRequest.IsRequesting, 3000));
			string token = RuntimeData.AuthToken;
			// With the token overwritten, the check still gets its answer, and the token
			// afterwards equals the one from the earlier login.
			RuntimeData.AuthToken = "expired";

			var answer = Check();
			Assert.True(EngineLoop.RunUntil(() => null != answer() && !AppHttpRequest.IsRequesting, 3000));
			Assert.Equal(token, RuntimeData.AuthToken);

			// An account the server doesn't know can't log in again: one try, then the error (at the title: quit).
			int auths = 0;
			// Counts each request whose path starts with login/Auth/; exactly one is expected
			// before the error dialog ends the game.
			server.Log = line => auths += line.StartsWith("login/Auth/") ? 1 : 0;
			RuntimeData.UserID = 999;
			StartupLoginController.LoginSequence(HttpRequestManager.Instance, false);
			TitleStage.Quits(() => TitleStage.Press(TitleStage.ErrorDialog(), "Center"));
			Assert.Equal(1, auths);
		}
	}
}
