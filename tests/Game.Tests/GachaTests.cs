using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using VelveRix;
using Xunit;
using SceneManager = VelveRix.SceneManager;

public class GachaTests
{
	static GachaScene EnterGacha()
	{
		JobFStage.Boot();
		// The init request the change to Gacha makes (this test scene has another name, so it is made here).
		ResponseData_Base init = null;
		AppHttpRequest.SceneChangeRequest("Gacha", null, r => init = r, (code, r) => false);
		Assert.True(EngineLoop.RunUntil(() => null != init, 100));
		return JobFStage.Enter<JobFGachaScene>(0, new GachaScene.GachaSceneParam { initResponseData = init });
	}

	[Fact]
	public void FreeDraw_GetsItsPrizes_AndPlaysThemInTheMovie()
	{
		GachaScene scene = EnterGacha();
		GachaGroupData free = scene.GachaGroupDataList[0];
		Assert.True(free.IsFree);
		JobFStage.Prefab<GachaMovieController>(AppUtil.GetGachaPrefabPath("Gacha_Movie_01"));

		JobFStage.Opened<GachaTopController>().ItemClickFunc(free);
		JobFStage.Opened<GachaFreeController>().OnClickDraw(0);
		JobFStage.Opened<GachaMovieController>();

		GachaScene.GachaSceneParam param = GachaScene.Param;
		Assert.Same(free.GachaDataList[0], param.select_gacha);
		Assert.Equal(0, param.select_payment.Master.item_id);
		Assert.Equal(11, param.prize_list.Length);
		Assert.Same(param.prize_list[0], param.detail_prize);
		Assert.Equal(51100011, param.detail_prize.Prize.item_id);
		Assert.True(param.detail_prize.Firstget && param.detail_prize.BonusFirstget);
		Assert.Equal(3, param.detail_prize.Master.rarity);
	}

	[Fact]
	public void PaidDraw_OffersTheFirstOpenPaymentOfEachCurrency_AndPlaysWithTheOneChosen()
	{
		GachaScene scene = EnterGacha();
		JobFStage.Prefab<CommonPaymentSelectDialog>(AppUtil.GetCommonDialogPrefabPath("Common_PurchaseDialog_01"));
		JobFStage.Prefab<CommonPaymentSelectConfirmDialog>(AppUtil.GetCommonDialogPrefabPath("Common_PurchaseConfirmationDialog_01"));
		JobFStage.Prefab<GachaMovieController>(AppUtil.GetGachaPrefabPath("Gacha_Movie_01"));
		GachaGroupData charge = scene.GachaGroupDataList[1];
		PaymentData Pay(int id, int order, int item, int num, int dailyLimit = 0)
			=> new PaymentData(new PaymentMaster { payment_id = id, order_no = order, item_id = item, num = num, limit_count_daily = dailyLimit }, new PaymentCount { payment_id = id, count_daily = dailyLimit });
		// The first free-stone payment is used up for today.
		PaymentData spent = Pay(1, 1, 105001, 100, 1), stones = Pay(2, 2, 105001, 300), paid = Pay(3, 3, 201001, 250), later = Pay(4, 4, 105001, 50);
		charge.GachaDataList[0].SetData(new[] { later, paid, stones, spent });
		RuntimeData.FreeVMoney = 1000;

		JobFStage.Opened<GachaTopController>().ItemClickFunc(charge);
		JobFStage.Opened<GachaChargeController>().OnClickDraw(0);
		JobFStage.Opened<CommonPaymentSelectDialog>().OnButtonClickFreeVMoney();
		var confirm = JobFStage.Opened<CommonPaymentSelectConfirmDialog>();
		Assert.Equal(new[] { "1000", "700" }, new[] { "m_LabelCurrentNum", "m_LabelAfterNum" }.Select(l => confirm.transform.Find(l).GetComponent<UILabel>().text));
		confirm.OnButtonClickYes();
		JobFStage.Opened<GachaMovieController>();

		Assert.Same(stones, GachaScene.Param.select_payment);
		Assert.Equal(11, GachaScene.Param.prize_list.Length);
	}

	[Fact]
	public void RateButton_AsksForTheTableOnce_AndShowsIt()
	{
		GachaScene scene = EnterGacha();
		GachaGroupData charge = scene.GachaGroupDataList[1];
		JobFStage.Opened<GachaTopController>().ItemClickFunc(charge);
		GachaChargeController menu = JobFStage.Opened<GachaChargeController>();
		using (var server = new GameServer.Server())
		{
			// The odds come from the game server (offline mode has no answer for them).
			int asked = 0;
			server.Log = line => { if (line.StartsWith("gacha/GetRate/")) asked++; };
			NetworkSetting.Instance.offlineMode = false;
			NetworkSetting.UseNetworkInfo.appUrl = server.Url;
			for (int i = 0; i < 2; i++)
			{
				menu.OnClickRateButton();
				JobFStage.Opened<GachaRewardListDialog>().Close();
				Assert.True(EngineLoop.RunUntil(() => !DialogManager.IsActive, 100));
			}
			Assert.Equal(1, asked);
			Assert.True(GachaScene.Param.rate_info_list.ContainsKey(charge.GroupMaster.display_rarity_table_id));
		}
	}

	[Fact]
	public void Draws_JoinTheirPayments_AndOpenByTimeOfDay_PlayLimits_AndPayments()
	{
		JobFStage.Boot();
		GachaMaster Draw(int id, int group, string from, string to, int paymentGroup, int total, int daily)
			=> new GachaMaster { gacha_id = id, gacha_group_id = group, start_time = from, end_time = to, payment_group_id = paymentGroup, limit_count_total = total, limit_count_daily = daily };
		var init = new ResponseData_GachaInit
		{
			gacha_data_group = new GachaDataGroup
			{
				gacha_group_master_list = new[] { new GachaGroupMaster { gacha_group_id = 1, gacha_type = GachaType.LIMITED } },
				gacha_master_list = new[]
				{
					Draw(11, 1, "10:00:00", "12:00:00", 1, 3, 0),
					Draw(12, 1, "22:00:00", "02:00:00", 2, 0, 2),
					Draw(13, 1, "00:00:00", "00:00:00", 9, 0, 0),
					Draw(14, 2, "00:00:00", "00:00:00", 1, 0, 0),
				},
			},
			payment_data_group = new PaymentDataGroup
			{
				payment_master_list = new[]
				{
					new PaymentMaster { payment_id = 101, payment_group_id = 1, item_id = 105001 },
					new PaymentMaster { payment_id = 102, payment_group_id = 1, item_id = 201001 },
					new PaymentMaster { payment_id = 201, payment_group_id = 2, item_id = 105001, limit_count_daily = 1, last_reset_time = 200 },
				},
				payment_count_list = new[]
				{
					new PaymentCount { shop_goods_id = 11, payment_id = 101, count_total = 2 },
					new PaymentCount { shop_goods_id = 11, payment_id = 102, count_total = 1 },
					new PaymentCount { shop_goods_id = 12, payment_id = 101, count_total = 5 },
					new PaymentCount { shop_goods_id = 12, payment_id = 201, count_total = 4, count_daily = 1, last_payment_time = 100 },
				},
			},
		};
		init.Convert();

		GachaData[] draws = init.m_GachaData.Single().GachaDataList;
		Assert.Equal(new[] { 11, 12, 13 }, draws.Select(d => d.Master.gacha_id));
		// 11: its two payments together reach the total limit; 12: the daily count is from before the reset.
		Assert.Equal(new[] { false, true, true }, draws.Select(d => d.IsValidPlayCount()));
		Assert.Equal(new[] { true, true, false }, draws.Select(d => d.IsValidPaymentCount()));
		Assert.False(draws[0].IsFree);

		bool[] OpenAt(int hour)
		{
			RuntimeData.LastResponseServerTime = (int)TimeUtility.DateTimeToUnixTime(DateTime.Today.AddHours(hour));
			return draws.Select(d => d.IsValidTime()).ToArray();
		}
		Assert.Equal(new[] { true, false, true }, OpenAt(10));
		Assert.Equal(new[] { false, false, true }, OpenAt(12));
		Assert.Equal(new[] { false, true, true }, OpenAt(23));
		Assert.Equal(new[] { false, true, true }, OpenAt(1));
		Assert.Equal(new[] { false, false, true }, OpenAt(2));
	}
}

/// <summary>The scene the gacha, friend and profile tests leave from; it opens no menu.</summary>
public class JobFStartScene : AppSceneBase
{
	protected override bool OpenMenuCore(int menuID) { return false; }
}

/// <summary>The Gacha scene with what its scene file holds (the stand-in writes none): the UI root and the menus.</summary>
public class JobFGachaScene : GachaScene
{
	protected override void Awake()
	{
		JobFStage.Furnish(this, typeof(GachaTopController), "Gacha_Top_01", typeof(GachaFreeController), "Gacha_Free_01",
			typeof(GachaChargeController), "Gacha_Charges_01", typeof(GachaRewardListDialog), "Gacha_RewardListDialog_01");
		base.Awake();
	}
}

/// <summary>The Menu scene with the UI root and the friend list its scene file holds; menu 0 opens nothing here.</summary>
public class JobFMenuScene : MenuScene
{
	protected override void Awake()
	{
		var list = (MenuFriendListController)JobFStage.Furnish(this, typeof(MenuFriendListController), "Menu_FriendList_01")[0];
		// The list's tabs, buttons and input, as its links and inspector give them.
		for (int i = 0; i < 3; i++)
		{
			list.OnCreateTab(JobFStage.Link(i), JobFStage.Child(list.transform, "Tab" + i, typeof(CmnButtonTabDisplay)));
		}
		list.OnCreateSearchButton(JobFStage.Link(0), JobFStage.Child(list.transform, "Search", typeof(CmnDialogButton)));
		list.OnCreateCopyButton(JobFStage.Link(0), JobFStage.Child(list.transform, "Copy", typeof(CmnDialogButton)));
		var input = JobFStage.Child(list.transform, "Input", typeof(UIInput)).GetComponent<UIInput>();
		input.label = JobFStage.Child(input.transform, "Label", typeof(UILabel)).GetComponent<UILabel>();
		TestGame.Inspect(list, "m_Input", input);
		base.Awake();
	}

	protected override IEnumerator Initialize()
	{
		if (0 != this.CurrentMenuID) yield return base.Initialize();
	}

	protected override bool OpenMenuCore(int menuID)
	{
		return 0 != menuID && base.OpenMenuCore(menuID);
	}
}

/// <summary>A link whose prefab, number and callback the test gives, as the inspector would; one with a callback makes its prefab at once.</summary>
public class JobFLink : LinkPrefab
{
	public GameObject Prefab { set { this.m_PrefabObj = value; } }
	public int No { set { this.m_Number = value; } }
	public string Callback { set { this.m_CallbackName = value; } }

	protected override void Awake()
	{
		if (string.IsNullOrEmpty(this.m_CallbackName)) base.Awake(); else this.Create();
	}
}

/// <summary>
/// What the gacha, friend and profile tests share: a fresh engine, offline, with the player (user 6014) past the tutorial and
/// the item rows the offline answers name; a scene entered as the game enters it; the prefabs the stand-in lacks.
/// </summary>
public static class JobFStage
{
	public static void Boot()
	{
		TestGame.Start();
		Prefab<CommonDialog>(AppUtil.GetCommonDialogPrefabPath("Common_DialogWindow_01"));
		RuntimeData.UserID = 6014;
		TutorialManager.Initialize(6014);
		foreach (IEnumerator step in new[] { TutorialManager.SaveProgress(99, false), TutorialManager.SaveSubTutorialClearFlag(SubTutorialType.GACHA, false),
			TutorialManager.SaveSubTutorialClearFlag(SubTutorialType.PROFILE, false), TutorialManager.SaveSubTutorialClearFlag(SubTutorialType.FRIEND, false) })
		{
			while (step.MoveNext()) { }
		}
		if (6014 != MasterDataManager.MasterVersion)
		{
			var data = new ResponseData_DownloadMasterData { current_master_version = 6014, growth_item = new GrowthItemMaster[0], unit = new UnitMaster[0], equip = new EquipMaster[0] };
			data.constant = new[] { new ConstantMaster { name = ConstantNameType.PARTY_NUM_MAX, value = "5" } };
			data.item = new[]
			{
				new ItemMaster { item_id = 105001, category = 105, name = "free stone" },
				new ItemMaster { item_id = 201001, category = 201, name = "paid stone" },
				new ItemMaster { item_id = 51100011, category = 501, rarity = 3, name = "weapon" },
				new ItemMaster { item_id = 40000501, category = 401, rarity = 2, name = "unit" },
			};
			Run(DWSystem.Instance, Wait(MasterDataManager.LoadAndSave(data)));
		}
	}

	/// <summary>Enters scene T (its name without "Scene") at menuID with param, by a change from the start scene.</summary>
	public static T Enter<T>(int menuID, AppSceneBase.SceneControlParam param = null) where T : AppSceneBase
	{
		string name = typeof(T).Name.Substring(0, typeof(T).Name.Length - "Scene".Length);
		SceneSetting setting = SceneSetting.Instance;
		if (!setting.groups.Any(g => g.name == "JobF"))
		{
			var scenes = new[] { "JobFStart", "JobFGacha", "JobFMenu" }.Select(s => new SceneSetting.SceneData { name = s }).ToArray();
			setting.groups = setting.groups.Append(new SceneSetting.GroupData { type = SceneSetting.GroupType.Main, name = "JobF", scenes = scenes }).ToArray();
		}
		var menu = new GameObject("GlobalMenu");
		UnityEngine.Object.DontDestroyOnLoad(menu);
		menu.AddComponent<GlobalMenu>();
		var header = new GameObject("Header");
		header.transform.SetParent(menu.transform, false);
		header.AddComponent<JobFLink>().Prefab = Resources.Load<GameObject>("Prefabs/JobF/Header");
		SceneManager.Reboot("JobFStart", FadeNames.None, null);
		Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoading, 300));
		AppSceneBase.ChangeScene(name, true, menuID, param);
		Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoading, 600), name + " didn't load");
		return (T)SceneManager.CurrentScene;
	}

	/// <summary>Gives a scene what its file holds: the UI root with its 2D and Front panels, and the menus (type, name).</summary>
	public static AnimationDialog[] Furnish(AppSceneBase scene, params object[] menus)
	{
		var root = new GameObject("UI Root", typeof(UIRoot));
		root.transform.SetParent(scene.transform, false);
		foreach (string layer in new[] { "2D", "Front" })
		{
			var panel = new GameObject(layer, typeof(UIPanel));
			panel.layer = LayerMask.NameToLayer(layer);
			panel.transform.SetParent(root.transform, false);
		}
		var made = new List<AnimationDialog>();
		for (int i = 0; i < menus.Length; i += 2)
		{
			var go = new GameObject((string)menus[i + 1]);
			go.SetActive(false);
			go.transform.SetParent(scene.transform, false);
			made.Add((AnimationDialog)go.AddComponent((Type)menus[i]));
		}
		return made.ToArray();
	}

	/// <summary>The prefab at path, holding T with what its inspector gives.</summary>
	public static T Prefab<T>(string path) where T : Component
	{
		GameObject asset = Resources.Load<GameObject>(path);
		T found = asset.GetComponent<T>() ?? asset.AddComponent<T>();
		if (null == asset.transform.Find("Filled"))
		{
			Child(asset.transform, "Filled");
			Fill(found);
		}
		return found;
	}

	/// <summary>
	/// Fills what an inspector would: each empty serialized reference gets a child of the field's name holding it (an
	/// Animation or Animator goes on the object itself), each array an empty one, each clip a blank one; a dialog gets its
	/// three button links.
	/// </summary>
	public static void Fill(Component owner, int depth = 0)
	{
		for (Type t = owner.GetType(); t.Namespace != "UnityEngine"; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				Type type = f.FieldType;
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || null != f.GetValue(owner) || type.IsValueType || type == typeof(string)) continue;
				object value = null;
				if (type.IsArray) value = Array.CreateInstance(type.GetElementType(), 0);
				else if (type == typeof(AnimationClip)) value = new AnimationClip { name = f.Name };
				else if (type == typeof(Animation) || type == typeof(Animator)) value = owner.GetComponent(type) ?? owner.gameObject.AddComponent(type);
				else if (type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform)))
				{
					GameObject go = Child(owner.transform, f.Name);
					Component c = type == typeof(GameObject) ? null : go.AddComponent(type);
					if (null != c && 0 == depth) Fill(c, 1);
					value = (object)c ?? go;
				}
				if (null != value) f.SetValue(owner, value);
			}
		}
		if (owner is CommonDialog)
		{
			foreach (string button in new[] { "Yes", "No", "Center" })
			{
				var link = Child(owner.transform, "Button" + button).AddComponent<JobFLink>();
				link.Prefab = Resources.Load<GameObject>("Prefabs/JobF/Button");
				link.Callback = "OnCreateLinkButton" + button;
			}
		}
	}

	public static GameObject Child(Transform parent, string name, params Type[] components)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	public static JobFLink Link(int number)
	{
		var link = new GameObject("Link").AddComponent<JobFLink>();
		link.No = number;
		return link;
	}

	/// <summary>A profile screen as its prefab gives it (not opened: its menu needs party masters these tests don't load).</summary>
	public static MenuProfileController ProfilePage()
	{
		var page = new GameObject("Menu_Profile_01").AddComponent<MenuProfileController>();
		Fill(page);
		return page;
	}

	/// <summary>Answers Yes on the open message dialog, then closes the one the request's success opens.</summary>
	public static void Confirm()
	{
		Opened<CommonDialog>().OnButtonClickYes();
		Done();
	}

	/// <summary>Waits out the request, then closes the message dialog its success opens.</summary>
	public static void Done()
	{
		Settle();
		Opened<CommonDialog>().OnButtonClickCenter();
		Assert.True(EngineLoop.RunUntil(() => !DialogManager.IsActive, 100));
	}

	/// <summary>Runs frames until a menu or dialog of type T (or a test's class for its prefab) is open, and gives it.</summary>
	public static T Opened<T>() where T : AnimationDialog
	{
		T found = null;
		Func<T, bool> open = d => d.IsOpen && (d.GetType() == typeof(T) || d.GetType().Assembly != typeof(T).Assembly);
		Assert.True(EngineLoop.RunUntil(() => null != (found = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(open)), 300), typeof(T).Name + " didn't open");
		return found;
	}

	/// <summary>Runs the routine on owner until it ends.</summary>
	public static void Run(MonoBehaviour owner, IEnumerator routine)
	{
		bool done = false;
		owner.StartCoroutine(Then(routine, () => done = true));
		Assert.True(EngineLoop.RunUntil(() => done, 600));
	}

	/// <summary>Runs frames until no request is under way.</summary>
	public static void Settle()
	{
		Assert.True(EngineLoop.RunUntil(() => !AppHttpRequest.IsRequesting, 300));
	}

	static IEnumerator Wait(Coroutine routine)
	{
		yield return routine;
	}

	static IEnumerator Then(IEnumerator routine, Action done)
	{
		yield return routine;
		done();
	}
}
