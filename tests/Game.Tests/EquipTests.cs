/*
 * Exercises the party scene's equipment menus: changing a unit's weapon, fixing its costume,
 * reinforcing with materials, evolving, and selling. Each test opens the scene with PartyTestData
 * and builds a menu controller with its UI parts wired into named fields. It drives the controller
 * by calling its click and select handlers, then waits with TestGame.RunUntilAnswered before
 * checking the shared PartyScene.Param state. Item wraps a display row in a list item, as a tap
 * would deliver it. Free picks equipment that no unit wears.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EquipTests
{
	/// <summary>
	/// Creates a new list item component through PartyTestData and gives it the row; the select
	/// handlers take this item.
	/// </summary>
	static CmnItemListDisplayListItem Item(CmnItemListDisplayListItem.Data data)
	{
		var item = PartyTestData.Add<CmnItemListDisplayListItem>("Item");
		item.SetData(data);
		return item;
	}

	static EquipData Free(int itemId, int skip = 0)
	{
		// Free equipment has unit_slot_no 0; skip selects a later match, so Free(id, 1) is the
		// second free piece with that id, and First throws if there are fewer than skip + 1.
		return PartyScene.Param.equip_list.Where(e => e.InventoryData.unit_slot_no == 0 && e.InventoryData.item_id == itemId).Skip(skip).First();
	}

	[Fact]
	public void EquipChange_MainEquipAndCostume_AreAppliedOnceTheServerAgrees()
	{
		PartyScene scene = PartyTestData.OpenScene();
		PartyScene.Param.focus_unit_slot_no = 1;
		UnitData unit = PartyScene.Param.GetUnitData(1), other = PartyScene.Param.GetUnitData(2);
		EquipData own = unit.Weapon, taken = other.Weapon;
		int otherAttack = other.Attack;
		var menu = PartyTestData.Menu<PartyEquipController>(scene, "Party_EquipCharactorSelect_01");
		var list = PartyTestData.Part<CmnItemListDisplay>("Equips", "m_Adapter", PartyTestData.Adapter("PartyTestListItem"));
		var select = PartyTestData.Menu<PartyEquipSelectController>(scene, "Party_EquipChange_01", "m_ItemListDisp", list, "m_DecideButton", PartyTestData.Add<CmnDialogButton>("Decide"));
		PartyTestData.Open(PartyScene.MenuType.Equip);

		// The weapon worn by the second unit; taking it asks first.
		menu.SelectWeaponIcon();
		// The list opens with the input lock held; once it is released the rows can be checked,
		// and the unit's own weapon is listed but cannot be tapped.
		Assert.True(EngineLoop.RunUntil(() => !DWInput.IsInputLock, 100));
		Assert.False(list.GetAllDispList().First(d => d.equip_data == own).click_enabled);
		select.EquipSelectFunc(Item(list.GetAllDispList().First(d => d.equip_data == taken)));
		TestGame.Click(select, "OnClickDecideButton");
		PartyTestData.Answer();
		TestGame.RunUntilAnswered();
		// After the confirmation is answered and the request returns, the two weapons have swapped
		// owners: taken now sits in slot 1 and own is back to slot 0.
		Assert.Same(taken, unit.Weapon);
		Assert.Equal(1, taken.InventoryData.unit_slot_no);
		Assert.Equal(0, own.InventoryData.unit_slot_no);
		Assert.True(other.Weapon.IsDefault);
		// The other unit is left with its default weapon, and its attack is 50 lower than before.
		Assert.Equal(otherAttack - 50, other.Attack);

		// The weapon is a costume of this unit: fixed (the server stand-in answers, offline has no such answer), it stays
		// on when the main equip becomes the armour.
		Assert.Equal("Dress", unit.ResourceName);
		using (var server = new GameServer.Server())
		{
			// Offline mode is switched back on inside the using block, before the server is
			// disposed.
			NetworkSetting.Instance.offlineMode = false;
			NetworkSetting.UseNetworkInfo.appUrl = server.Url;
			menu.OnClickDressFixButton();
			TestGame.RunUntilAnswered();
			NetworkSetting.Instance.offlineMode = true;
		}
		Assert.Equal(PartyTestData.Weapon, unit.InventoryData.dress_fix_item_id);
		menu.OnClickSwitchButton();
		TestGame.RunUntilAnswered();
		// After the switch the main equip category is 502, yet the resource name is still the
		// fixed costume's.
		Assert.Equal(502, unit.MainEquipCategory);
		Assert.Equal("Dress", unit.ResourceName);
	}

	[Fact]
	public void Reinforce_PreviewsExpAndCost_AndTakesTheMaterialsOnceTheServerAgrees()
	{
		PartyScene scene = PartyTestData.OpenScene();
		EquipData target = Free(PartyTestData.Weapon);
		EquipData sameKind = Free(PartyTestData.Weapon, 1), otherKind = Free(PartyTestData.Armor);
		PartyScene.Param.focus_equip = target;
		var info = PartyTestData.Part<PartyReinforceInfoDisplay>("Info");

		// Level 1 materials give 15 exp, and half again for the same category (rounded up); each costs 100.
		info.SetData(target, new[] { sameKind, otherKind });
		// Worked example: the same-category material gives 15 plus half of 15 rounded up (8),
		// which is 23; the other material gives 15, so the preview exp is 38 and the level stays
		// 1; at 100 each, two materials cost 200.
		Assert.Equal(23 + 15, info.TmpEquipData.InventoryData.exp);
		Assert.Equal(1, info.TmpEquipData.InventoryData.level);
		Assert.Equal(200, info.Cost);
		Assert.Equal(3, info.MaxRarity);
		// Past the last level the preview stops at it.
		EquipData[] many = PartyScene.Param.equip_list.Where(e => e.InventoryData.level == 5).ToArray();
		// Every level-5 piece as material gives more exp than needed, so the preview is capped at
		// level 5 and exp 400.
		info.SetData(target, many);
		Assert.True(info.IsExpectLevelMax);
		Assert.Equal(5, info.TmpEquipData.InventoryData.level);
		Assert.Equal(400, info.TmpEquipData.InventoryData.exp);

		var list = PartyTestData.Part<CmnItemListDisplay>("Equips", "m_Adapter", PartyTestData.Adapter("PartyTestListItem"));
		var select = PartyTestData.Menu<PartyReinforceMaterialSelectController>(scene, "Party_EquipMaterialSelect_01", "m_ReinforceInfo", info, "m_EquipListDisp", list,
			"m_DecideButton", PartyTestData.Add<CmnDialogButton>("Decide"), "m_ReleaseButton", PartyTestData.Add<CmnDialogButton>("Release"));
		var confirm = PartyTestData.Menu<PartyReinforceConfirmDialog>(scene, "Party_EquipReinforceConfirmationDialog_01", "m_ReinforceInfo", PartyTestData.Part<PartyReinforceInfoDisplay>("Info2"),
			"m_YesButton", PartyTestData.Add<CmnDialogButton>("Yes"));
		PartyTestData.Open(PartyScene.MenuType.EquipReinforceMaterialSelect);
		var materials = list.GetAllDispList();
		// Worn equipment can't be a material.
		Assert.False(materials.First(d => d.equip_data.InventoryData.unit_slot_no != 0).click_enabled);
		select.EquipSelectFunc(Item(materials.First(d => d.equip_data == sameKind)));
		select.EquipSelectFunc(Item(materials.First(d => d.equip_data == otherKind)));
		// The second material picked shows badge 2.
		Assert.Equal(2, materials.First(d => d.equip_data == otherKind).badge_num);
		select.OnClickDecideButton();
		Assert.True(EngineLoop.RunUntil(() => confirm.IsOpen, 100));

		// A second tap before the answer sends nothing more.
		confirm.OnClickYesButton();
		confirm.OnClickYesButton();
		TestGame.RunUntilAnswered();
		Assert.DoesNotContain(sameKind, PartyScene.Param.equip_list);
		Assert.DoesNotContain(otherKind, PartyScene.Param.equip_list);
		// before_equip keeps the level-1 state from before the reinforce, while the target itself
		// is now level 5; the payment leaves 5000 money.
		Assert.Equal(1, PartyScene.Param.before_equip.InventoryData.level);
		Assert.Equal(5, target.InventoryData.level);
		Assert.Equal(5000, RuntimeData.GameMoney);
	}

	[Fact]
	public void Evolve_NeedsMaxLevelMaterialsAndMoney_AndIsAppliedOnceTheServerAgrees()
	{
		PartyScene scene = PartyTestData.OpenScene();
		ItemData[] items = PartyScene.Param.item_list;
		EquipData ready = PartyScene.Param.GetUnitData(1).Weapon, low = Free(PartyTestData.Weapon);
		Assert.Equal(5, ready.InventoryData.level);

		// The result is a set of flags: a level-5 piece with the scene's items passes, a low-level
		// piece fails on level, and two units of the material fall short.
		Assert.Equal(EquipEvolveError.OK, ready.CheckEvolveCondition(items));
		Assert.Equal(EquipEvolveError.NG_LEVEL_SHORTAGE, low.CheckEvolveCondition(items));
		Assert.Equal(EquipEvolveError.NG_MATERIAL_SHORTAGE, ready.CheckEvolveCondition(new[] { new ItemData { item_id = PartyTestData.Material, num = 2 } }));
		RuntimeData.GameMoney = 999;
		// The failures combine: a low-level piece with no items (null) and only 999 money has all
		// three shortage flags set at once.
		Assert.Equal(EquipEvolveError.NG_LEVEL_SHORTAGE | EquipEvolveError.NG_MATERIAL_SHORTAGE | EquipEvolveError.NG_COST_SHORTAGE, low.CheckEvolveCondition(null));
		RuntimeData.GameMoney = 10000;

		var confirm = PartyTestData.Menu<PartyEvolveConfirmDialog>(scene, "Party_EquipEvolveConfirmationDialog_01");
		PartyScene.Param.focus_equip = ready;
		AppSceneBase.OpenDialog((int)PartyScene.MenuType.EquipEvolveConfirm);
		Assert.True(EngineLoop.RunUntil(() => confirm.IsOpen, 100));
		// A second tap before the answer sends nothing more.
		confirm.OnClickYesButton();
		confirm.OnClickYesButton();
		// AppHttpRequest's private static requestCount is read through reflection to show that two
		// taps sent only one request.
		Assert.Equal(1, (int)typeof(AppHttpRequest).GetField("requestCount", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
		TestGame.RunUntilAnswered();
		// After evolving, before_equip is an object other than ready, and item_list is replaced
		// rather than changed in place.
		Assert.NotSame(ready, PartyScene.Param.before_equip);
		Assert.Equal(5000, RuntimeData.GameMoney);
		Assert.NotSame(items, PartyScene.Param.item_list);
	}

	[Fact]
	public void Sale_OfFreeEquipment_ShowsItsPrice_AndRemovesItOnceTheServerAgrees()
	{
		PartyScene scene = PartyTestData.OpenScene();
		var list = PartyTestData.Part<CmnItemListDisplay>("Equips", "m_Adapter", PartyTestData.Adapter("PartyTestListItem"));
		var money = PartyTestData.Add<UILabel>("Money");
		var menu = PartyTestData.Menu<PartyItemListController>(scene, "Party_ItemList_01", "m_EquipListDisp", list,
			"m_ItemListDisp", PartyTestData.Part<CmnItemListDisplay>("Items", "m_Adapter", PartyTestData.Adapter("PartyTestListItem")),
			"m_ButtonTabList", new CmnButtonTabDisplay[0], "m_MoneyLabel", money,
			"m_SaleButton", PartyTestData.Add<CmnDialogButton>("Sale"), "m_SaleReleaseButton", PartyTestData.Add<CmnDialogButton>("Release"));
		PartyTestData.Open(PartyScene.MenuType.Inventory);
		EquipData worn = PartyScene.Param.GetUnitData(1).Weapon, sold = Free(PartyTestData.Weapon);

		// Worn equipment can't be picked; a free piece can.
		menu.EquipSelectFunc(Item(list.GetAllDispList().First(d => d.equip_data == worn)));
		menu.EquipSelectFunc(Item(list.GetAllDispList().First(d => d.equip_data == sold)));
		Assert.Equal("50", money.text);

		menu.OnClickSaleButton();
		var dialog = TestGame.Opened<Common_SaleConfirmationDialog_01>();
		Assert.Equal("50", dialog.Price.text);
		dialog.OnButtonClickYes();
		TestGame.RunUntilAnswered();
		Assert.DoesNotContain(sold, PartyScene.Param.equip_list);
		Assert.Contains(worn, PartyScene.Param.equip_list);
		Assert.Equal(5000, RuntimeData.GameMoney);
		// The sold piece is gone, the worn one stays, and the price label falls back to 0.
		Assert.Equal("0", money.text);
	}
}
