using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VelveRix;
using Xunit;

/// <summary>
/// What the party, equip and unit list tests share: a few masters loaded as the download does, and the party scene
/// entered as the game does (party/Init answered offline). The scene's menus are prefabs the stand-in lacks, so the
/// tests put the controllers up themselves and fill their inspector fields.
/// </summary>
public static class PartyTestData
{
	public const int Weapon = 51100011, Armor = 51100021, Evolved = 51100012, Material = 2000010;
	public const int FirstUnit = 40000101;

	static ItemMaster Item(int id, int category, int rarity) => new ItemMaster { item_id = id, category = category, rarity = rarity, name = "item" + id, num_max = 9999 };

	static EquipMaster Equip(int id, int equipCategory, int maxLevel, int skill, int attribute, int attack, int defense)
		=> new EquipMaster { item_id = id, equip_category = equipCategory, level_set_id = 10, max_level = maxLevel, normal_skill_id = skill, attribute = attribute, base_attack = attack, base_defense = defense, sell_price = 50 };

	/// <summary>Every parameter stays at its base value at every level.</summary>
	static GrowthPatternMaster[] Growth() => Enumerable.Range(1, 6).Select(p => new GrowthPatternMaster { param_type = p, calculation_type = 1 }).ToArray();

	public static void LoadMasters()
	{
		var items = new List<ItemMaster> { Item(Weapon, 501, 2), Item(Armor, 502, 3), Item(Evolved, 501, 3), Item(51000011, 501, 1), Item(51000021, 502, 1), Item(Material, 306, 1) };
		var units = new List<UnitMaster>();
		var categories = new List<UnitEquipCategoryMaster>();
		for (int k = 0; k < 15; k++)
		{
			int id = FirstUnit + k * 100;
			items.Add(Item(id, 401, 1 + k % 5));
			units.Add(new UnitMaster { item_id = id, level_set_id = 1, limitbreak_id = 1, sell_price = 100 * (k + 1), default_weapon_id = 51000011, default_protector_id = 51000021, base_hp = 100, base_attack = 10 * (k + 1) });
			categories.Add(new UnitEquipCategoryMaster { item_id = id, equip_category = 1 });
			categories.Add(new UnitEquipCategoryMaster { item_id = id, equip_category = 2 });
		}
		var weapon = Equip(Weapon, 1, 5, 100, 1, 50, 0);
		weapon.leader_skill_id = 200;
		weapon.evolve_to = Evolved;
		weapon.evolve_material_group_id = 1;
		weapon.evolve_cost_money = 1000;
		weapon.dress_change_unit_id = FirstUnit;
		weapon.dress_change_resource = "Dress";
		var levels = new List<EquipLevelSetMaster>();
		for (int level = 1; level <= 10; level++)
		{
			levels.Add(new EquipLevelSetMaster { level_set_id = 10, level = level, exp_from = (level - 1) * 100, material_exp = 15 * level, material_cost_money = 100 * level });
		}
		var data = new ResponseData_DownloadMasterData
		{
			current_master_version = 7101,
			constant = new[]
			{
				new ConstantMaster { name = ConstantNameType.PARTY_NUM_MAX, value = "5" },
				new ConstantMaster { name = ConstantNameType.EQUIP_REINFORCE_WEAPON, value = "150" },
				new ConstantMaster { name = ConstantNameType.EQUIP_REINFORCE_PROTECTOR, value = "150" },
				new ConstantMaster { name = ConstantNameType.EQUIP_REINFORCE_ACCESSORY, value = "150" },
			},
			item = items.ToArray(),
			unit = units.ToArray(),
			unit_level_set = new[] { new UnitLevelSetMaster { level_set_id = 1, level = 1 }, new UnitLevelSetMaster { level_set_id = 1, level = 2, exp_from = 100 } },
			unit_growth_pattern = Growth(),
			unit_resonance_effect = new[] { new ResonanceEffectMaster { target_level_from = 1 } },
			unit_limitbreak = new[] { new UnitLimitBreakMaster { limitbreak_id = 1, max_level = 50 } },
			unit_equip_category = categories.ToArray(),
			equip = new[] { weapon, Equip(Armor, 2, 5, 101, 2, 0, 40), Equip(Evolved, 1, 10, 100, 1, 80, 0), Equip(51000011, 0, 1, 0, 0, 0, 0), Equip(51000021, 0, 1, 0, 0, 0, 0) },
			equip_level_set = levels.ToArray(),
			equip_growth_pattern = Growth(),
			equip_resonance_effect = new[] { new ResonanceEffectMaster { target_level_from = 1 } },
			evolve_material_group = new[] { new EvolveMaterialGroupMaster { evolve_material_group_id = 1, item_id = Material, item_num = 3 } },
			skill = new[] { new SkillMaster { skill_id = 0 }, new SkillMaster { skill_id = 100 }, new SkillMaster { skill_id = 101 }, new SkillMaster { skill_id = 200 } },
			skill_level = new[]
			{
				new SkillLevelMaster { skill_id = 0, level = 1 }, new SkillLevelMaster { skill_id = 100, level = 1 }, new SkillLevelMaster { skill_id = 100, level = 2 },
				new SkillLevelMaster { skill_id = 101, level = 1 }, new SkillLevelMaster { skill_id = 200, level = 1 },
			},
		};
		TestGame.LoadMaster(data);
		// The cache the load wrote is dropped again, so no later test finds it.
		MasterDataManager.ClearCache();
	}

	/// <summary>
	/// Enters the party scene by the game's own change (its party/Init answered by the offline dummy). The first
	/// menu asked for is one the scene has none of, as its menu prefabs aren't there.
	/// </summary>
	public static PartyScene OpenScene()
	{
		TestGame.Start();
		LoadMasters();
		RuntimeData.GameMoney = 10000;
		var scene = TestGame.Enter<PartyScene>((int)PartyScene.MenuType.CharaInfo);
		// Menus opened now leave the global menu alone.
		GlobalMenu.Clear();
		// The 2D and front panels the scene's UI root gives.
		TestGame.Inspect(scene, "m_2DPanel", new GameObject("2D").AddComponent<UIPanel>());
		TestGame.Inspect(scene, "m_FrontPanel", new GameObject("Front").AddComponent<UIPanel>());
		return scene;
	}

	public static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

	/// <summary>A list adapter under its scroll panel, making its items from a prefab of the given name (the stand-in puts
	/// the class of that name on it, where one exists).</summary>
	public static ListItemAdapter Adapter(string item)
	{
		var panel = new GameObject("Panel");
		panel.AddComponent<UIPanel>();
		panel.AddComponent<DWUIScrollView>();
		var go = new GameObject("Adapter");
		go.transform.SetParent(panel.transform, false);
		var adapter = go.AddComponent<ListItemAdapter>();
		TestGame.Inspect(adapter, "m_Prefab", Resources.Load<GameObject>("Prefabs/Test/" + item));
		return adapter;
	}

	/// <summary>A component of the scene's prefabs: made inactive, its fields filled, then woken.</summary>
	public static T Part<T>(string name, params object[] fields) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		T part = go.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2)
		{
			TestGame.Inspect(part, (string)fields[i], fields[i + 1]);
		}
		go.SetActive(true);
		return part;
	}

	/// <summary>A menu of the scene: registered with its menu manager under its prefab name, as the scene holds it.</summary>
	public static T Menu<T>(PartyScene scene, string name, params object[] fields) where T : AnimationDialog
	{
		T menu = Part<T>(name, fields);
		var manager = TestGame.Get<MenuManager>(scene, "m_MenuManager");
		manager.AddMenus(new AnimationDialog[] { menu });
		return menu;
	}

	/// <summary>Opens a menu of the party scene as its buttons do, and waits until it is open.</summary>
	public static void Open(PartyScene.MenuType menu)
	{
		AppSceneBase.OpenMenu((int)menu);
		Assert.True(EngineLoop.RunUntil(() => !DWInput.IsInputLock, 100));
	}

	/// <summary>Waits for a message dialog and presses its yes (or OK) button.</summary>
	public static void Answer()
	{
		CommonDialog dialog = null;
		Assert.True(EngineLoop.RunUntil(() => null != (dialog = UnityEngine.Object.FindObjectsOfType<CommonDialog>().FirstOrDefault(d => d.IsOpen)), 100));
		dialog.OnButtonClickYes();
	}

	public static CmnDetailUnitIcon Icon(UnitData unit, int index = -1)
	{
		var icon = Add<CmnDetailUnitIcon>("Icon");
		icon.SetData(unit, CmnDetailUnitIcon.ViewType.eFormation, index);
		return icon;
	}

}

public class PartyTests
{
	[Fact]
	public void Formation_EditedAndSaved_ChangesThePartyOnceTheServerAgrees()
	{
		PartyScene scene = PartyTestData.OpenScene();
		PartyScene.Param.select_party_id = 1;
		RuntimeData.LoadingCharaResource = "none";
		var members = PartyTestData.Part<CmnUnitListDisplay>("Members", "m_Adapter", PartyTestData.Adapter("CmnUnitListItem"));
		var menu = PartyTestData.Menu<PartyFormationController>(scene, "Party_Formation_01", "m_PartyAdapter", PartyTestData.Adapter("PartyTestListItem"),
			"m_MemberListDisp", members, "m_StatusSelect", PartyTestData.Add<CmnStatusSelectButton>("Status"));
		PartyTestData.Open(PartyScene.MenuType.Formation);
		PartyData party = PartyScene.Param.party_list[0];
		Assert.True(members.GetItemData(party.UnitList[0]).is_party);

		// A unit of the list, then the third place of the party.
		UnitData unit = PartyScene.Param.GetUnitData(10);
		menu.MemberUnitSelectFunc(PartyTestData.Icon(unit));
		menu.PartyUnitSelectFunc(PartyTestData.Icon(party.UnitList[2], 2));
		Assert.Equal(3, party.MemberList[2].slot_no);
		Assert.True(members.GetItemData(unit).is_party);

		// Leaving asks whether to save; yes sends the formation.
		menu.Close();
		PartyTestData.Answer();
		TestGame.RunUntilAnswered();
		Assert.Equal(10, party.MemberList[2].slot_no);
		Assert.Same(unit, party.UnitList[2]);
		Assert.Equal(new[] { 1, 2, 10, 4, 5 }, party.GetUnitSlotNoList());
		// The loading character follows the favourite party's leader, in the costume its weapon gives.
		Assert.Equal("Dress", RuntimeData.LoadingCharaResource);
		Assert.Equal(1, SaveDataAccessor<SDUserData>.Data.user.lastUsePartyId);
	}

	[Fact]
	public void Leader_CannotBeEmptied_AndOnlyChangedPartiesAreSaved()
	{
		PartyTestData.OpenScene();
		var edit = new PartyFormationEditData(PartyScene.Param.party_list, 0);
		EditPartyData party = edit.GetSelectEditPartyData();

		// Refused, with the dialog saying why.
		party.RemoveMember(0);
		PartyTestData.Answer();
		party.RemoveMember(4);
		party.SwitchMember(0, 4);
		party.SwitchMember(4, 0);
		Assert.Equal(new[] { 1, 2, 3, 4 }, party.GetUnitSlotNoList());
		Assert.Same(PartyScene.Param.GetUnitData(1), party.UnitList[0]);

		party.SwitchMember(1, 2);
		Assert.Equal(new[] { 1, 3, 2, 4 }, party.GetUnitSlotNoList());
		Assert.Equal(new[] { party }, edit.GetUpdatePartyData());
		// Put back as it was, the party has nothing to save; the party itself never changed.
		party.SwitchMember(1, 2);
		party.SetMember(4, PartyScene.Param.GetUnitData(5));
		Assert.Empty(edit.GetUpdatePartyData());
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, PartyScene.Param.party_list[0].GetUnitSlotNoList());
	}

	[Fact]
	public void AutoFormation_TakesTheFiveStrongest_AndSendsNothingWhenAlreadySo()
	{
		PartyScene scene = PartyTestData.OpenScene();
		PartyScene.Param.select_party_id = 2;
		var menu = PartyTestData.Menu<PartyFormationTopController>(scene, "Party_FormationTop_01");
		PartyTestData.Open(PartyScene.MenuType.FormationTop);
		PartyData party = PartyScene.Param.GetPartyData(2);

		menu.OnClickAutoButton();
		TestGame.RunUntilAnswered();
		// Units of the strongest kind are in slots 15, 30, 45, 60 and 75.
		Assert.Equal(new[] { 15, 30, 45, 60, 75 }, party.GetUnitSlotNoList().OrderBy(x => x));
		Assert.Equal(party.UnitList.Sum(u => u.Attack), party.Attack);
		Assert.False(menu.AutoFormation(party));

		// With fewer than five units owned, the slots beyond them are left empty.
		PartyScene.Param.unit_list = PartyScene.Param.unit_list.Take(3).ToArray();
		Assert.True(menu.AutoFormation(party));
		Assert.Equal(3, party.GetUnitSlotNoList().Length);
	}

	[Fact]
	public void FavouriteParty_IsChosenAmongTheFilledParties_AndSentUnlessAlreadySo()
	{
		PartyTestData.OpenScene();
		ListItemAdapter adapter = PartyTestData.Adapter("PartyTestListItem");
		var dialog = PartyTestData.Part<MenuFavoritePartyDialog>("Menu_FavoritPartyDialog_01", "m_Adapter", adapter);
		var manager = new MenuMenuManager();
		manager.AddMenus(new VelveRix.AnimationDialog[] { dialog });
		PartyData[] parties = PartyScene.Param.party_list;
		var chosen = new List<PartyData>();

		manager.OpenFavoritePartyDialog(parties, chosen.Add);
		Assert.Equal(3, adapter.ItemCount);
		MenuFavoritePartyListItem.Data first = adapter.GetItem<MenuFavoritePartyListItem.Data>(0);
		first.click_func(first.party_data);
		TestGame.RunUntilAnswered();
		Assert.Empty(chosen);

		manager.OpenFavoritePartyDialog(parties, chosen.Add);
		MenuFavoritePartyListItem.Data second = adapter.GetItem<MenuFavoritePartyListItem.Data>(1);
		second.click_func(second.party_data);
		TestGame.RunUntilAnswered();
		Assert.Equal(new[] { parties[1] }, chosen);
		Assert.True(parties[1].Formation.is_favorite);
	}
}
