/*
 * Checks that purchase history is grouped into month rows, newest month first, and that a month
 * row opens a dialog listing that month's purchases. The first test boots the menu on the offline
 * history and follows one row's click; the second instantiates the test prefab and feeds SetData
 * directly with hand-made purchases, then an empty list. The nested classes point each m_Adapter
 * at a test row prefab and fill their parts before base.Awake runs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class PurchaseHistoryTests
{
	[Fact]
	public void History_ListsMonthsNewestFirst_AndAMonthOpensItsPurchasesNewestFirst()
	{
		MenuStage.Boot(MenuScene.MenuType.PurchaseHistory);
		var history = TestGame.Opened<MenuPurchaseHistoryTopController>();

		// The offline history: one purchase a month from September to December 2014, ten a month from January to October 2015.
		var rows = MenuStage.Rows<MenuPurchaseHistoryListItem.Data>(history, "m_Adapter");
		// Fourteen rows, four months of 2014 and ten of 2015, with October 2015 on top and
		// September 2014 last.
		Assert.Equal(14, rows.Length);
		Assert.Equal(new[] { 2015, 10 }, new[] { rows[0].purchase_month.year, rows[0].purchase_month.month });
		Assert.Equal(new[] { 2014, 9 }, new[] { rows[13].purchase_month.year, rows[13].purchase_month.month });

		var march = rows.Single(r => 2015 == r.purchase_month.year && 3 == r.purchase_month.month);
		// A row's click callback is given the row's own month and opens the classification dialog
		// for it.
		march.click_func(march.purchase_month);
		var month = TestGame.Opened<MenuPurchaseMonthClassificationDialog>();
		// March's ten purchases come back with deposits 310 down to 301.
		Assert.Equal(Enumerable.Range(301, 10).Reverse(), MenuStage.Rows<PurchaseHistory>(month, "m_Adapter").Select(p => p.deposit));
	}

	[Fact]
	public void Months_GoByYearThenMonth_AndAnEmptyHistoryShowsItsNote()
	{
		MenuStage.Boot();
		var history = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Test/Menu_PurchaseHistory_01")).GetComponent<MenuPurchaseHistoryTopController>();
		// Builds a purchase at noon of the given day; the deposit only labels it, so the checks
		// can see which purchase lands in which month.
		Func<int, int, int, int, PurchaseHistory> bought = (year, month, day, deposit) => new PurchaseHistory
			{ item_id = 201001, deposit = deposit, created_time = (int)TimeUtility.DateTimeToUnixTime(new DateTime(year, month, day, 12, 0, 0)) };

		// Given out of order, the five purchases group into four months: December 2023, then March
		// 2023 holding deposits 1 and 4 (the 5th before the 20th), then December 2022 and March
		// 2022, so years order before months.
		history.SetData(new[] { bought(2023, 3, 5, 1), bought(2022, 12, 31, 2), bought(2023, 12, 1, 3), bought(2023, 3, 20, 4), bought(2022, 3, 9, 5) });
		var months = MenuStage.Rows<MenuPurchaseHistoryListItem.Data>(history, "m_Adapter").Select(r => r.purchase_month).ToArray();
		Assert.Equal(new[] { "2023/12:3", "2023/3:1,4", "2022/12:2", "2022/3:5" },
			months.Select(m => m.year + "/" + m.month + ":" + string.Join(",", m.purchase_list.Select(p => p.deposit))));
		// With rows present, the empty note stays hidden.
		Assert.False(history.transform.Find("m_EmptyTopObj").gameObject.activeSelf);

		// An empty array clears every row and shows m_EmptyTopObj.
		history.SetData(new PurchaseHistory[0]);
		Assert.Empty(MenuStage.Rows<MenuPurchaseHistoryListItem.Data>(history, "m_Adapter"));
		Assert.True(history.transform.Find("m_EmptyTopObj").gameObject.activeSelf);
	}

	// The menus and rows as their prefabs give them.
	public class Menu_PurchaseHistory_01 : MenuPurchaseHistoryTopController
	{
		/// <summary>
		/// The adapter's row prefab is set before base.Awake, as a prefab would have it on load.
		/// </summary>
		protected override void Awake() { MenuStage.List(this, "m_Adapter", "Prefabs/Test/TestHistoryItem"); TestGame.Fill(this); base.Awake(); }
	}

	public class TestHistoryItem : MenuPurchaseHistoryListItem { void Awake() { TestGame.Fill(this); } }

	public class Menu_PurchaseMonthClassificationDialog : MenuPurchaseMonthClassificationDialog
	{
		protected override void Awake() { MenuStage.List(this, "m_Adapter", "Prefabs/Test/TestHistoryMonthItem"); TestGame.Fill(this); base.Awake(); }
	}

	public class TestHistoryMonthItem : MenuPurchaseMonthClassificationListItem { void Awake() { TestGame.Fill(this); } }
}
