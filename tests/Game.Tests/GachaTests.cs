/*
 * Tests the gacha scene: a free draw, a paid draw through payment selection, the odds dialog, and
 * how draws, payments and their counts decide whether a draw is open. EnterGacha boots the game
 * past the tutorial, makes the scene's init request itself, and enters TestGachaScene with the
 * response. TestGachaScene adds the menus the tests reach in its Awake. PastTutorialStage holds
 * the setup the gacha, friend and profile tests share: starting the engine, marking the tutorials
 * done, loading a small master data set, and preparing prefabs so their dialogs can open and be
 * answered.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using VelveRix;
using Xunit;

public class GachaTests
{
	static GachaScene EnterGacha()
	{
		PastTutorialStage.Boot();
		// The init request the change to Gacha makes (this test scene has another name, so it is made here).
		ResponseData_Base init = null;
		// The init response is gathered before the scene exists and then handed to it through
		// GachaSceneParam.
		AppHttpRequest.SceneChangeRequest("Gacha", null, r => init = r, (code, r) => false);
		Assert.True(EngineLoop.RunUntil(() => null != init, 100));
		return TestGame.Enter<TestGachaScene>(0, new GachaScene.GachaSceneParam { initResponseData = init });
	}

	[Fact]
	public void FreeDraw_GetsItsPrizes_AndPlaysThemInTheMovie()
	{
		GachaScene scene = EnterGacha();
		GachaGroupData free = scene.GachaGroupDataList[0];
		Assert.True(free.IsFree);
		// The movie prefab is prepared before the draw, so the movie menu can open once the prizes
		// come back.
		PastTutorialStage.Prefab<GachaMovieController>(AppUtil.GetGachaPrefabPath("Gacha_Movie_01"));

		TestGame.Opened<GachaTopController>().ItemClickFunc(free);
		TestGame.Opened<GachaFreeController>().OnClickDraw(0);
		TestGame.Opened<GachaMovieController>();

		GachaScene.GachaSceneParam param = GachaScene.Param;
		Assert.Same(free.GachaDataList[0], param.select_gacha);
		// The free draw's chosen payment has item id 0.
		Assert.Equal(0, param.select_payment.Master.item_id);
		Assert.Equal(11, param.prize_list.Length);
		// The first of the 11 prizes is the one taken for the detail view.
		Assert.Same(param.prize_list[0], param.detail_prize);
		Assert.Equal(51100011, param.detail_prize.Prize.item_id);
		Assert.True(param.detail_prize.Firstget && param.detail_prize.BonusFirstget);
		Assert.Equal(3, param.detail_prize.Master.rarity);
	}

	[Fact]
	public void PaidDraw_OffersTheFirstOpenPaymentOfEachCurrency_AndPlaysWithTheOneChosen()
	{
		GachaScene scene = EnterGacha();
		PastTutorialStage.Prefab<CommonPaymentSelectDialog>(AppUtil.GetCommonDialogPrefabPath("Common_PurchaseDialog_01"));
		PastTutorialStage.Prefab<CommonPaymentSelectConfirmDialog>(AppUtil.GetCommonDialogPrefabPath("Common_PurchaseConfirmationDialog_01"));
		PastTutorialStage.Prefab<GachaMovieController>(AppUtil.GetGachaPrefabPath("Gacha_Movie_01"));
		GachaGroupData charge = scene.GachaGroupDataList[1];
		// Pay sets the daily count equal to the daily limit: with a limit of 1 the payment is used
		// up for today, and with the default limit of 0 the count is 0.
		PaymentData Pay(int id, int order, int item, int num, int dailyLimit = 0)
			=> new PaymentData(new PaymentMaster { payment_id = id, order_no = order, item_id = item, num = num, limit_count_daily = dailyLimit }, new PaymentCount { payment_id = id, count_daily = dailyLimit });
		// The first free-stone payment is used up for today.
		PaymentData spent = Pay(1, 1, 105001, 100, 1), stones = Pay(2, 2, 105001, 300), paid = Pay(3, 3, 201001, 250), later = Pay(4, 4, 105001, 50);
		// The payments are given in reverse order. The free-stone choice must still land on
		// stones: spent has the lowest order_no but is used up, paid is another currency, and
		// later has a higher order_no.
		charge.GachaDataList[0].SetData(new[] { later, paid, stones, spent });
		RuntimeData.FreeVMoney = 1000;

		TestGame.Opened<GachaTopController>().ItemClickFunc(charge);
		TestGame.Opened<GachaChargeController>().OnClickDraw(0);
		TestGame.Opened<CommonPaymentSelectDialog>().OnButtonClickFreeVMoney();
		var confirm = TestGame.Opened<CommonPaymentSelectConfirmDialog>();
		// The confirmation shows 1000 free stones before the draw and 700 after paying the 300 of
		// stones.
		Assert.Equal(new[] { "1000", "700" }, new[] { "m_LabelCurrentNum", "m_LabelAfterNum" }.Select(l => confirm.transform.Find(l).GetComponent<UILabel>().text));
		confirm.OnButtonClickYes();
		TestGame.Opened<GachaMovieController>();

		Assert.Same(stones, GachaScene.Param.select_payment);
		Assert.Equal(11, GachaScene.Param.prize_list.Length);
	}

	[Fact]
	public void RateButton_AsksForTheTableOnce_AndShowsIt()
	{
		GachaScene scene = EnterGacha();
		GachaGroupData charge = scene.GachaGroupDataList[1];
		TestGame.Opened<GachaTopController>().ItemClickFunc(charge);
		GachaChargeController menu = TestGame.Opened<GachaChargeController>();
		using (var server = new GameServer.Server())
		{
			// The odds come from the game server (offline mode has no answer for them).
			int asked = 0;
			// Counts requests whose path starts with gacha/GetRate/; opening the odds twice should
			// ask once, with the table then kept in rate_info_list under the group's display
			// rarity table id.
			server.Log = line => { if (line.StartsWith("gacha/GetRate/")) asked++; };
			NetworkSetting.Instance.offlineMode = false;
			NetworkSetting.UseNetworkInfo.appUrl = server.Url;
			for (int i = 0; i < 2; i++)
			{
				menu.OnClickRateButton();
				TestGame.Opened<GachaRewardListDialog>().Close();
				// Each pass waits for the dialog to close before tapping again.
				Assert.True(EngineLoop.RunUntil(() => !DialogManager.IsActive, 100));
			}
			Assert.Equal(1, asked);
			Assert.True(GachaScene.Param.rate_info_list.ContainsKey(charge.GroupMaster.display_rarity_table_id));
		}
	}

	[Fact]
	public void Draws_JoinTheirPayments_AndOpenByTimeOfDay_PlayLimits_AndPayments()
	{
		PastTutorialStage.Boot();
		// Draw builds a gacha master row; the start and end strings are times of day.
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
		// Convert turns the raw lists into grouped draws joined to their payments.
		init.Convert();

		// Draw 14 belongs to group 2, which has no group master, so group 1, the only group, lists
		// draws 11, 12 and 13.
		GachaData[] draws = init.m_GachaData.Single().GachaDataList;
		Assert.Equal(new[] { 11, 12, 13 }, draws.Select(d => d.Master.gacha_id));
		// 11: its two payments together reach the total limit; 12: the daily count is from before the reset.
		Assert.Equal(new[] { false, true, true }, draws.Select(d => d.IsValidPlayCount()));
		// Draw 13 uses payment group 9, which has no payments, so it fails. Draw 12 passes even
		// though payment 201's daily count of 1 meets its daily limit of 1, because its
		// last_payment_time of 100 is before its last_reset_time of 200.
		Assert.Equal(new[] { true, true, false }, draws.Select(d => d.IsValidPaymentCount()));
		// Draw 11 has payments, so it is not free.
		Assert.False(draws[0].IsFree);

		bool[] OpenAt(int hour)
		{
			// The server time is set to today's midnight plus the given hour, as unix time;
			// IsValidTime reads this value.
			RuntimeData.LastResponseServerTime = (int)TimeUtility.DateTimeToUnixTime(DateTime.Today.AddHours(hour));
			return draws.Select(d => d.IsValidTime()).ToArray();
		}
		// Draw 11 opens from 10:00 to 12:00, so it is open at 10 and closed at 12. Draw 12 runs
		// from 22:00 to 02:00 across midnight, so it is open at 23 and 1 and closed at 2. Draw 13
		// has 00:00 at both ends and is open at every hour tried.
		Assert.Equal(new[] { true, false, true }, OpenAt(10));
		Assert.Equal(new[] { false, false, true }, OpenAt(12));
		Assert.Equal(new[] { false, true, true }, OpenAt(23));
		Assert.Equal(new[] { false, true, true }, OpenAt(1));
		Assert.Equal(new[] { false, false, true }, OpenAt(2));
	}
}

/// <summary>The Gacha scene with what its scene file holds (the stand-in writes none): the UI root and the menus.</summary>
public class TestGachaScene : GachaScene
{
	protected override void Awake()
	{
		// Furnish takes pairs of a controller type and the menu name it is opened under.
		TestGame.Furnish(this, typeof(GachaTopController), "Gacha_Top_01", typeof(GachaFreeController), "Gacha_Free_01",
			typeof(GachaChargeController), "Gacha_Charges_01", typeof(GachaRewardListDialog), "Gacha_RewardListDialog_01");
		base.Awake();
	}
}

/// <summary>
/// What the gacha, friend and profile tests share: a fresh engine, offline, with the player (user 6014) past the tutorial and
/// the item rows the offline answers name; the prefabs the stand-in lacks.
/// </summary>
public static class PastTutorialStage
{
	public static void Boot()
	{
		TestGame.Start();
		// The message dialog prefab is prepared first, because Confirm and Done answer through it.
		Prefab<CommonDialog>(AppUtil.GetCommonDialogPrefabPath("Common_DialogWindow_01"));
		RuntimeData.UserID = 6014;
		TutorialManager.Initialize(6014);
		// Each save returns an IEnumerator; it is run to the end here rather than as a coroutine,
		// so the flags are saved before Boot returns.
		foreach (IEnumerator step in new[] { TutorialManager.SaveProgress(MainTutorialProgress.FINISH, false), TutorialManager.SaveSubTutorialClearFlag(SubTutorialType.GACHA, false),
			TutorialManager.SaveSubTutorialClearFlag(SubTutorialType.PROFILE, false), TutorialManager.SaveSubTutorialClearFlag(SubTutorialType.FRIEND, false) })
		{
			while (step.MoveNext()) { }
		}
		var data = new ResponseData_DownloadMasterData { current_master_version = 6014 };
		data.constant = new[] { new ConstantMaster { name = ConstantNameType.PARTY_NUM_MAX, value = "5" } };
		// The party the offline profile shows: its units and the equipment they wear.
		data.unit = Enumerable.Range(0, 15).Select(i => new UnitMaster { item_id = 40000101 + i * 100, level_set_id = 1, limitbreak_id = 1, default_weapon_id = 51100011, default_protector_id = 51100021 }).ToArray();
		data.unit_level_set = new[] { new UnitLevelSetMaster { level_set_id = 1, level = 1, exp_to = 100 } };
		data.unit_limitbreak = new[] { new UnitLimitBreakMaster { limitbreak_id = 1, max_level = 10 } };
		data.equip = new[] { new EquipMaster { item_id = 51100011, equip_category = 501, level_set_id = 1, max_level = 10 }, new EquipMaster { item_id = 51100021, equip_category = 502, level_set_id = 1, max_level = 10 } };
		data.equip_level_set = new[] { new EquipLevelSetMaster { level_set_id = 1, level = 1, exp_to = 100 } };
		data.item = new[]
		{
			new ItemMaster { item_id = 105001, category = 105, name = "free stone" },
			new ItemMaster { item_id = 201001, category = 201, name = "paid stone" },
			new ItemMaster { item_id = 51100011, category = 501, rarity = 3, name = "weapon" },
			new ItemMaster { item_id = 40000501, category = 401, rarity = 2, name = "unit" },
		};
		TestGame.LoadMaster(data);
	}

	/// <summary>The prefab at path, holding T with what its inspector gives; a dialog links its three buttons.</summary>
	public static T Prefab<T>(string path) where T : Component
	{
		GameObject asset = Resources.Load<GameObject>(path);
		// The component is taken from the loaded asset if it is there, otherwise added to it.
		T found = asset.GetComponent<T>() ?? asset.AddComponent<T>();
		// A child named Filled marks a prefab already prepared, so a second call in the same run
		// neither fills it again nor adds its buttons twice.
		if (null == asset.transform.Find("Filled"))
		{
			TestGame.Child(asset.transform, "Filled");
			TestGame.Fill(found);
			foreach (string button in (found is CommonDialog) ? new[] { "Yes", "No", "Center" } : new string[0])
			{
				var link = TestGame.Child(asset.transform, "Button" + button);
				link.SetActive(false);
				// Each button links the Button prefab through a handler named from the button, for
				// example OnCreateLinkButtonYes.
				link.AddComponent<TestLink>().Set(Resources.Load<GameObject>("Prefabs/Test/Button"), 0, "OnCreateLinkButton" + button).AtOnce();
				link.SetActive(true);
			}
		}
		return found;
	}

	/// <summary>Answers Yes on the open message dialog, then closes the one the request's success opens.</summary>
	public static void Confirm()
	{
		TestGame.Opened<CommonDialog>().OnButtonClickYes();
		Done();
	}

	/// <summary>Waits out the request, then closes the message dialog its success opens.</summary>
	public static void Done()
	{
		TestGame.RunUntilAnswered();
		// The success message is closed with its Center button, and the wait confirms no dialog is
		// left active.
		TestGame.Opened<CommonDialog>().OnButtonClickCenter();
		Assert.True(EngineLoop.RunUntil(() => !DialogManager.IsActive, 100));
	}
}
