using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using VelveRix;
using Xunit;
using SceneManager = VelveRix.SceneManager;

public class ShopTests
{
	[Fact]
	public void StaminaRecovery_PaidWithFreeStones_RefillsStaminaAndCallsBack()
	{
		JobGStage.Boot();
		RuntimeData.SetStamina(3, RuntimeData.CurrentTimestamp, 50);
		RuntimeData.FreeVMoney = 5000;
		bool recovered = false;

		AppSceneBase.CommonMenuManager.OpenPaymentSelectDialogWithShopRequest(ShopCategory.STAMINA_RECOVER, () => recovered = true);
		JobGStage.Opened<CommonPaymentSelectDialog>().OnButtonClickFreeVMoney();
		var confirm = JobGStage.Opened<CommonPaymentSelectConfirmDialog>();
		Assert.Equal(new[] { "5000", "4000" }, new[] { JobGStage.Text(confirm, "m_LabelCurrentNum"), JobGStage.Text(confirm, "m_LabelAfterNum") });
		confirm.OnButtonClickYes();
		JobGStage.Message().OnButtonClickCenter();

		Assert.True(recovered);
		Assert.Equal(50, RuntimeData.CurrentStamina);
	}

	[Fact]
	public void SlotExtensions_ShowTheLimitAfter_AndReportTheServersNewMaximum()
	{
		JobGStage.Boot();
		RuntimeData.ChargeVMoney = 80;
		var reported = new List<int>();
		foreach (int category in new[] { ShopCategory.EQUIP_SLOT_EXTEND, ShopCategory.UNIT_SLOT_EXTEND })
		{
			AppSceneBase.CommonMenuManager.OpenPaymentSelectDialogWithShopRequest(category, null, null, 100, reported.Add);
			var select = JobGStage.Opened<CmnPossessExtendDialog>();
			// 100 now, plus the effect value 5 of the goods' item.
			Assert.Equal("105", JobGStage.Text(select, "m_AfterLabel"));
			select.OnButtonClickChargeVMoney();
			JobGStage.Opened<CommonPaymentSelectConfirmDialog>().OnButtonClickYes();
			JobGStage.Message().OnButtonClickCenter();
		}
		Assert.Equal(new[] { 405, 105 }, reported);
	}

	[Fact]
	public void ShopInit_TakesTheFirstPaymentStillOpen_OfEachCurrency()
	{
		JobGStage.Boot();
		Func<int, int, int, int, int, PaymentMaster> pay = (id, order, item, total, daily) => new PaymentMaster
			{ payment_id = id, payment_group_id = 1, order_no = order, item_id = item, num = id, limit_count_total = total, limit_count_daily = daily, last_reset_time = 1000 };
		Func<int, int, int, int, int, PaymentCount> count = (goods, id, total, daily, time) => new PaymentCount
			{ shop_goods_id = goods, payment_id = id, count_total = total, count_daily = daily, last_payment_time = time };
		var group = new PaymentDataGroup
		{
			payment_master_list = new[] { pay(13, 3, 105001, 0, 0), pay(11, 1, 105001, 1, 0), pay(12, 2, 105001, 0, 1), pay(22, 2, 201001, 0, 0), pay(21, 1, 201001, 0, 1) },
			payment_count_list = new[] { count(5, 11, 1, 0, 2000), count(5, 12, 1, 1, 2000), count(5, 21, 1, 1, 500) },
		};
		var shop = new ResponseData_ShopInit { payment_data_group = group };
		shop.Convert();
		// 11 is used up in all and 12 for today; 21 was used up before today's reset.
		Assert.Equal(13, shop.FreePaymentData.Master.payment_id);
		Assert.Equal(21, shop.ChargePaymentData.Master.payment_id);
		Assert.Equal(0, shop.ChargePaymentData.CountDaily);

		// By goods, a count of other goods doesn't count.
		Assert.False(group.GetPaymentDataList(1, 5).Single(p => 11 == p.Master.payment_id).IsAvailable());
		Assert.True(group.GetPaymentDataList(1, 6).Single(p => 11 == p.Master.payment_id).IsAvailable());
		Assert.Empty(group.GetPaymentDataList(2, 5));
	}

	[Fact]
	public void PaymentButtons_FreeStonesMustCoverThePrice_TooFewPaidStonesLeadToTheStoneShop()
	{
		JobGStage.Boot();
		RuntimeData.FreeVMoney = 999;
		RuntimeData.ChargeVMoney = 20;
		var button = new GameObject("Button").AddComponent<PaymentSelectButton>();
		JobGStage.Fill(button);
		Func<int, CurrencyType, bool> enabled = (price, currency) =>
		{
			button.SetData(currency, price);
			return button.transform.Find("m_ButtonCollider").GetComponent<Collider>().enabled;
		};
		Assert.True(enabled(999, CurrencyType.FreeVMoney));
		Assert.False(enabled(1000, CurrencyType.FreeVMoney));
		Assert.True(enabled(50, CurrencyType.ChargeVMoney));

		// Paid stones short of the price: instead of the confirmation, the offer to buy stones, and then the age check.
		AppSceneBase.CommonMenuManager.OpenPaymentSelectDialogWithShopRequest(ShopCategory.STAMINA_RECOVER);
		JobGStage.Opened<CommonPaymentSelectDialog>().OnButtonClickChargeVMoney();
		JobGStage.Message().OnButtonClickYes();
		JobGStage.Opened<CommonAgeConfirmDialog>();
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<CommonPaymentSelectConfirmDialog>(), d => d.IsOpening);
	}
}

/// <summary>
/// What the tests of helper jobG share: the Menu scene as the engine would load it (UI root with its 2D and Front panels,
/// the menus it holds), the dialogs as their prefabs would give them, and the master rows the offline answers name.
/// </summary>
public static class JobGStage
{
	public const int MasterVersion = 9019;

	/// <summary>A fresh engine, offline, with the master rows loaded and the test Menu scene current at menuID (0: none).</summary>
	public static JobGMenuScene Boot(int menuID = 0)
	{
		TestGame.Start();
		LoadMasters();
		SceneSetting setting = SceneSetting.Instance;
		if (!setting.groups.Any(g => g.scenes.Any(s => s.name == "JobGMenu")))
		{
			var group = new SceneSetting.GroupData { type = SceneSetting.GroupType.Main, name = "JobG" };
			group.scenes = new[] { new SceneSetting.SceneData { name = "JobGMenu" } };
			setting.groups = setting.groups.Append(group).ToArray();
		}
		// The global menu every scene but Title, Startup, Download and Tutorial asks for, with its header and footer links.
		var menu = new GameObject("GlobalMenu");
		UnityEngine.Object.DontDestroyOnLoad(menu);
		menu.SetActive(false);
		menu.AddComponent<GlobalMenu>();
		var motion = new GameObject("Motion");
		motion.transform.SetParent(menu.transform, false);
		Fill(motion.AddComponent<GlobalMenuFooterMotionController>());
		foreach (Type part in new[] { typeof(GlobalMenuHeaderController), typeof(GlobalMenuFooterController) })
		{
			var prefab = new GameObject(part.Name);
			prefab.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(prefab);
			Fill(prefab.AddComponent(part));
			var link = new GameObject("Link");
			link.transform.SetParent(menu.transform, false);
			link.AddComponent<TestLink>().Set(prefab, 0, "OnCreateLinkGlobal" + part.Name.Substring(10, 6));
		}
		menu.SetActive(true);
		SceneManager.Reboot("JobGMenu", FadeNames.None, null);
		Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoading, 300));
		if (0 != menuID)
		{
			AppSceneBase.ChangeScene("JobGMenu", true, menuID);
			Assert.True(EngineLoop.RunUntil(() => !SceneManager.IsLoading, 600));
		}
		return (JobGMenuScene)SceneManager.CurrentScene;
	}

	/// <summary>The offline master data with the rows these jobs name added: the money and stone items, and their constants.</summary>
	static void LoadMasters()
	{
		if (MasterVersion == MasterDataManager.MasterVersion) return;
		var data = new MsgPack.ObjectPacker().Unpack<ResponseData_DownloadMasterData>(Resources.Load<TextAsset>("Dummy/DummyMasterData").bytes);
		data.current_master_version = MasterVersion;
		data.growth_item = data.growth_item ?? new GrowthItemMaster[0];
		data.unit = data.unit ?? new UnitMaster[0];
		data.equip = data.equip ?? new EquipMaster[0];
		data.item = (data.item ?? new ItemMaster[0]).Concat(new[]
		{
			new ItemMaster { item_id = 101001, category = 101, name = "money" },
			new ItemMaster { item_id = 105001, category = 105, name = "free stone", resource = "Icon_Stone_01" },
			new ItemMaster { item_id = 201001, category = 201, name = "paid stone", resource = "Icon_Stone_02" },
		}).ToArray();
		var constants = new Dictionary<string, string>
		{
			{ "stamina_recover_interval", "300" }, { "piggy_bank_size_min", "60" }, { "piggy_bank_size_max", "100" },
			{ "purchase_limit_under_15", "5000" }, { "purchase_limit_under_19", "10000" }, { "purchase_limit_over_20", "0" },
		};
		data.constant = (data.constant ?? new ConstantMaster[0]).Concat(constants.Select(c => new ConstantMaster { name = c.Key, value = c.Value })).ToArray();
		Run(MasterDataManager.LoadAndSave(data));
	}

	static IEnumerator Wait(Coroutine routine, Action done)
	{
		yield return routine;
		done();
	}

	/// <summary>Runs frames until the routine has ended.</summary>
	public static void Run(Coroutine routine)
	{
		bool done = false;
		DWSystem.Instance.StartCoroutine(Wait(routine, () => done = true));
		Assert.True(EngineLoop.RunUntil(() => done, 600));
	}

	/// <summary>Runs frames until a dialog of type T (of that class name, when given) is open, and gives it.</summary>
	public static T Opened<T>(string name = null) where T : AnimationDialog
	{
		T found = null;
		Func<T, bool> match = d => d.IsOpen && (null == name || d.GetType().Name == name);
		Assert.True(EngineLoop.RunUntil(() => null != (found = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(match)), 300), (name ?? typeof(T).Name) + " didn't open; open: "
			+ string.Join(", ", UnityEngine.Object.FindObjectsOfType<AnimationDialog>().Where(d => d.IsOpening).Select(d => d.GetType().Name)));
		return found;
	}

	/// <summary>The open message dialog, with the buttons its prefab links (the class the stand-in picks for its prefab may have none).</summary>
	public static CommonDialog Message()
	{
		CommonDialog dialog = Opened<CommonDialog>("Common_DialogWindow_01");
		foreach (string button in new[] { "Yes", "No", "Center" })
		{
			if (null == dialog.transform.Find("OnCreateLinkButton" + button + "0")) Link(dialog, "OnCreateLinkButton" + button, 0, typeof(UIButton), typeof(UILabel));
		}
		return dialog;
	}

	/// <summary>The text of the label that the prefab holds in the field of that name.</summary>
	public static string Text(Component owner, string path)
	{
		return owner.transform.Find(path).GetComponent<UILabel>().text;
	}

	/// <summary>Calls a handler the way the prefab's button or the web page calls it: by name.</summary>
	public static void Click(MonoBehaviour target, string method, params object[] args)
	{
		var call = new EventDelegate(target, method);
		for (int i = 0; i < args.Length; i++) call.parameters[i].value = args[i];
		call.Execute();
	}

	/// <summary>Makes what a link of the prefab makes (a child holding the components given) and hands it to the owner's callback.</summary>
	public static GameObject Link(MonoBehaviour owner, string callback, int number, params Type[] components)
	{
		var made = new GameObject(callback + number);
		made.SetActive(false);
		made.transform.SetParent(owner.transform, false);
		foreach (Type type in components) Fill(made.AddComponent(type), 1);
		made.SetActive(true);
		var link = new GameObject("Link");
		link.SetActive(false);
		link.AddComponent<TestLink>().Set(null, number);
		Click(owner, callback, link.GetComponent<TestLink>(), made);
		return made;
	}

	/// <summary>Gives the owner's list field a list as the prefab holds it: in a scroll view, making rows of the prefab at itemPath.</summary>
	public static void List(Component owner, string field, string itemPath)
	{
		var scroll = new GameObject("Scroll");
		scroll.transform.SetParent(owner.transform, false);
		scroll.AddComponent<UIPanel>();
		scroll.AddComponent<DWUIScrollView>();
		var list = new GameObject(field);
		list.SetActive(false);
		list.transform.SetParent(scroll.transform, false);
		var adapter = list.AddComponent<ListItemAdapter>();
		TestGame.Inspect(adapter, "m_Prefab", Resources.Load<GameObject>(itemPath));
		list.SetActive(true);
		TestGame.Inspect(owner, field, adapter);
	}

	/// <summary>The rows' data of the list that the owner holds under that name.</summary>
	public static T[] Rows<T>(Component owner, string field)
	{
		ListItemAdapter adapter = owner.transform.Find("Scroll/" + field).GetComponent<ListItemAdapter>();
		return Enumerable.Range(0, adapter.ItemCount).Select(i => adapter.GetItem<T>(i)).ToArray();
	}

	/// <summary>
	/// Gives a component what its prefab would: each serialized reference left empty gets a child of the field's name
	/// holding that component (filled the same way), each serialized class an instance, each array of them four (other arrays none).
	/// </summary>
	public static void Fill(Component owner, int depth = 0)
	{
		for (Type t = owner.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && null == f.GetValue(owner))
				{
					f.SetValue(owner, Make(f.FieldType, f.Name, owner.transform, depth));
				}
			}
		}
	}

	static object Make(Type type, string name, Transform parent, int depth)
	{
		if (type.IsArray)
		{
			Type element = type.GetElementType();
			var array = Array.CreateInstance(element, typeof(Component).IsAssignableFrom(element) || typeof(GameObject) == element ? 4 : 0);
			for (int i = 0; i < array.Length; i++) array.SetValue(Make(element, name + i, parent, depth), i);
			return array;
		}
		if (type == typeof(Collider)) type = typeof(BoxCollider);
		if (type == typeof(GameObject) || (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && depth < 2))
		{
			var go = new GameObject(name);
			go.SetActive(false);
			go.transform.SetParent(parent, false);
			Component c = type == typeof(GameObject) ? null : go.AddComponent(type);
			if (null != c) Fill(c, depth + 1);
			go.SetActive(true);
			return null == c ? (object)go : c;
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && null != type.GetConstructor(Type.EmptyTypes))
		{
			var asset = (UnityEngine.Object)Activator.CreateInstance(type);
			asset.name = name;
			return asset;
		}
		if (type.IsClass && Attribute.IsDefined(type, typeof(SerializableAttribute)) && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type) && !typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			object o = Activator.CreateInstance(type);
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (null == f.GetValue(o)) f.SetValue(o, Make(f.FieldType, name + "." + f.Name, parent, depth));
			}
			return o;
		}
		return null;
	}
}

/// <summary>The Menu scene with what its scene file holds: the UI root and the links of its menus. It opens nothing for menu 0.</summary>
public class JobGMenuScene : MenuScene
{
	protected override void Awake()
	{
		var root = new GameObject("UI Root");
		root.transform.SetParent(this.transform, false);
		root.AddComponent<UIRoot>();
		foreach (string layer in new[] { "2D", "Front" })
		{
			var panel = new GameObject(layer);
			panel.layer = LayerMask.NameToLayer(layer);
			panel.transform.SetParent(root.transform, false);
			panel.AddComponent<UIPanel>();
		}
		foreach (string menu in new[] { "Menu_BankTop_01", "Menu_PurchaseHistory_01", "Menu_PurchaseMonthClassificationDialog" })
		{
			var link = new GameObject(menu);
			link.SetActive(false);
			link.transform.SetParent(this.transform, false);
			link.AddComponent<TestLink>().Set(Resources.Load<GameObject>("Prefabs/Test/" + menu));
			link.SetActive(true);
		}
		base.Awake();
	}

	protected override IEnumerator Initialize()
	{
		if (0 != this.CurrentMenuID)
		{
			yield return base.Initialize();
		}
	}

	protected override bool OpenMenuCore(int menuID)
	{
		return 0 != menuID && base.OpenMenuCore(menuID);
	}
}

/// <summary>The dialogs as their prefabs give them; the engine stand-in loads the class of the prefab's name.</summary>
public static class JobGPrefabs
{
	public class Common_PurchaseDialog_01 : CommonPaymentSelectDialog { protected override void Awake() { JobGStage.Fill(this); base.Awake(); } }
	public class Common_PossessExtendDialog : CmnPossessExtendDialog { protected override void Awake() { JobGStage.Fill(this); base.Awake(); } }
	public class Common_PurchaseConfirmationDialog_01 : CommonPaymentSelectConfirmDialog { protected override void Awake() { JobGStage.Fill(this); base.Awake(); } }
	public class Menu_BankTop_01 : MenuBankController { protected override void Awake() { JobGStage.Fill(this); base.Awake(); } }
}
