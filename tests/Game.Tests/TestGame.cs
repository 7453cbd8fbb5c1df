using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using VelveRix;
using Xunit;

/// <summary>A link whose prefab (or path), number and callback the test hands over, as the inspector would.</summary>
public class TestLink : LinkPrefab
{
	public TestLink Set(GameObject prefab, int number = 0, string callback = "")
	{
		m_PrefabObj = prefab;
		m_Number = number;
		m_CallbackName = callback;
		return this;
	}

	public TestLink Load(string path, int number, string callback)
	{
		m_LinkType = LinkType.Load;
		m_PrefabPath = path;
		return Set(null, number, callback);
	}
}

/// <summary>
/// What the job tests share: a fresh engine holding the persistent objects of the first scene, offline (the
/// dummy responses of AppHttpRequest answer) unless a server is given, and a request sent and waited for.
/// </summary>
public static class TestGame
{
	public static void Start(string appUrl = null)
	{
		EngineLoop.Reset();
		// The game's own process-wide state goes with the engine: no pooled or loaded message dialog, no open dialog,
		// no input lock, no request, purchase or scene change in flight (a reset engine drops them unfinished), no scene
		// history, parameter or handler, no loaded tutorial record, no user and no store handlers.
		foreach (FieldInfo f in typeof(CommonMenuManager).GetFields(Any))
		{
			if (f.GetValue(null) is ICollection pool) Clear(pool); else f.SetValue(null, null);
		}
		DialogManager.Clear();
		while (DWInput.IsInputLock)
		{
			DWInput.Unlock();
		}
		Set(typeof(AppHttpRequest), "requestCount", 0);
		Set(typeof(AppPurchaseRequest), "processing", false);
		Set(typeof(SceneManager), "s_State", SceneLoadState.StateType.None);
		Set(typeof(SceneManager), "s_Routine", null);
		foreach (object c in new object[] { SceneManager.PreFadeCallback, SceneManager.PreLoadCallback, SceneManager.PostLoadCallback, SceneManager.PostFadeCallback,
			typeof(AppSceneBase).GetField("sceneHistoryStack", Any).GetValue(null) })
		{
			Clear(c);
		}
		AppSceneBase.CtrlParam = null;
		Set(typeof(AppSceneBase), "initRequestCoroutine", null);
		Set(typeof(AppSceneBase), "initResponseData", null);
		// The stand-in has no scene asset bundles (art is not written): the flag set here keeps every scene from registering
		// AppSceneBase's wait for them (the first scene to wake would register it otherwise).
		Set(typeof(AppSceneBase), "isAddAssetBundleLoadCallback", true);
		Set(typeof(TutorialManager), "sdTutorial", null);
		RuntimeData.UserID = 0;
		PurchaseManager.OnItemAdded = null;
		PurchaseManager.OnItemRemoved = null;
		PurchaseManager.OnStoreClosed = null;
		PurchaseManager.OnRestoreFinished = null;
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

	const BindingFlags Any = BindingFlags.Static | BindingFlags.NonPublic;

	static void Clear(object o) => o.GetType().GetMethod("Clear", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(o, null);

	static void Set(Type type, string field, object value) => type.GetField(field, Any).SetValue(null, value);

	/// <summary>A field of the object's class or a base, public or not.</summary>
	public static FieldInfo Field(object target, string name)
	{
		for (Type t = target.GetType(); ; t = t.BaseType)
		{
			FieldInfo f = (t ?? throw new MissingFieldException(name)).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (null != f) return f;
		}
	}

	/// <summary>Sets a serialized field, as the inspector does.</summary>
	public static void Inspect(object target, string field, object value) => Field(target, field).SetValue(target, value);

	public static T Get<T>(object target, string field) => (T)Field(target, field).GetValue(target);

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

// The dialog prefabs several jobs load by name; the stand-in puts the class of the prefab's name on it.
public class Common_DialogWindow_01 : CommonDialog { protected override void Awake() { BattleTests.Fill(this); base.Awake(); } }

public class Common_SaleConfirmationDialog_01 : CmnSaleConfirmationDialog
{
	public UILabel Price;

	protected override void Awake()
	{
		Price = new GameObject("Price").AddComponent<UILabel>();
		TestGame.Inspect(this, "m_CostPriceLabel", Price);
		BattleTests.Fill(this);
		base.Awake();
	}

	/// <summary>Waits for the sale dialog to open.</summary>
	public static Common_SaleConfirmationDialog_01 Opened()
	{
		Common_SaleConfirmationDialog_01 dialog = null;
		Assert.True(EngineLoop.RunUntil(() => null != (dialog = UnityEngine.Object.FindObjectOfType<Common_SaleConfirmationDialog_01>()) && dialog.IsOpen, 100));
		return dialog;
	}
}
