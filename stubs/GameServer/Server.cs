// Stand-in for the game server: an HTTP listener on 127.0.0.1 speaking the client's wire format (POST appUrl + action +
// "?id=" + id; bodies both ways are AppHttpRequest.Compress of a MsgPack map). It answers each APINames action with the
// ResponseData class the client unpacks, filled only as far as the launch and login path, a new user's tutorial step and Home need; the rest get the defaults.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MsgPack;

namespace GameServer
{
	public class Server : IDisposable
	{
		class Account
		{
			public string PassPhrase, Token, Name, TransferCode;
		}

		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<int, Account> accounts = new Dictionary<int, Account>();
		readonly byte[] masterData;
		readonly int masterVersion;

		/// <summary>The appUrl the client points at.</summary>
		public string Url { get; }

		/// <summary>Gets one line for each request: the action and the response code (or the HTTP status).</summary>
		public Action<string> Log;

		/// <summary>While set, the server is in maintenance with this message: title/Maintenance says play is off, every other action answers CODE_MAINTENANCE.</summary>
		public string Maintenance;

		/// <summary>Listens on 127.0.0.1 at the port given, or a free one for 0.</summary>
		public Server(int port = 0)
		{
			masterData = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "Dummy", "DummyMasterData.bytes"));
			masterVersion = new ObjectPacker().Unpack<ResponseData_DownloadMasterData>(masterData).current_master_version;
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Url = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add(Url);
			listener.Start();
			new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start();
		}

		public void Dispose()
		{
			listener.Close();
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				try
				{
					Handle(context);
				}
				catch (Exception e)
				{
					Log?.Invoke(context.Request.Url.AbsolutePath + " failed: " + e.Message);
					try { context.Response.StatusCode = 500; } catch (Exception) { }
				}
				try { context.Response.Close(); } catch (Exception) { }
			}
		}

		void Handle(HttpListenerContext context)
		{
			string action = context.Request.Url.AbsolutePath.TrimStart('/');
			var body = new MemoryStream();
			context.Request.InputStream.CopyTo(body);
			byte[] plain = AppHttpRequest.Decompress(body.ToArray(), new byte[1024]);
			// The class names follow the action: "short_ranking/Init/" is RequestData_Short_RankingInit / ResponseData_Short_RankingInit.
			string[] parts = action.Split('/');
			string suffix = parts.Length < 2 ? "" : CultureInfo.InvariantCulture.TextInfo.ToTitleCase(parts[0]) + parts[1];
			Type resType = typeof(AppHttpRequest).Assembly.GetType("ResponseData_" + suffix);
			if (plain == null || resType == null)
			{
				context.Response.StatusCode = plain == null ? 400 : 404;
				Log?.Invoke(action + " HTTP " + context.Response.StatusCode);
				return;
			}
			Type reqType = typeof(AppHttpRequest).Assembly.GetType("RequestData_" + suffix) ?? typeof(RequestData_Base);
			var req = (RequestData_Base)new ObjectPacker().Unpack(reqType, plain);
			// A known user's request with a token other than the account's is unauthorized (login/ proves itself otherwise).
			if (!action.StartsWith("login/") && accounts.TryGetValue(req.user_id, out Account known) && known.Token != req.auth_token)
			{
				context.Response.StatusCode = 401;
				Log?.Invoke(action + " HTTP 401");
				return;
			}
			var res = action == "download/MasterData/" ? new ObjectPacker().Unpack<ResponseData_DownloadMasterData>(masterData) : (ResponseData_Base)Activator.CreateInstance(resType);
			res.response_code = ErrorCodeDefine.CODE_SUCCESS;
			res.server_time = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			res = Answer(action, req, res);
			Log?.Invoke(action + " " + res.response_code);
			byte[] bytes = AppHttpRequest.Compress(new ObjectPacker().Pack(res));
			context.Response.ContentType = "application/octet-stream";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		}

		/// <summary>Answers one request: fills res (or gives another answer in its place).</summary>
		protected virtual ResponseData_Base Answer(string action, RequestData_Base req, ResponseData_Base res)
		{
			Account account;
			if (Maintenance != null)
			{
				if (res is ResponseData_TitleMaintenance notice)
				{
					notice.message = Maintenance;
				}
				if (action != "title/Maintenance/")
				{
					res.response_code = ErrorCodeDefine.CODE_MAINTENANCE;
				}
				return res;
			}
			switch (action)
			{
			case "login/Startup/":
				{
					var q = (RequestData_LoginStartup)req;
					var r = (ResponseData_LoginStartup)res;
					r.user_id = accounts.Count + 1;
					account = new Account { PassPhrase = q.pass_phrase, Token = Guid.NewGuid().ToString("N"), Name = q.user_name, TransferCode = Guid.NewGuid().ToString("N").Substring(0, 10).ToUpperInvariant() };
					accounts[r.user_id] = account;
					r.auth_token = account.Token;
					r.user_name = account.Name;
					r.user_code = UserCode(r.user_id);
					r.friend_code = FriendCode(r.user_id);
					r.transfar_code = account.TransferCode;
				}
				break;
			case "login/Auth/":
				{
					// The saved account proves itself with the pass phrase it gave at login/Startup.
					var q = (RequestData_LoginAuth)req;
					var r = (ResponseData_LoginAuth)res;
					if (!accounts.TryGetValue(q.user_id, out account) || account.PassPhrase != q.pass_phrase)
					{
						res.response_code = ErrorCodeDefine.CODE_FAILED_AUTH_USER;
						break;
					}
					r.auth_token = account.Token;
					r.user_name = account.Name;
					r.user_code = UserCode(q.user_id);
					r.friend_code = FriendCode(q.user_id);
					r.transfar_code = account.TransferCode;
				}
				break;
			case "login/Transfer/":
				{
					var q = (RequestData_LoginTransfer)req;
					var r = (ResponseData_LoginTransfer)res;
					foreach (var pair in accounts)
					{
						if (pair.Value.TransferCode == q.transfer_code)
						{
							r.user_id = pair.Key;
						}
					}
					if (r.user_id == 0)
					{
						res.response_code = ErrorCodeDefine.CODE_FAILED_TRANSFER_CODE_NOTFOUND;
						break;
					}
					account = accounts[r.user_id];
					account.PassPhrase = q.pass_phrase;
					r.auth_token = account.Token;
					r.user_name = account.Name;
					r.user_code = UserCode(r.user_id);
					r.friend_code = FriendCode(r.user_id);
					r.transfar_code = account.TransferCode;
				}
				break;
			case "title/Maintenance/":
				((ResponseData_TitleMaintenance)res).play_enable = true;
				break;
			case "menu/UpdateUserOption/":
				// The option block as stored is the one it was sent.
				((ResponseData_MenuUpdateUserOption)res).option_data = ((RequestData_MenuUpdateUserOption)req).option_data;
				break;
			case "home/Init/":
				// The account's user record: its id and name, the rest at their defaults.
				accounts.TryGetValue(req.user_id, out account);
				((ResponseData_HomeInit)res).user_data = new UserData { user_id = req.user_id, name = account?.Name };
				break;
			case "title/CheckResourceUpdate/":
				((ResponseData_TitleCheckResourceUpdate)res).play_enable = true;
				((ResponseData_TitleCheckResourceUpdate)res).require_update = req.master_version < masterVersion;
				break;
			}
			return res;
		}

		static string UserCode(int userId)
		{
			return userId.ToString("D9");
		}

		static string FriendCode(int userId)
		{
			return "F" + userId.ToString("D8");
		}
	}
}
