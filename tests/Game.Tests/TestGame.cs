using System;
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
