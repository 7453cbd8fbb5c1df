using System;
using System.Reflection;
using UnityEngine;
using VelveRix;
using Xunit;

/// <summary>
/// What the job tests share: a fresh engine holding the persistent objects of the first scene, offline (the
/// dummy responses of AppHttpRequest answer) unless a server is given, and a request sent and waited for.
/// </summary>
public static class TestGame
{
	public static void Start(string appUrl = null)
	{
		EngineLoop.Reset();
		// The game's own process-wide state goes with the engine: no pooled or loaded message dialog, no input
		// lock, no request in flight (a reset engine drops them uncounted).
		foreach (string pool in new[] { "commonDialogStack", "commonDialogFrontStack", "commonDialogActiveList" })
		{
			object list = typeof(CommonMenuManager).GetField(pool, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			list.GetType().GetMethod("Clear").Invoke(list, null);
		}
		typeof(CommonMenuManager).GetField("commonDialogPrefab", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		while (DWInput.IsInputLock)
		{
			DWInput.Unlock();
		}
		typeof(AppHttpRequest).GetField("requestCount", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
		NetworkSetting.Instance.offlineMode = null == appUrl;
		if (null != appUrl)
		{
			NetworkSetting.UseNetworkInfo.appUrl = appUrl;
		}
		foreach (Type type in new[] { typeof(DWSystem), typeof(HttpRequestManager) })
		{
			GameObject go = new GameObject(type.Name);
			UnityEngine.Object.DontDestroyOnLoad(go);
			go.AddComponent(type);
		}
	}

	/// <summary>Sends the request as the game does and runs frames until it is answered; null when it failed.</summary>
	public static T Send<T>(HttpRequestData api, RequestData_Base req) where T : ResponseData_Base, new()
	{
		T answer = null;
		bool done = false;
		AppHttpRequest.Send<T>(api, req, r => { answer = r; done = true; }, (code, r) => done = true);
		Assert.True(EngineLoop.RunUntil(() => done, 3000), api.action + " got no answer");
		return answer;
	}
}
