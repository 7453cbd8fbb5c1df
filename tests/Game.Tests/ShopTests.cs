using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VelveRix;
using Xunit;

public class ShopTests
{
	[Fact]
	public void StaminaRecovery_PaidWithFreeStones_RefillsStaminaAndCallsBack()
	{
		MenuStage.Boot();
		RuntimeData.SetStamina(3, RuntimeData.CurrentTimestamp, 50);
		RuntimeData.FreeVMoney = 5000;
		bool recovered = false;

		AppSceneBase.CommonMenuManager.OpenPaymentSelectDialogWithShopRequest(ShopCategory.STAMINA_RECOVER, () => recovered = true);
		TestGame.Opened<CommonPaymentSelectDialog>().OnButtonClickFreeVMoney();
		var confirm = TestGame.Opened<CommonPaymentSelectConfirmDialog>();
		Assert.Equal(new[] { "5000", "4000" }, new[] { MenuStage.Text(confirm, "m_LabelCurrentNum"), MenuStage.Text(confirm, "m_LabelAfterNum") });
		confirm.OnButtonClickYes();
		TestGame.Message().OnButtonClickCenter();

		Assert.True(recovered);
		Assert.Equal(50, RuntimeData.CurrentStamina);
	}

	[Fact]
	public void SlotExtensions_ShowTheLimitAfter_AndReportTheServersNewMaximum()
	{
		MenuStage.Boot();
		RuntimeData.ChargeVMoney = 80;
		var reported = new List<int>();
		foreach (int category in new[] { ShopCategory.EQUIP_SLOT_EXTEND, ShopCategory.UNIT_SLOT_EXTEND })
		{
			AppSceneBase.CommonMenuManager.OpenPaymentSelectDialogWithShopRequest(category, null, null, 100, reported.Add);
			var select = TestGame.Opened<CmnPossessExtendDialog>();
			// 100 now, plus the effect value 5 of the goods' item.
			Assert.Equal("105", MenuStage.Text(select, "m_AfterLabel"));
			select.OnButtonClickChargeVMoney();
			TestGame.Opened<CommonPaymentSelectConfirmDialog>().OnButtonClickYes();
			TestGame.Message().OnButtonClickCenter();
		}
		Assert.Equal(new[] { 405, 105 }, reported);
	}

	[Fact]
	public void ShopInit_TakesTheFirstPaymentStillOpen_OfEachCurrency()
	{
		MenuStage.Boot();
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
		MenuStage.Boot();
		RuntimeData.FreeVMoney = 999;
		RuntimeData.ChargeVMoney = 20;
		var button = new GameObject("Button").AddComponent<PaymentSelectButton>();
		TestGame.Fill(button);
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
		TestGame.Opened<CommonPaymentSelectDialog>().OnButtonClickChargeVMoney();
		TestGame.Message().OnButtonClickYes();
		var age = TestGame.Opened<CommonAgeConfirmDialog>();
		Assert.Equal(TextData.GetText(30201), MenuStage.Text(age, "m_LabelTitle"));
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<CommonPaymentSelectConfirmDialog>(), d => d.IsOpening);
	}
}

/// <summary>
/// What the shop, bank, purchase, history, option and help tests share: the master rows the offline answers name, the scene
/// they start in, the dialogs as their prefabs would give them, and their lists and labels.
/// </summary>
public static class MenuStage
{
	public const int MasterVersion = 9019;

	/// <summary>A fresh engine, offline, with the master rows loaded and the Menu scene current at the menu given (else
	/// the start scene).</summary>
	public static AppSceneBase Boot(MenuScene.MenuType? menu = null)
	{
		TestGame.Start();
		LoadMasters();
		return null == menu ? (AppSceneBase)TestGame.Enter<TestStartScene>() : TestGame.Enter<TestMenuScene>((int)menu);
	}

	/// <summary>The offline master data with the rows these jobs name added: the money and stone items, and their constants.</summary>
	static void LoadMasters()
	{
		var data = new MsgPack.ObjectPacker().Unpack<ResponseData_DownloadMasterData>(Resources.Load<TextAsset>("Dummy/DummyMasterData").bytes);
		data.current_master_version = MasterVersion;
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
		TestGame.LoadMaster(data);
	}

	/// <summary>The text of the label that the prefab holds in the field of that name.</summary>
	public static string Text(Component owner, string path)
	{
		return owner.transform.Find(path).GetComponent<UILabel>().text;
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
}

/// <summary>The dialogs as their prefabs give them; the engine stand-in loads the class of the prefab's name.</summary>
public static class MenuPrefabs
{
	public class Common_PurchaseDialog_01 : CommonPaymentSelectDialog { protected override void Awake() { TestGame.Fill(this); base.Awake(); } }
	public class Common_PossessExtendDialog : CmnPossessExtendDialog { protected override void Awake() { TestGame.Fill(this); base.Awake(); } }
	public class Common_PurchaseConfirmationDialog_01 : CommonPaymentSelectConfirmDialog { protected override void Awake() { TestGame.Fill(this); base.Awake(); } }
	public class Menu_BankTop_01 : MenuBankController { protected override void Awake() { TestGame.Fill(this); base.Awake(); } }
}
