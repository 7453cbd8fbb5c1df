using UnityEngine;
using VelveRix;
using Xunit;

public class BankTests
{
	[Fact]
	public void OpeningTheBank_PaysTheFirstTimePrice_AndAddsThePrizesWon()
	{
		MenuStage.Boot(MenuScene.MenuType.Bank);
		RuntimeData.ChargeVMoney = 500;
		RuntimeData.FreeVMoney = 10;
		var bank = TestGame.Opened<MenuBankController>();
		Assert.Equal(TextData.GetText(100908, 100), MenuStage.Text(bank, "m_BuyButton/m_Label"));

		bank.OnClickBuyButton();
		var confirm = TestGame.Opened<CommonPaymentSelectConfirmDialog>();
		Assert.Equal("400", MenuStage.Text(confirm, "m_LabelAfterNum"));
		confirm.OnButtonClickYes();
		Assert.True(EngineLoop.RunUntil(() => 100 == RuntimeData.ChargeVMoney, 300));

		// Prizes 10001 and 10002 give 100 and 200 free stones; the bank keeps 1500 points and the first-time price is used up.
		Assert.Equal(10 + 100 + 200, RuntimeData.FreeVMoney);
		Assert.Equal(TextData.GetText(100902, 1500), MenuStage.Text(bank, "m_BankPointNumLabel"));
		Assert.Equal(TextData.GetText(100908, 1000), MenuStage.Text(bank, "m_BuyButton/m_Label"));
	}

	[Fact]
	public void BankShows_TheNextPrizeToReach_AndSellsOnlyWhenAPrizeIsReached()
	{
		MenuStage.Boot();
		var bank = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Test/Menu_BankTop_01")).GetComponent<MenuBankController>();
		System.Func<int, BankPrizeMaster> prize = (id) => new BankPrizeMaster { bank_prize_id = id, require_point = id / 10 * 1000, item_id = 105001, num = id };
		var data = new ResponseData_BankInit { bank_id = 2, max_point = 9000, bank_prize_list = new[] { prize(31), prize(22), prize(21), prize(11) } };
		data.payment_data_group = new PaymentDataGroup { payment_master_list = new[] { new PaymentMaster { payment_id = 1, order_no = 1, item_id = 201001, num = 300 } } };
		System.Func<bool> buyEnabled = () => bank.transform.Find("m_BuyButton/m_ButtonCollider").GetComponent<Collider>().enabled;

		// Below every prize: the cheapest is next and nothing can be bought.
		data.bank_point = 500;
		bank.SetData(data);
		Assert.Equal(TextData.GetText(100906, 11), MenuStage.Text(bank, "m_RewardItemNumLabel"));
		Assert.False(buyEnabled());
		Assert.True(bank.transform.Find("m_BankPointShortageLabel").gameObject.activeSelf);
		Assert.Equal(TextData.GetText(100904), MenuStage.Text(bank, "m_RewardDescriptionLabel1"));
		Assert.True(bank.transform.Find("m_RewardDescriptionLabel1").gameObject.activeSelf);

		// Two prizes need 2000: the one of the smaller id is next.
		data.bank_point = 1000;
		bank.SetData(data);
		Assert.Equal(TextData.GetText(100906, 21), MenuStage.Text(bank, "m_RewardItemNumLabel"));
		Assert.True(buyEnabled());

		// All reached: the dearest prize is shown with the all-reached text.
		data.bank_point = 3000;
		bank.SetData(data);
		Assert.Equal(TextData.GetText(100906, 31), MenuStage.Text(bank, "m_RewardItemNumLabel"));
		Assert.Equal(TextData.GetText(100905), MenuStage.Text(bank, "m_RewardDescriptionLabel2"));
		Assert.False(bank.transform.Find("m_RewardDescriptionLabel1").gameObject.activeSelf);
	}
}
