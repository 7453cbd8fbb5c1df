using System.Linq;
using UnityEngine;
using VelveRix;
using Xunit;

public class PurchaseTests
{
	/// <summary>A launch with the purchase requests started on the store as the app starts them; fresh: with no saved purchases.</summary>
	static void Store(bool fresh = true)
	{
		MenuStage.Boot();
		// With fresh false the saved SDPurchase is kept, so a second launch still finds a purchase
		// that was left in the trying list.
		if (fresh) SaveDataAccessor<SDPurchase>.Delete();
		AppPurchaseRequest.Initialize();
	}

	static PurchaseInfo Bought(string product, double price)
	{
		// The transaction id is built from the product, so dummy2 gives T-dummy2.
		var purchase = new PurchaseInfo { ProductId = product, TransactionId = "T-" + product, Price = price, PurchaseState = PurchaseInfo.State.Purchased };
		PurchaseManager.SetPurchase(purchase);
		return purchase;
	}

	/// <summary>The stone shop as the header's button opens it: age, its confirmation, then the product list.</summary>
	static CommonPurchaseListDialog OpenList(CommonAgeConfirmDialog.AgeType age, System.Action finished)
	{
		AppSceneBase.CommonMenuManager.OpenPurchaseListDialog(finished, false);
		var ageDialog = TestGame.Opened<CommonAgeConfirmDialog>();
		TestGame.Click(ageDialog.transform.Find("OnCreateLinkButtonAge" + (int)age).GetComponent<CommonAgeConfirmButton>(), "OnButtonClick");
		TestGame.Message().OnButtonClickYes();
		var list = TestGame.Opened<CommonPurchaseListDialog>();
		Assert.True(EngineLoop.RunUntil(() => !AppPurchaseRequest.IsProcessing && !AppHttpRequest.IsRequesting, 300));
		return list;
	}

	static ShopProductItemData[] Products(CommonPurchaseListDialog list)
	{
		return MenuStage.Rows<CmnPurchaseListItem.Data>(list, "m_Adapter").Select(r => (ShopProductItemData)r.data).ToArray();
	}

	[Fact]
	public void UnpaidStore_SellsNothing_AndAPurchaseTheStoreHolds_IsSettled()
	{
		Store();
		RuntimeData.ChargeVMoney = 3;
		RuntimeData.FreeVMoney = 1;
		bool finished = false;

		var list = OpenList(CommonAgeConfirmDialog.AgeType.Over20, () => finished = true);
		// The store holds no purchase yet, so the list has no rows.
		Assert.Empty(Products(list));
		list.Close();

		Bought("dummy2", 600);
		list = OpenList(CommonAgeConfirmDialog.AgeType.Over20, () => finished = true);
		var row = MenuStage.Rows<CmnPurchaseListItem.Data>(list, "m_Adapter").Single();
		Assert.Equal(600, ((ShopProductItemData)row.data).price);
		// Clicking the row opens the purchase confirmation; answering yes settles the held
		// purchase and calls finished.
		row.click_button_func(row);
		TestGame.Opened<CommonPurchaseConfirmDialog>().OnButtonClickYes();
		Assert.True(EngineLoop.RunUntil(() => finished, 300));

		// dummy2 gives 5 paid stones and 2 free ones; the receipt is settled and forgotten.
		Assert.Equal(3 + 5, RuntimeData.ChargeVMoney);
		Assert.Equal(1 + 2, RuntimeData.FreeVMoney);
		Assert.Empty(SaveDataAccessor<SDPurchase>.Data.added);
		Assert.Empty(SaveDataAccessor<SDPurchase>.Data.trying);
	}

	[Fact]
	public void APurchaseLeftUnpaid_IsRemembered_AndSettledByTheRestoreAtLogin()
	{
		Store();
		RuntimeData.ChargeVMoney = 0;
		RuntimeData.FreeVMoney = 0;

		// The store holds no purchase for dummy3 here, so no stones are added and the product is
		// remembered in trying.
		TestGame.Run(AppPurchaseRequest.Buy(new ShopProductItemData { product_id = "dummy3" }));
		Assert.Equal(0, RuntimeData.ChargeVMoney);
		Assert.True(SaveDataAccessor<SDPurchase>.Load());
		Assert.Equal(new[] { "dummy3" }, SaveDataAccessor<SDPurchase>.Data.trying);

		// Next launch: the store has completed it; login asks the server for the products (offline: no answer) and restores the remembered one.
		Store(false);
		Bought("dummy3", 1200);
		// The restore settles the remembered dummy3: 10 paid and 6 free stones, and both lists end
		// empty.
		TestGame.Run(AppPurchaseRequest.Restore());
		Assert.Equal(10, RuntimeData.ChargeVMoney);
		Assert.Equal(6, RuntimeData.FreeVMoney);
		Assert.Empty(SaveDataAccessor<SDPurchase>.Data.trying);
		Assert.Empty(SaveDataAccessor<SDPurchase>.Data.added);
	}

	[Fact]
	public void WithAMonthlyLimit_OnlyProductsWithinWhatIsLeft_CanBeBought()
	{
		Store();
		var held = new[] { Bought("dummy5", 6000), Bought("dummy3", 1200) };
		try
		{
			// Under 15: 5000 a month, nothing billed yet this month.
			var products = Products(OpenList(CommonAgeConfirmDialog.AgeType.Under15, null));
			// Under the 5000 limit, dummy3 at 1200 can be bought, while dummy5 at 6000 cannot.
			Assert.Equal(new[] { "dummy3", "dummy5" }, products.Select(p => p.product_id));
			Assert.Equal(new[] { true, false }, products.Select(p => p.buy_enable));
		}
		finally
		{
			// Both held purchases are handed back with Received, so they don't stay in the store
			// for later tests.
			foreach (PurchaseInfo purchase in held) PurchaseManager.Received(purchase.ProductId);
		}
	}

	// The dialogs and rows as their prefabs give them.
	public class Common_AgeConfirmationDialog_01 : CommonAgeConfirmDialog
	{
		protected override void Awake()
		{
			TestGame.Fill(this);
			base.Awake();
			// Here the age buttons are made after base.Awake has run.
			for (int age = 0; age < 3; age++) TestGame.MadeByLink(this, "OnCreateLinkButtonAge", age, typeof(CommonAgeConfirmButton));
		}
	}

	public class Common_PurchaseListDialog_01 : CommonPurchaseListDialog
	{
		/// <summary>
		/// The adapter is given TestPurchaseItem as its row prefab before the fields are filled and
		/// the dialog wakes.
		/// </summary>
		protected override void Awake() { MenuStage.List(this, "m_Adapter", "Prefabs/Test/TestPurchaseItem"); TestGame.Fill(this); base.Awake(); }
	}

	/// <summary>
	/// Each row fills its own fields when it wakes.
	/// </summary>
	public class TestPurchaseItem : CmnPurchaseListItem { void Awake() { TestGame.Fill(this); } }

	public class Common_PaidMoneyPurchaseConfirmationDialog_01 : CommonPurchaseConfirmDialog
	{
		protected override void Awake() { TestGame.Fill(this); base.Awake(); }
	}
}
