using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using VelveRix;
using Xunit;

/// <summary>A link whose prefab (or path), number and callback the test hands over, as the inspector would.</summary>
public class TestLink : LinkPrefab
{
	[SerializeField] bool m_CreateAtOnce;

	public TestLink Set(GameObject prefab, int number = 0, string callback = "")
	{
		m_PrefabObj = prefab;
		m_Number = number;
		m_CallbackName = callback;
		return this;
	}

	/// <summary>A link of that number that makes nothing: what a link hands to its callback.</summary>
	public static TestLink Number(int number)
	{
		var go = new GameObject("Link");
		go.SetActive(false);
		return go.AddComponent<TestLink>().Set(null, number);
	}

	/// <summary>Makes its prefab as it wakes, as a link inside a prefab that another link made does.</summary>
	public TestLink AtOnce()
	{
		m_CreateAtOnce = true;
		return this;
	}

	protected override void Awake()
	{
		if (m_CreateAtOnce) Create(); else base.Awake();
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
/// dummy responses of AppHttpRequest answer) unless a server is given; a request sent and waited for; master data
/// loaded; routines run; scenes entered as the game enters them; and what scene files, prefabs and inspectors hold.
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

	/// <summary>Loads master data as the download does, every table it leaves out there and empty, unless that version is
	/// loaded already.</summary>
	public static void LoadMaster(ResponseData_DownloadMasterData data)
	{
		if (data.current_master_version == MasterDataManager.MasterVersion) return;
		foreach (FieldInfo f in typeof(ResponseData_DownloadMasterData).GetFields())
		{
			if (f.FieldType.IsArray && null == f.GetValue(data)) f.SetValue(data, Array.CreateInstance(f.FieldType.GetElementType(), 0));
		}
		Run(MasterDataManager.LoadAndSave(data));
		Assert.Equal(data.current_master_version, MasterDataManager.MasterVersion);
	}

	/// <summary>Runs a routine (an IEnumerator or a Coroutine) on owner, or on the system object, until it has ended.</summary>
	public static void Run(object routine, MonoBehaviour owner = null)
	{
		bool done = false;
		(owner ?? DWSystem.Instance).StartCoroutine(Then(routine, () => done = true));
		Assert.True(EngineLoop.RunUntil(() => done, 20000));
	}

	static IEnumerator Then(object routine, Action end)
	{
		yield return routine;
		end();
	}

	/// <summary>Runs frames until the requests sent are answered.</summary>
	public static void RunUntilAnswered()
	{
		EngineLoop.RunFrames(3);
		Assert.True(EngineLoop.RunUntil(() => !AppHttpRequest.IsRequesting, 300));
	}

	/// <summary>Runs frames until a menu or dialog of type T is open, and gives it: the class of that name when one is given,
	/// else T itself or a test's class for its prefab.</summary>
	public static T Opened<T>(string name = null) where T : AnimationDialog
	{
		T found = null;
		Func<T, bool> match = d => d.IsOpen && (null == name ? d.GetType() == typeof(T) || d.GetType().Assembly != typeof(T).Assembly : d.GetType().Name == name);
		Assert.True(EngineLoop.RunUntil(() => null != (found = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(match)), 300), (name ?? typeof(T).Name) + " didn't open; open: "
			+ string.Join(", ", UnityEngine.Object.FindObjectsOfType<AnimationDialog>().Where(d => d.IsOpening).Select(d => d.GetType().Name)));
		return found;
	}

	/// <summary>Calls a handler the way a button, a dialog or a web page calls it: by name on the target.</summary>
	public static void Click(MonoBehaviour target, string method, params object[] args)
	{
		var call = new EventDelegate(target, method);
		for (int i = 0; i < args.Length; i++) call.parameters[i].value = args[i];
		Assert.True(call.Execute(), method);
	}

	/// <summary>The open message window (CommonMenuManager's), with the buttons its prefab links.</summary>
	public static CommonDialog Message()
	{
		CommonDialog dialog = Opened<CommonDialog>("Common_DialogWindow_01");
		Buttons(dialog);
		return dialog;
	}

	/// <summary>Gives a dialog the yes, no and centre buttons its prefab's links make, where it has none of them yet (the
	/// class the stand-in picks for its prefab may have none).</summary>
	public static void Buttons(CommonDialog dialog)
	{
		foreach (string button in new[] { "Yes", "No", "Center" })
		{
			if (null == dialog.transform.Find("OnCreateLinkButton" + button + "0")) MadeByLink(dialog, "OnCreateLinkButton" + button, 0, typeof(UIButton), typeof(UILabel));
		}
	}

	/// <summary>Makes what a link of the prefab makes (a child holding the components given) and hands it to the owner's callback.</summary>
	public static GameObject MadeByLink(MonoBehaviour owner, string callback, int number, params Type[] components)
	{
		var made = new GameObject(callback + number);
		made.SetActive(false);
		made.transform.SetParent(owner.transform, false);
		foreach (Type type in components) Fill(made.AddComponent(type), null, 1);
		made.SetActive(true);
		Click(owner, callback, TestLink.Number(number), made);
		return made;
	}

	public static GameObject Child(Transform parent, string name, params Type[] components)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	/// <summary>Gives a scene what its file holds: the UI root with its BG, 2D and Front panels, and the menus (type, name),
	/// inactive until they open.</summary>
	public static AnimationDialog[] Furnish(AppSceneBase scene, params object[] menus)
	{
		UIRoot(scene.transform);
		var made = new List<AnimationDialog>();
		for (int i = 0; i < menus.Length; i += 2)
		{
			var go = Child(scene.transform, (string)menus[i + 1]);
			go.SetActive(false);
			made.Add((AnimationDialog)go.AddComponent((Type)menus[i]));
		}
		return made.ToArray();
	}

	/// <summary>A scene's root as the engine would load it, inactive until filled, with its UI root; Fill shares the
	/// scene's managers and puts the prefabs it makes under it.</summary>
	public static GameObject SceneRoot(string name)
	{
		s_Root = new GameObject(name);
		s_Root.SetActive(false);
		s_Prefabs = Child(s_Root.transform, "Prefabs");
		s_Prefabs.SetActive(false);
		UIRoot(s_Root.transform);
		return s_Root;
	}

	/// <summary>The UI root of a scene, with its BG, 2D and Front panels.</summary>
	static void UIRoot(Transform scene)
	{
		var root = Child(scene, "UI Root", typeof(UIRoot));
		foreach (string layer in new[] { "BG", "2D", "Front" })
		{
			Child(root.transform, layer, typeof(UIPanel)).layer = LayerMask.NameToLayer(layer);
		}
	}

	/// <summary>
	/// Enters scene T (its class name without "Scene") at menuID with param, by the game's own change from the start scene
	/// (TestStartScene, which is all that is entered for it). Both are registered in the scene setting, and the global menu
	/// that every scene but Title, Startup, Download and Tutorial asks for is there with its header and footer links.
	/// </summary>
	public static T Enter<T>(int menuID = 0, AppSceneBase.SceneControlParam param = null) where T : AppSceneBase
	{
		string name = typeof(T).Name.Substring(0, typeof(T).Name.Length - "Scene".Length);
		SceneSetting setting = SceneSetting.Instance;
		foreach (string scene in new[] { "TestStart", name }.Where(n => !setting.groups.Any(g => g.scenes.Any(s => s.name == n))))
		{
			var group = new SceneSetting.GroupData { type = SceneSetting.GroupType.Main, name = scene, scenes = new[] { new SceneSetting.SceneData { name = scene } } };
			setting.groups = setting.groups.Append(group).ToArray();
		}
		GlobalMenu();
		SceneManager.Reboot("TestStart", FadeNames.None, null);
		Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoading, 300));
		if (typeof(T) != typeof(TestStartScene))
		{
			AppSceneBase.ChangeScene(name, true, menuID, param);
			Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoading, 600), name + " didn't load");
		}
		return (T)SceneManager.CurrentScene;
	}

	/// <summary>The global menu that every scene but Title, Startup, Download and Tutorial asks for, with its header and footer links.</summary>
	public static void GlobalMenu()
	{
		var menu = new GameObject("GlobalMenu");
		UnityEngine.Object.DontDestroyOnLoad(menu);
		menu.SetActive(false);
		menu.AddComponent<GlobalMenu>();
		Fill(Child(menu.transform, "Motion").AddComponent<GlobalMenuFooterMotionController>());
		foreach (Type part in new[] { typeof(GlobalMenuHeaderController), typeof(GlobalMenuFooterController) })
		{
			var prefab = new GameObject(part.Name);
			prefab.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(prefab);
			Fill(prefab.AddComponent(part));
			Link(menu.transform, prefab, "OnCreateLinkGlobal" + part.Name.Substring(10, 6));
		}
		menu.SetActive(true);
	}

	/// <summary>A link to the prefab under parent, woken once set (so registering with the listener above it), as the inspector sets it.</summary>
	public static void Link(Transform parent, GameObject prefab, string callback = "")
	{
		var go = new GameObject("Link");
		go.SetActive(false);
		go.transform.SetParent(parent, false);
		go.AddComponent<TestLink>().Set(prefab, 0, callback);
		go.SetActive(true);
	}

	// What the battle scene's prefab references hold, and its inspector values that differ from the defaults.
	static readonly Dictionary<string, Action<GameObject>> PrefabParts = new Dictionary<string, Action<GameObject>>
	{
		{ "m_PrefabTapStart", go => go.AddComponent<BattleStartTapController>() },
		{ "m_PrefabTimeAddPopup", go => go.AddComponent<BattleValuePopup>() },
		{ "m_PrefabEnemyHpGauge", go => go.AddComponent<BattleEnemyHpGaugeController>() },
		{ "m_ObjSkillTrait", go => { go.AddComponent<Animation>().clip = new AnimationClip { name = "icon", length = 0.3f }; go.AddComponent<BattleSkillTraitController>(); go.AddComponent<BattleValuePopup>(); } },
		{ "m_LineAsset", Line }, { "m_LineCharaAsset", Line }, { "m_LineBarrierAsset", Line }, { "m_LineBarrierCharaAsset", Line },
		{ "m_NewRecodeObj", go => go.AddComponent<Animation>().clip = new AnimationClip { name = "new", length = 0.3f } },
	};
	static readonly Dictionary<string, object> InspectorValues = new Dictionary<string, object>
	{
		{ "m_MaxItemIconNum", 1 }, { "m_TouchLineUp", 600f }, { "m_TouchLineDown", -600f }, { "m_ScreenOutRect", new Rect(-400, -700, 800, 1400) },
	};
	static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int> { { "m_ContentsList", 3 }, { "m_ItemList", 4 }, { "m_UnitIconList", 5 } };
	static readonly Dictionary<Type, Type> Companions = new Dictionary<Type, Type> { { typeof(BattlePlayer), typeof(BoxCollider) } };

	static GameObject s_Root, s_Prefabs;

	static void Line(GameObject go)
	{
		go.AddComponent<LineRenderer>().positionCount = 2;
		Child(go.transform, "collider", typeof(BoxCollider), typeof(BattleLineCollider));
		go.AddComponent<BattleLine>();
	}

	static bool Shared(Type t)
	{
		return t.Name.StartsWith("Battle") && (t.Name.EndsWith("Manager") || new[] { "BattleTerritory", "BattleGrid", "BattleField", "BattleTouch", "BattleScene", "BattleHeader", "BattleFooter" }.Contains(t.Name));
	}

	/// <summary>
	/// Fills what a scene file, a prefab or an inspector holds: each serialized reference left empty gets a child of the
	/// field's name holding its type, filled the same way (an Animation or Animator goes on the object itself; the managers
	/// of the scene begun by SceneRoot are shared), each asset a blank one, each array or list of objects some, other arrays
	/// none, and each serialized class an instance (its parts named "field.part").
	/// </summary>
	public static void Fill(object target, Transform parent = null, int depth = 0, string prefix = "")
	{
		if (null == parent) parent = ((Component)target).transform;
		var made = new List<Component>();
		for (Type t = target.GetType(); null != t && t != typeof(object) && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
				if (InspectorValues.TryGetValue(f.Name, out object value))
				{
					f.SetValue(target, value);
					continue;
				}
				object v = f.GetValue(target);
				if (v is UnityEngine.Object o ? o : null != v) continue;
				value = Make(f.FieldType, prefix + f.Name, parent, depth, made);
				if (null != value) f.SetValue(target, value);
			}
		}
		if (depth < 6)
		{
			foreach (Component c in made) Fill(c, c.transform, depth + 1);
		}
		foreach (Component c in made) c.gameObject.SetActive(true);
	}

	static object Make(Type type, string name, Transform parent, int depth, List<Component> made)
	{
		string field = name.Substring(name.LastIndexOf('.') + 1);
		if (type == typeof(GameObject))
		{
			bool prefab = field.StartsWith("m_Prefab") || field.EndsWith("Asset") || field == "m_ObjSkillTrait";
			GameObject go = Child(prefab && s_Prefabs ? s_Prefabs.transform : parent, name);
			if (PrefabParts.TryGetValue(field, out Action<GameObject> build))
			{
				build(go);
				foreach (Component c in go.GetComponentsInChildren<MonoBehaviour>(true)) Fill(c, c.transform, depth + 1);
			}
			return go;
		}
		if (type == typeof(Transform)) return Child(parent, name).transform;
		if (type == typeof(Collider)) type = typeof(BoxCollider);
		if (type == typeof(Animation) || type == typeof(Animator)) return parent.GetComponent(type) ?? parent.gameObject.AddComponent(type);
		if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
		{
			Component shared = Shared(type) && s_Root ? s_Root.GetComponentsInChildren<Component>(true).FirstOrDefault(type.IsInstanceOfType) : null;
			if (null != shared) return shared;
			// A list sits in a scroll view, as in the prefabs.
			Transform at = typeof(ListItemAdapter).IsAssignableFrom(type) ? Child(parent, "ScrollView", typeof(UIPanel), typeof(DWUIScrollView)).transform : parent;
			GameObject go = Child(at, name);
			go.SetActive(false);
			if (Companions.TryGetValue(type, out Type with)) go.AddComponent(with);
			Component c = go.AddComponent(type);
			made.Add(c);
			return c;
		}
		if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
		{
			Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
			int n = typeof(GameObject) != element && !typeof(Component).IsAssignableFrom(element) ? 0 : ArraySizes.TryGetValue(field, out int size) ? size : 6;
			IList list = type.IsArray ? Array.CreateInstance(element, n) : (IList)Activator.CreateInstance(type);
			for (int i = 0; i < n; i++)
			{
				object item = Make(element, name + i, parent, depth, made);
				if (type.IsArray) list[i] = item; else list.Add(item);
			}
			return list;
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && null != type.GetConstructor(Type.EmptyTypes))
		{
			var asset = (UnityEngine.Object)Activator.CreateInstance(type);
			asset.name = name;
			return asset;
		}
		if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type != typeof(string) && depth < 3)
		{
			object inner = Activator.CreateInstance(type, true);
			Fill(inner, parent, depth + 1, name + ".");
			return inner;
		}
		return null;
	}
}

/// <summary>The scene the tests leave from: a UI root and no menus.</summary>
public class TestStartScene : AppSceneBase
{
	protected override void Awake()
	{
		TestGame.Furnish(this);
		base.Awake();
	}

	protected override bool OpenMenuCore(int menuID) { return false; }
}

/// <summary>The Menu scene with what its scene file holds (the stand-in writes none): the UI root, the friend list and the
/// links of the other menus the tests open.</summary>
public class TestMenuScene : MenuScene
{
	protected override void Awake()
	{
		var list = (MenuFriendListController)TestGame.Furnish(this, typeof(MenuFriendListController), "Menu_FriendList_01")[0];
		// The list's tabs, buttons and input, as its links and inspector give them.
		for (int i = 0; i < 3; i++)
		{
			list.OnCreateTab(TestLink.Number(i), TestGame.Child(list.transform, "Tab" + i, typeof(CmnButtonTabDisplay)));
		}
		list.OnCreateSearchButton(TestLink.Number(0), TestGame.Child(list.transform, "Search", typeof(CmnDialogButton)));
		list.OnCreateCopyButton(TestLink.Number(0), TestGame.Child(list.transform, "Copy", typeof(CmnDialogButton)));
		var input = TestGame.Child(list.transform, "Input", typeof(UIInput)).GetComponent<UIInput>();
		input.label = TestGame.Child(input.transform, "Label", typeof(UILabel)).GetComponent<UILabel>();
		TestGame.Inspect(list, "m_Input", input);
		foreach (string menu in new[] { "Menu_Profile_01", "Menu_BankTop_01", "Menu_PurchaseHistory_01", "Menu_PurchaseMonthClassificationDialog" })
		{
			TestGame.Link(this.transform, Resources.Load<GameObject>("Prefabs/Test/" + menu));
		}
		base.Awake();
	}
}

// The dialog prefabs several jobs load by name; the stand-in puts the class of the prefab's name on it.
public class Common_DialogWindow_01 : CommonDialog { protected override void Awake() { TestGame.Fill(this); base.Awake(); } }

public class Common_SaleConfirmationDialog_01 : CmnSaleConfirmationDialog
{
	public UILabel Price;

	protected override void Awake()
	{
		Price = new GameObject("Price").AddComponent<UILabel>();
		TestGame.Inspect(this, "m_CostPriceLabel", Price);
		TestGame.Fill(this);
		base.Awake();
	}
}
