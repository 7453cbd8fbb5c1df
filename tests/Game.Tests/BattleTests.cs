using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using VelveRix;
using SceneManager = VelveRix.SceneManager;
using Xunit;

public class BattleTests
{
	// The prefabs the battle loads by path (the stand-in adds the component named after the file).
	public class skill_enemy_slash : BattleSkillSequence { public new void Awake() { TestGame.Fill(this); } }
	public class skill_enemy_slash_obstacle : skill_enemy_slash { }
	public class skill_player_heal_01 : skill_enemy_slash { }
	public class skill_enemy_16000_01_01 : skill_enemy_slash { }
	public class skill_enemy_11000_01_01 : skill_enemy_slash { }
	public class skill_enemy_17000_01_01 : skill_enemy_slash { }
	public class skill_enemy_16000_02_01 : skill_enemy_slash { }
	public class skill_enemy_22000_01 : skill_enemy_slash { }
	public class skill_debris_11000_01_00 : skill_enemy_slash { }
	public class skill_debris_11000_01_01 : skill_enemy_slash { }
	/// <summary>A unit's attack: one bullet, fired where the program puts it.</summary>
	public class skill_player_attack_01_00 : BattleSkillSequence
	{
		public new void Awake()
		{
			GameObject bullet = Resources.Load<GameObject>("Prefabs/Battle/Bullet/player_bullet");
			if (!bullet.GetComponent<BoxCollider>()) bullet.AddComponent<BoxCollider>();
			var fire = new EffectSeqData { m_EffectDatas = new[] { new EffectData { m_EffectType = EEffectType.eBullet, m_BirthType = EBirthType.eProgram, m_Asset = bullet, m_BulletData = new BattleBullet.BulletData() } } };
			var data = new BulletSeqData { m_AriaSeqData = new EffectSeqData(), m_FireSeqData = fire, m_ImpactSeqData = new EffectSeqData() };
			TestGame.Inspect(this, "m_Data", new[] { data });
		}
	}
	public class skill_player_attack_01_01 : skill_player_attack_01_00 { }
	public class skill_player_attack_01_02 : skill_player_attack_01_00 { }
	public class skill_player_attack_01_03 : skill_player_attack_01_00 { }
	public class skill_player_attack_01_04 : skill_player_attack_01_00 { }
	public class skill_player_attack_01_05 : skill_player_attack_01_00 { }
	public class player_bullet : BattleBullet { }
	public class Battle_Stage01_01 : UIPanel { }
	public class Battle_EscapeDialog_01 : BattleRetireDialog
	{
		protected override void Awake()
		{
			TestGame.Fill(this);
			// Its item list gets one item icon from a link, as the prefab's does.
			var list = GetComponentInChildren<BattleGetItemListController>();
			list.OnCreateItemIcon(TestLink.Number(0), TestGame.Child(list.transform, "icon", typeof(CmnItemIcon)));
			base.Awake();
		}
	}
	public class enemy0006_01_v01 : BattleEnemy { public override void Awake() { TestGame.Fill(this); base.Awake(); } }
	public class enemy0008_02_v01 : enemy0006_01_v01 { }
	public class enemy0004_03_v01 : enemy0006_01_v01 { }

	static void Touch(BattleGrid grid, int gridNo)
	{
		Vector2 pos = grid.GetGridPosToScreen(grid.GetGridPos(gridNo)) + new Vector2(Screen.width / 2, Screen.height / 2);
		Input.Touches.Clear();
		Input.Touches.Add(new Touch { position = pos, phase = TouchPhase.Moved });
		EngineLoop.Step();
	}

	static float Angle(BattleGrid grid, int from, int to)
	{
		Vector2 d = grid.GetGridPos(to) - grid.GetGridPos(from);
		return Mathf.Atan2(d.x, d.y);
	}

	/// <summary>A line from the own triangle's corner a round a free grid n to its corner b: the smallest enclosure.</summary>
	static int[] FindLine(BattleTerritory ter)
	{
		BattleGrid grid = ter.battleGrid;
		int top = ter.GetTerritoryTopGridNo(), p = top - 7;
		int[] corners = { p, top, ter.CheckGrid(p + 3) == BattleTerritory.GRID_TYPE.OWN_SEL ? p + 3 : p + 4 };
		foreach (int a in corners)
			foreach (int b in corners)
				for (int n = 0; a != b && n < grid.GridNum() * 2; n++)
					if (ter.CheckGrid(n) == BattleTerritory.GRID_TYPE.NON && grid.GetGridAttribute(n) == BattleType.EGridAttribute.eFire
						&& grid.GetGridDirAdjoin(a, Angle(grid, a, n)) == n && grid.GetGridDirAdjoin(n, Angle(grid, n, b)) == b)
						return new[] { a, n, b };
		return null;
	}

	static ConstantMaster C(string n, string v) { return new ConstantMaster { name = n, value = v }; }

	/// <summary>The master data the battle/Init dummy's party, equips and skills refer to.</summary>
	static void LoadMaster()
	{
		var m = new ResponseData_DownloadMasterData { current_master_version = 9001 };
		m.constant = new[] { C("party_num_max", "1"), C("battle_calc_random_min", "1"), C("battle_calc_random_max", "1"),
			C("battle_attr_judge_advantage", "1.5"), C("battle_attr_judge_normal", "1"), C("battle_attr_judge_disadvantage", "0.5"),
			C("battle_line_damage_coefficient", "0.5"), C("battle_chara_speed_param_min", "0"), C("battle_chara_speed_param_max", "1000"),
			C("battle_chara_speed_min", "100"), C("battle_chara_speed_max", "300") };
		var units = new List<UnitMaster>();
		for (int i = 1; i <= 6; i++)
			units.Add(new UnitMaster { item_id = 40000001 + i * 100, base_hp = 100, base_attack = 1000, base_defense = 10, base_speed = 100, base_inteligence = 20, base_luck = 5, level_set_id = 1, limitbreak_id = 1, default_weapon_id = 51100011, default_protector_id = 51100021 });
		m.unit = units.ToArray();
		m.unit_level_set = new[] { new UnitLevelSetMaster { level_set_id = 1, level = 1, exp_to = 100 } };
		m.unit_limitbreak = new[] { new UnitLimitBreakMaster { limitbreak_id = 1, max_level = 10 } };
		m.equip = new[] { new EquipMaster { item_id = 51100011, attribute = 1, equip_category = 501, level_set_id = 1, max_level = 10, normal_skill_id = 1, leader_skill_id = 2 },
			new EquipMaster { item_id = 51100021, attribute = 2, equip_category = 502, level_set_id = 1, max_level = 10 },
			new EquipMaster { item_id = 51100012, equip_category = 501, level_set_id = 1 }, new EquipMaster { item_id = 51100013, equip_category = 501, level_set_id = 1 } };
		m.equip_level_set = new[] { new EquipLevelSetMaster { level_set_id = 1, level = 1, exp_to = 100 } };
		m.skill = new[] { new SkillMaster { skill_id = 1, name = "s" }, new SkillMaster { skill_id = 2, name = "l" } };
		m.skill_level = new[] { new SkillLevelMaster { skill_id = 1, level = 1, require_point = 10, trait_id = 1 }, new SkillLevelMaster { skill_id = 2, level = 1, trait_id = 2 } };
		m.coefficient_combo = new[] { new CoefficientComboMaster { combo_from = 0, combo_value = 10000 }, new CoefficientComboMaster { combo_from = 5, combo_value = 12000 }, new CoefficientComboMaster { combo_from = 10, combo_value = 15000 } };
		m.coefficient_energy = new[] { new CoefficientEnergyMaster { energy_from = 1, energy_value = 10000 }, new CoefficientEnergyMaster { energy_from = 3, energy_value = 11000 } };
		// The leader skill: every unit's attack x1.5 once it has struck.
		m.trait_master = new[] { new BattleTraitMaster { trait_id = 2, target_no = 1, job_no = 31, param = 15000 } };
		var items = new List<ItemMaster>();
		foreach (var u in m.unit) items.Add(new ItemMaster { item_id = u.item_id, name = "unit", category = 401, resource = "chara" });
		foreach (var e in m.equip) items.Add(new ItemMaster { item_id = e.item_id, name = "equip", category = e.equip_category });
		items.Add(new ItemMaster { item_id = 102000001, name = "drop", rarity = 1 });
		items.Add(new ItemMaster { item_id = 100001, name = "money", category = ItemCategory.GMONEY_FREE });
		m.item = items.ToArray();
		TestGame.LoadMaster(m);
	}

	static BattleScene StartBattle(bool resume = false)
	{
		GameObject root = TestGame.SceneRoot("Battle");
		var manager = TestGame.Child(root.transform, "BattleManager").AddComponent<BattleManager>();
		var scene = root.AddComponent<BattleScene>();
		scene.m_BattleManager = manager;
		manager.m_BattleScene = scene;
		TestGame.Fill(scene);
		TestGame.Fill(manager);
		var disps = root.GetComponentsInChildren<BattleUnitDisplay>(true);
		for (int i = 0; i < disps.Length; i++) disps[i].Number = i + 1;
		BattleScene.Param = new BattleScene.BattleSceneParam { is_resume_battle = resume };
		root.SetActive(true);
		return scene;
	}

	/// <summary>Encloses one energy next to the own triangle, as a finger draws it, and waits for the units' bullets.</summary>
	static BattleBullet[] Enclose(BattleManager bm)
	{
		int boxed = bm.resultData.chara_boxed_count;
		int[] line = FindLine(bm.m_Territory);
		foreach (int g in line) Touch(bm.m_Territory.battleGrid, g);
		Input.Touches.Clear();
		Assert.True(EngineLoop.RunUntil(() => bm.resultData.chara_boxed_count > boxed, 900));
		EngineLoop.RunFrames(3);
		return bm.m_BulletManager.playerParent.GetComponentsInChildren<BattleBullet>();
	}

	/// <summary>What the engine does when a bullet's collider enters the enemy's.</summary>
	static void Hit(BattleEnemy enemy, BattleBullet bullet)
	{
		typeof(BattleEnemyCollider).GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(enemy.m_EnemyCollider, new object[] { bullet.GetComponent<Collider>() });
	}

	static readonly List<string> s_Errors = new List<string>();

	static BattleTests()
	{
		Debug.Logged += (type, text) => { if (type == LogType.Exception || type == LogType.Error) s_Errors.Add(text); };
	}

	/// <summary>A fresh engine and scenes, the battle's master data, a player past the tutorial; gives the errors logged from here on.</summary>
	internal static List<string> Begin()
	{
		TestGame.Start();
		Input.Touches.Clear();
		Input.MouseButtonsDown.Clear();
		LoadMaster();
		// The player is past the tutorial (its battle runs otherwise).
		TutorialManager.Initialize(RuntimeData.UserID);
		TutorialManager.SaveProgress(MainTutorialProgress.FINISH, false).MoveNext();
		s_Errors.Clear();
		return s_Errors;
	}

	static void WaitMain(BattleManager bm, int round)
	{
		Assert.True(EngineLoop.RunUntil(() => bm.battleMode == BattleManager.EBattleMode.eMain && bm.round == round, 1500));
	}

	[Fact]
	public void Battle_FromInitThroughLinesAndWavesToTheResult()
	{
		int money = RuntimeData.GameMoney;
		var bm = Started(out var scene, out var errors);

		// battle/Init (offline): the grid, the party of five and a helper, the first enemy moved by its AI file.
		Assert.Equal(77, bm.m_Territory.battleGrid.GridNum());
		Assert.Equal(600, bm.m_PlayerManager.m_Present.m_HpMax);
		BattleEnemy enemy = bm.m_EnemyManager.GetEnemy(0);
		Assert.Equal(450, enemy.m_Present.m_Hp);
		Assert.Equal(new Vector3(0, 200, 0), enemy.m_TransCtrl.transform.position);

		// Two taps while input is off (as in a pause) cancel nothing once it is back.
		int tapped = bm.m_Territory.GetTerritoryTopGridNo();
		bm.m_BattleTouch.SetInputEnable(false);
		Touch(bm.m_Territory.battleGrid, tapped);
		Input.Touches.Clear();
		EngineLoop.Step();
		Touch(bm.m_Territory.battleGrid, tapped);
		Input.Touches.Clear();
		bm.m_BattleTouch.SetInputEnable(true);
		EngineLoop.Step();
		Assert.NotEqual(BattleType.ETiming.eLineCancel, bm.m_BattleTouch.timing);

		// A line round one fire energy: every unit (all fire) attacks.
		bm.m_Territory.battleGrid.ChangeEnergyScreen((int)BattleType.EGridAttribute.eFire, false);
		BattleBullet[] bullets = Enclose(bm);
		Assert.Equal(1, bm.resultData.line_ok_count);
		Assert.Equal(1, bm.resultData.total_energy_count);
		Assert.Equal(1, bm.resultData.combo_count);
		Assert.Equal(6, bullets.Length);

		// Damage: 1000 attack x (0.25 + 0.15 x fire) for one energy, less 10 defense; after a hit the leader
		// skill's trait makes every unit's attack x1.5.
		Hit(enemy, bullets[0]);
		Assert.Equal(450 - 390, enemy.m_Present.m_Hp);
		Hit(enemy, bullets[1]);
		Assert.Equal(450 - 390 - 590, enemy.m_Present.m_Hp);

		for (int round = 1; round < 3; round++)
		{
			WaitMain(bm, round);
			enemy = bm.m_EnemyManager.GetEnemy(0);
			bm.m_Territory.battleGrid.ChangeEnergyScreen((int)BattleType.EGridAttribute.eFire, false);
			foreach (BattleBullet bullet in Enclose(bm)) Hit(enemy, bullet);
		}
		Assert.Equal(new[] { 1, 2, 3 }, bm.m_EnemyManager.GetDeathEnemyIDList());

		// Won: battle/Result is sent, then a tap goes on to the result with its answer.
		Assert.True(EngineLoop.RunUntil(() => scene.Mode == BattleScene.EMode.eResultScene, 900));
		Assert.Equal(BattleType.EResult.eWin, bm.result);
		// Every line closed: none counts as a cancel.
		Assert.Equal(0, bm.resultData.line_cancel_count);
		Input.MouseButtonsDown.Add(0);
		Assert.True(EngineLoop.RunUntil(() => ResultScene.Param != null, 300));
		Input.MouseButtonsDown.Clear();
		Assert.Equal("Result", SceneManager.LoadingSceneName);
		Assert.Equal(1000, ResultScene.Param.result_data.get_exp);
		Assert.Equal(money + 12345 + 500, RuntimeData.GameMoney);
		Assert.False(SaveDataAccessor<SDBattleData>.Load());
		Assert.True(errors.Count == 0, string.Join("\n", errors));
	}

	static BattleManager Started(out BattleScene scene, out List<string> errors)
	{
		errors = Begin();
		scene = StartBattle();
		WaitMain(scene.m_BattleManager, 0);
		return scene.m_BattleManager;
	}

	[Fact]
	public void Damage_AttributeJudges_ComboAndEnergyBands_AndTheFloorOfOne()
	{
		var bm = Started(out var scene, out var errors);
		BattleEnemy enemy = bm.m_EnemyManager.GetEnemy(0);

		// Fire beats grass, loses to water; light and darkness beat each other unless weak_point turns it round.
		Assert.Equal(1.5f, bm.GetAttributeCoefficient(AttributeType.FIRE, AttributeType.GRASS));
		Assert.Equal(0.5f, bm.GetAttributeCoefficient(AttributeType.FIRE, AttributeType.WATER));
		Assert.Equal(1.0f, bm.GetAttributeCoefficient(AttributeType.FIRE, AttributeType.FIRE));
		Assert.Equal(1.5f, bm.GetAttributeCoefficient(AttributeType.LIGHT, AttributeType.DARKNESS));
		Assert.Equal(-1, bm.GetAttributeWeak(AttributeType.LIGHT, AttributeType.DARKNESS, 1));

		// The highest band reached counts.
		Assert.Equal(new[] { 1.0f, 1.2f, 1.2f, 1.5f }, new[] { 4, 5, 9, 12 }.Select(bm.GetComboCoefficient));
		Assert.Equal(new[] { 1.0f, 1.0f, 1.1f }, new[] { 0, 2, 3 }.Select(bm.GetAttrEnergyCoefficient));

		// The combo is kept within 0..99999, and its maximum remembered.
		bm.SetCombo(99990);
		bm.AddCombo(20);
		Assert.Equal(99999, bm.GetCombo());
		bm.AddCombo(-200000);
		Assert.Equal(0, bm.GetCombo());
		Assert.Equal(99999, bm.maxComboValue);

		// The enemy's 200 attack against six units' 10 defense each, same attribute; a line takes half.
		Assert.Equal(140f, bm.CalcDamagePlayer(enemy));
		Assert.Equal(70f, bm.CalcDamageLine(enemy));
		enemy.m_Present.m_Attack = 10;
		Assert.Equal(1f, bm.CalcDamagePlayer(enemy));
		Assert.True(errors.Count == 0, string.Join("\n", errors));
	}

	static BattleTraitManager.TraitInfo Trait(int id, string judges, int target, string conds, int job, int param, int time, int num)
	{
		var master = new BattleTraitMaster { trait_id = id, judges_no = judges, target_no = target, conds_no = conds, job_no = job, param = param, time = time, num = num };
		return new BattleTraitManager.TraitInfo { trait_id = id, datas = new[] { new BattleTraitManager.TraitData(master) } };
	}

	[Fact]
	public void Traits_JudgesAndConds_PickTheTargets_BuffsStack_AndRunOut()
	{
		var bm = Started(out var scene, out var errors);
		BattleTraitManager traits = bm.m_PlayerManager.traitManager;
		BattleTraitManager.ESkillKind normal = BattleTraitManager.ESkillKind.eNormal;
		// 10: with a combo of 3 or more, fire members' attack x1.2 for 1 s. 11: water members only. 12: a 7+ combo.
		traits.SetData(bm, bm.m_PlayerManager, new[] {
			Trait(10, "41,3", 1, "21,1", 31, 12000, 10000, 1), Trait(11, null, 1, "21,2", 31, 12000, 10000, 1), Trait(12, "41,7", 1, null, 31, 12000, 10000, 1) });
		BattleType.PresentData player = bm.m_PlayerManager.m_Present;
		float Attack() { return player.m_TraitResult.GetParam(BattleTraitManager.EEffect.eBuff, BattleTraitManager.EKind.eMulAttack, 0); }

		Assert.Empty(traits.Check(10, normal, 0, 1, null));
		bm.SetCombo(3);
		Assert.Equal(6, traits.Check(10, normal, 0, 1, null).Count);
		Assert.Empty(traits.Check(11, normal, 0, 1, null));
		Assert.Empty(traits.Check(12, normal, 0, 1, null));
		traits.CalcBuff(normal, false, false);
		Assert.Equal(1.2f, Attack(), 3);

		// A second activation adds its own share, not a product.
		traits.Check(10, normal, 0, 2, null);
		traits.ClearBuff(normal);
		traits.CalcBuff(normal, false, false);
		Assert.Equal(1.4f, Attack(), 3);

		// Both run out after their second of battle time.
		float end = bm.battleTime + 1.2f;
		Assert.True(EngineLoop.RunUntil(() => bm.battleTime > end, 300));
		Assert.Empty(traits.GetTargetListData());
		Assert.Equal(1.0f, Attack());

		// 13 (job 91): each member's activation adds 3 s to the time left.
		traits.SetData(bm, bm.m_PlayerManager, new[] { Trait(13, null, 1, null, 91, 30000, 0, 1) });
		float left = bm.m_Header.TimeDisp.TimeLeft;
		traits.Check(13, normal, 0, 3, null);
		traits.CalcBuff(normal, false, false);
		Assert.Equal(left + 6 * 3, bm.m_Header.TimeDisp.TimeLeft, 1);
		Assert.True(errors.Count == 0, string.Join("\n", errors));
	}

	static AI.AIJobData Job(int no, int p1, int p2, int p4, int next)
	{
		return new AI.AIJobData { jobNo = no, jobParam1 = p1, jobParam2 = p2, jobParam4 = p4, jobNext = next };
	}

	static AI.AIConditionData Cond(int no, int p1, int p2, int p3)
	{
		return new AI.AIConditionData { condNo = no, condParam1 = p1, condParam2 = p2, condParam3 = p3 };
	}

	[Fact]
	public void AI_Variables_Waits_TakeOverByPriority_Returns_AndConditionalJumps()
	{
		var bm = Started(out var scene, out var errors);
		var info = new AI.AIInfo
		{
			strategyInfos = new[] { new AI.AIStrategyInfo { ID = 7, actIndex = 0, actNum = 2 } },
			// Act 0 (always) counts values[0] up every 0.2 s; act 1 (values[0] >= 3 and values[1] != 9) takes over.
			actInfos = new[] { new AI.AIActInfo { judgeIndex = 0, jobIndex = 0, priority = 1 }, new AI.AIActInfo { judgeIndex = 1, jobIndex = 4, priority = 5 } },
			judgeInfos = new[] { new AI.AIJudgeInfo { condIndex = 0, condNum = 1 }, new AI.AIJudgeInfo { condIndex = 1, condNum = 2 }, new AI.AIJudgeInfo { condIndex = 3, condNum = 1 } },
			conds = new[] { Cond(0, 0, 0, 0), Cond(1, 0, 3, 5), Cond(1, 1, 9, 1), Cond(1, 1, 9, 0) },
			jobs = new[] {
				Job(2, 0, 1, 0, 1), Job(6, 2000, 0, 0, 2), Job(3, 0, 1, 0, 3),
				Job(1, 2, 6, 1, 1),						// once values[1] is 9: jump to 6, coming back to 1
				Job(9, 0, 0, 0, 5), Job(2, 1, 9, 0, -1),	// the taking-over list, returning to the one it took over
				Job(2, 2, 5, 0, -1) },
		};
		var ai = new AI.AIControl(info);
		ai.SetData(bm);
		AI.AICtrlAction action = ai.Create(7);
		float end = bm.battleTime + 1.1f;
		while (bm.battleTime < end)
		{
			ai.Run(action);
			EngineLoop.Step();
		}

		Assert.Equal(9, action.values[1]);
		Assert.Equal(5, action.values[2]);
		Assert.InRange(action.values[0], 5, 6);
		Assert.Equal(1, action.priority);
		Assert.Equal(1, action.jobIndex);
		Assert.Empty(action.jobReturnList);

		// An instant turn (job 32) is over at once, so a wait for turns (job 7) goes straight on.
		info.jobs = new[] { new AI.AIJobData { jobNo = 32, jobParam1 = 900000, jobParam3 = 1, jobNext = 1 },
			Job(7, (int)TransformController.EAnimType.eQuat, 0, 0, 2), Job(2, 3, 1, 0, -1) };
		info.strategyInfos[0].actNum = 1;
		ai = new AI.AIControl(info);
		ai.SetData(bm);
		action = ai.Create(7);
		for (int i = 0; i < 10; i++) ai.Run(action);
		Assert.Equal(1, action.values[3]);

		// A turn to the centre (job 34) looks from where the enemy stands, whatever its parent's offset.
		Transform t = bm.m_EnemyManager.GetEnemy(0).m_TransCtrl.transform;
		t.parent.position += new Vector3(400, 0, 0);
		t.position = new Vector3(0, 200, 0);
		info.jobs = new[] { new AI.AIJobData { jobNo = 34, jobParam1 = (int)BattleType.ETargetPosNo.eCenter, jobParam2 = 1, jobParam3 = 1, jobNext = -1 } };
		ai = new AI.AIControl(info);
		ai.SetData(bm);
		ai.Run(ai.Create(7));
		Assert.True(Quaternion.Angle(Quaternion.identity, t.localRotation) < 1);

		// A loop (job 17) of a turned enemy begins where it stands.
		t.localRotation = Quaternion.Euler(0, 0, 90);
		Vector3 from = t.localPosition;
		info.jobs = new[] { new AI.AIJobData { jobNo = 17, jobParam1 = 100, jobParam2 = 200, jobParam3 = 1, jobParam4 = 1, jobNext = -1 } };
		ai = new AI.AIControl(info);
		ai.SetData(bm);
		ai.Run(ai.Create(7));
		Assert.InRange((t.localPosition - from).magnitude, 0, 30);

		// A move (job 15) given while another runs: once the last one ends, nothing is moving.
		var mover = new GameObject("Mover").AddComponent<TransformController>();
		info.jobs = new[] { new AI.AIJobData { jobNo = 15, jobNext = 1 }, new AI.AIJobData { jobNo = 15, jobParam1 = (int)BattleType.ETargetPosNo.eCenter, jobNext = -1 } };
		ai = new AI.AIControl(info);
		ai.SetData(bm);
		action = ai.Create(7);
		action.transCtrl = mover;
		ai.Run(action);
		Assert.True(EngineLoop.RunUntil(() => !mover.IsAnimation(TransformController.EAnimType.ePos), 600));
		Assert.True(errors.Count == 0, string.Join("\n", errors));
	}

	/// <summary>Beats the enemy on the field with the units' bullets.</summary>
	static void Beat(BattleManager bm)
	{
		BattleEnemy enemy = bm.m_EnemyManager.GetEnemy(0);
		bm.m_Territory.battleGrid.ChangeEnergyScreen((int)BattleType.EGridAttribute.eFire, false);
		foreach (BattleBullet bullet in Enclose(bm)) Hit(enemy, bullet);
	}

	[Fact]
	public void Resume_AfterTheAppStopped_GoesOnFromTheRoundSaved()
	{
		var bm = Started(out var scene, out var errors);
		bm.m_PlayerManager.SetDamagePopup(100);
		Beat(bm);
		WaitMain(bm, 1);

		// The app stops; the next start resumes from the battle save (as Home does with is_resume_battle).
		TestGame.Start();
		Assert.True(SaveDataAccessor<SDBattleData>.Load());
		int battleDraws = SaveDataAccessor<SDBattleData>.Data.m_RandomCount, fieldDraws = SaveDataAccessor<SDBattleData>.Data.m_RandomFieldCount;
		BattleScene.Param = new BattleScene.BattleSceneParam { is_resume_battle = true };
		scene = StartBattle(resume: true);
		bm = scene.m_BattleManager;
		WaitMain(bm, 1);
		// The random streams go on from the draws saved.
		Assert.True(BattleRandom.GetBattleCount() >= battleDraws && BattleRandom.GetFieldCount() >= fieldDraws && fieldDraws > 0);
		Assert.Equal("敵2", bm.m_EnemyManager.GetEnemy(0).data.data.name);
		Assert.Equal(new[] { 1 }, bm.m_EnemyManager.GetDeathEnemyIDList());
		Assert.Equal(1, bm.resultData.chara_boxed_count);
		Assert.Equal(500, bm.m_PlayerManager.m_Present.m_Hp);
		// A field without items saves no item counters, and is restored all the same.
		new GameObject("Field").AddComponent<BattleField>().SetData(bm, new BattleField.FieldItemAssetData[0], 1f,
			new BattleField.FieldComebackData { itemList = new BattleField.FieldItemAddress[0] });
		Assert.True(errors.Count == 0, string.Join("\n", errors));
	}

	static void Answer(BattleRetireDialog.RetireType type)
	{
		BattleRetireDialog dialog = null;
		Assert.True(EngineLoop.RunUntil(() => (dialog = UnityEngine.Object.FindObjectOfType<BattleRetireDialog>()) != null && dialog.IsOpen, 300));
		dialog.OnButtonClickYes();
	}

	[Fact]
	public void Retire_FromPause_AndGiveUp_AfterALoss_SendTheirRequests_AndLeave()
	{
		var bm = Started(out var scene, out var errors);
		scene.OnRetire();
		Answer(BattleRetireDialog.RetireType.Retire);
		Assert.True(EngineLoop.RunUntil(() => scene.Mode == BattleScene.EMode.eDone, 300));
		Assert.True(SaveDataAccessor<SDBattleData>.Load());
		Assert.True(errors.Count == 0, string.Join("\n", errors));

		// A loss offers the continue (remembered in the save); giving up sends the lost result.
		bm = Started(out scene, out errors);
		bm.m_PlayerManager.SetDamagePopup(600);
		Assert.True(EngineLoop.RunUntil(() => scene.Mode == BattleScene.EMode.eContinue, 300));
		Assert.Equal(BattleType.EResult.eLose, bm.result);
		Assert.True(SaveDataAccessor<SDBattleData>.Load() && SaveDataAccessor<SDBattleData>.Data.m_ContinueEnable);
		scene.OnGiveUp();
		Answer(BattleRetireDialog.RetireType.GiveUp);
		Assert.True(EngineLoop.RunUntil(() => scene.Mode == BattleScene.EMode.eDone, 300));
		Assert.False(SaveDataAccessor<SDBattleData>.Load());
		Assert.True(errors.Count == 0, string.Join("\n", errors));
	}
}
