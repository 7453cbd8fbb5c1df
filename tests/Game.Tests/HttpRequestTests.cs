/*
 * Runs the game's request path against a local HttpListener that unpacks each request and answers
 * in the same compressed MsgPack form. It then checks a success, a response code other than one
 * and a corrupted answer. A test sets the fields before sending, and the server loop writes back
 * what it received for the test to read.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using MsgPack;
using UnityEngine;
using Xunit;

public class HttpRequestTests : IDisposable
{
	private readonly HttpListener listener = new HttpListener();
	/// <summary>
	/// The client takes 1 as success; any other code reaches the failed callback.
	/// </summary>
	private int responseCode = 1;
	private bool breakCheckDigit;
	private string lastPath;
	private RequestData_TitleMaintenance lastRequest;

	public HttpRequestTests()
	{
		EngineLoop.Reset();
		// Binding port 0 lets the system pick a free port, which the listener then takes once the
		// probe releases it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(Serve);
		NetworkSetting.Instance.offlineMode = false;
		NetworkSetting.UseNetworkInfo.appUrl = "http://127.0.0.1:" + port + "/";
		new GameObject("HttpRequestManager").AddComponent<HttpRequestManager>();
	}

	public void Dispose()
	{
		// Closing makes the pending GetContextAsync throw, which ends the Serve loop.
		listener.Close();
		EngineLoop.Reset();
	}

	// The peer speaks the wire format both ways: check digit and deflate around a MsgPack map.
	private async Task Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			MemoryStream body = new MemoryStream();
			context.Request.InputStream.CopyTo(body);
			lastPath = context.Request.Url.AbsolutePath;
			lastRequest = new ObjectPacker().Unpack<RequestData_TitleMaintenance>(AppHttpRequest.Decompress(body.ToArray(), new byte[1024]));
			ResponseData_TitleMaintenance response = new ResponseData_TitleMaintenance { response_code = responseCode, server_time = 1700000000, play_enable = true };
			byte[] answer = AppHttpRequest.Compress(new ObjectPacker().Pack(response));
			if (breakCheckDigit)
			{
				// Inverting the first byte spoils the answer, so the client reports an unknown
				// error instead of decoding it.
				answer[0] ^= 0xFF;
			}
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}
	}

	private (ResponseData_TitleMaintenance, int) Send()
	{
		ResponseData_TitleMaintenance succeeded = null;
		// Stays 0 unless the failed callback runs, which is how the tests tell success from
		// failure.
		int failedCode = 0;
		bool done = false;
		AppHttpRequest.Send<ResponseData_TitleMaintenance>(APINames.TITLE_MAINTENANCE, new RequestData_TitleMaintenance(),
			response => { succeeded = response; done = true; },
			(code, response) => { failedCode = code; done = true; return true; });
		// Both callbacks set done; the engine loop is pumped until one of them has run.
		Assert.True(EngineLoop.RunUntil(() => done, 5000));
		return (succeeded, failedCode);
	}

	[Fact]
	public void Send_RoundTripsThroughHttpMsgPackRequest()
	{
		var (response, failedCode) = Send();

		Assert.Equal(0, failedCode);
		Assert.True(response.play_enable);
		Assert.Equal("/title/Maintenance/", lastPath);
		Assert.Equal("android", lastRequest.platform);
		Assert.Equal(ApplicationSetting.Version, lastRequest.app_version);
		Assert.False(string.IsNullOrEmpty(lastRequest.request_id));
	}

	[Fact]
	public void ResponseCodeOtherThanOne_ReachesFailedCallback()
	{
		responseCode = ErrorCodeDefine.CODE_MAINTENANCE;

		var (response, failedCode) = Send();

		Assert.Null(response);
		Assert.Equal(ErrorCodeDefine.CODE_MAINTENANCE, failedCode);
	}

	[Fact]
	public void BrokenCheckDigit_GivesUnknownErrorCode()
	{
		breakCheckDigit = true;

		var (response, failedCode) = Send();

		Assert.Null(response);
		Assert.Equal(ErrorCodeDefine.CODE_UNKNOWN_ERROR, failedCode);
	}
}
