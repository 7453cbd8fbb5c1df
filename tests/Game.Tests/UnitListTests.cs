/*
 * Drives the party scene's unit and equipment lists through PartyTestData fixtures: selling units
 * that sit outside parties, then sorting and filtering each list. Each test opens the scene, wires
 * a list display to an adapter, and reads the shown rows back as slot numbers through Shown.
 * Sort-dialog answers are built as SDSortData.SortState values and passed to the lists' sort
 * callbacks, so the tests check ordering and filtering without a real dialog.
 */
using System;
using System.Linq;
using VelveRix;
using Xunit;

public class UnitListTests
{
	[Fact]
	public void UnitSale_OfUnitsOutsideParties_RemovesThemOnceTheServerAgrees()
	{
		PartyScene scene = PartyTestData.OpenScene();
		var list = PartyTestData.Part<CmnUnitListDisplay>("Units", "m_Adapter", PartyTestData.Adapter("CmnUnitListItem"));
		var money = PartyTestData.Add<UILabel>("Money");
		var menu = PartyTestData.Menu<PartyUnitListController>(scene, "Party_UnitList_01", "m_UnitListDisp", list, "m_MoneyLabel", money,
			"m_SaleButton", PartyTestData.Add<CmnDialogButton>("Sale"), "m_SaleReleaseButton", PartyTestData.Add<CmnDialogButton>("Release"));
		PartyTestData.Open(PartyScene.MenuType.MemberList);
		UnitData member = PartyScene.Param.GetUnitData(1), a = PartyScene.Param.GetUnitData(20), b = PartyScene.Param.GetUnitData(21);
		EquipData weapon = a.Weapon;

		// A party member can't be sold; units 20 and 21 sell for 500 and 600.
		Assert.True(list.GetItemData(member).is_mask);
		// The party member is masked, so picking it adds nothing: the total is only 500 + 600 =
		// 1100.
		foreach (UnitData unit in new[] { member, a, b })
		{
			menu.OnSelectFunc(PartyTestData.Icon(unit));
		}
		Assert.Equal("1100", money.text);
		// The badge holds the pick order; b is the second unit taken, as the member was refused.
		Assert.Equal(2, list.GetItemData(b).badge_num);

		menu.OnClickSaleButton();
		var dialog = TestGame.Opened<Common_SaleConfirmationDialog_01>();
		Assert.Equal("1100", dialog.Price.text);
		dialog.OnButtonClickYes();
		// Waits for the server's answer, since the units are removed only once the sale is agreed.
		TestGame.RunUntilAnswered();
		Assert.Equal(78, PartyScene.Param.unit_list.Length);
		Assert.DoesNotContain(a, PartyScene.Param.unit_list);
		Assert.Null(list.GetItemData(b));
		// The weapon was taken from unit 20 before the sale; its slot number is now 0, as it has
		// no unit.
		Assert.Equal(0, weapon.InventoryData.unit_slot_no);
		Assert.Equal(5000, RuntimeData.GameMoney);
		Assert.Equal("0", money.text);
	}

	/// <summary>
	/// Maps each adapter row, in display order, to a number chosen by slot, so whole orderings can
	/// be compared as arrays.
	/// </summary>
	static int[] Shown(ListItemAdapter adapter, Func<object, int> slot)
	{
		return Enumerable.Range(0, adapter.ItemCount).Select(i => slot(adapter[i])).ToArray();
	}

	[Fact]
	public void UnitList_IsFilteredByAttribute_AndSortedByKeyThenRarityThenId()
	{
		PartyTestData.OpenScene();
		ListItemAdapter adapter = PartyTestData.Adapter("CmnUnitListItem");
		var list = PartyTestData.Part<CmnUnitListDisplay>("Units", "m_Adapter", adapter);
		UnitData[] units = Enumerable.Range(1, 15).Select(PartyScene.Param.GetUnitData).ToArray();
		// Units 3 and 7 show their armour (attribute 2), the rest their weapon (attribute 1).
		units[2].ChangeMainEquipCategory(502);
		units[6].ChangeMainEquipCategory(502);
		list.SetSortState(Guid.NewGuid().ToString());
		list.SetData(CmnDetailUnitIcon.ViewType.eUnitList, units, null, null, true);
		// The leading remove entry carries no unit, so it maps to 0.
		Func<object, int> slot = x => ((CmnUnitListItem.Data)x).unit_data == null ? 0 : ((CmnUnitListItem.Data)x).unit_data.InventoryData.slot_no;

		// The sort dialog's answer: by attack, highest first.
		var state = new SDSortData.SortState();
		// Key, order (1 for highest first, as the assertion shows), then attribute 0, which keeps
		// every unit.
		state.SetData((int)SortKey.ATTACK, 1, new[] { 0 }, new int[1]);
		TestGame.Click(list, "UnitSortFunc", DialogResult.OK, state);
		// The remove entry stays first; unit 15 has the highest attack, then 14, 13 and 12.
		Assert.Equal(new[] { 0, 15, 14, 13, 12 }, Shown(adapter, slot).Take(5));
		// All of level 1: the rarest first (rarity 5 for units 5, 10 and 15), then by item id.
		state.SetData((int)SortKey.LEVEL, 0, new[] { 0 }, new int[1]);
		TestGame.Click(list, "UnitSortFunc", DialogResult.OK, state);
		Assert.Equal(new[] { 0, 5, 10, 15, 4, 9, 14 }, Shown(adapter, slot).Take(7));
		// Only attribute 2; the remove entry stays.
		state.SetData((int)SortKey.ATTACK, 0, new[] { 2 }, new int[1]);
		TestGame.Click(list, "UnitSortFunc", DialogResult.OK, state);
		Assert.Equal(new[] { 0, 3, 7 }, Shown(adapter, slot));
		// A cancelled dialog changes nothing.
		var other = new SDSortData.SortState();
		// The fresh state differs from the last one, so an unchanged list shows that Cancel
		// applies nothing.
		TestGame.Click(list, "UnitSortFunc", DialogResult.Cancel, other);
		Assert.Equal(new[] { 0, 3, 7 }, Shown(adapter, slot));
	}

	[Fact]
	public void EquipList_IsFilteredByAttribute_AndSortedWithMaskedLast()
	{
		PartyTestData.OpenScene();
		ListItemAdapter adapter = PartyTestData.Adapter("PartyTestListItem");
		var list = PartyTestData.Part<CmnItemListDisplay>("Equips", "m_Adapter", adapter);
		EquipData[] equips = PartyScene.Param.equip_list.Skip(160).Take(4).ToArray();
		Assert.Equal(new[] { PartyTestData.Weapon, PartyTestData.Armor, PartyTestData.Weapon, PartyTestData.Armor }, equips.Select(e => e.InventoryData.item_id));
		list.SetSortState(Guid.NewGuid().ToString());
		list.SetData(CmnItemListDisplayListItem.ViewType.eEquip, equips, null, null, true);
		Func<object, int> slot = x => ((CmnItemListDisplayListItem.Data)x).equip_data == null ? 0 : ((CmnItemListDisplayListItem.Data)x).equip_data.InventoryData.slot_no;

		// By defence, highest first: the armour (161 + 1, 161 + 3) then the weapons, in slot order.
		var state = new SDSortData.SortState();
		state.SetData((int)SortKey.DEFENSE, 1, new[] { 0 }, new int[1]);
		list.EquipSortFunc(DialogResult.OK, state);
		// The armour at slots 162 and 164 leads, then the weapons at 161 and 163, each pair in
		// slot order.
		Assert.Equal(new[] { 0, 162, 164, 161, 163 }, Shown(adapter, slot));
		// Masked equipment goes last when asked, whatever the key.
		list.GetAllDispList()[1].mask = true;
		list.NonMaskPrior = true;
		list.CreateList();
		Assert.Equal(new[] { 0, 164, 161, 163, 162 }, Shown(adapter, slot));
		// Only attribute 1 (the weapons).
		state.SetData((int)SortKey.DEFENSE, 1, new[] { 1 }, new int[1]);
		list.EquipSortFunc(DialogResult.OK, state);
		// Filtering for attribute 1 leaves only the weapons, behind the remove entry.
		Assert.Equal(new[] { 0, 161, 163 }, Shown(adapter, slot));
	}
}
