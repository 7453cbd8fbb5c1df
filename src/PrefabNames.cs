/// <summary>
/// Holds several hundred public string constants and nothing else: no fields, methods or state, so
/// each member is read through the type name, as in PrefabNames.Battle_Win. Each constant's text
/// repeats its own identifier character for character, and the members fall into runs by leading
/// prefix, such as Battle_, ef_btl_, enemy, skill_enemy_, skill_player_, Common_, ef_gac_, Gacha_,
/// Home_, Menu_, Party_, Quest_, Result_, Download_ and Title_. These runs are not sorted across
/// the file; Common_ entries, for example, appear in two separate blocks. Because C# copies const
/// values into every referencing assembly at compile time, a changed value only reaches callers
/// once they are rebuilt. Consts can also appear in switch case labels and attribute arguments,
/// where a non-const string would not compile.
/// </summary>
public class PrefabNames
{
	/// <summary>
	/// The values keep the exact letter case of their identifiers, and string == in C# is an
	/// ordinal, case-sensitive comparison, so "battle_buffList_01" would not equal this constant. A
	/// second member with an existing name fails to compile, but a second member with an existing
	/// value compiles without warning, so search the whole file before adding an entry.
	/// </summary>
	public const string Battle_BuffList_01 = "Battle_BuffList_01";
	public const string Battle_ComboPopup_01 = "Battle_ComboPopup_01";
	/// <summary>
	/// Seven entries numbered 01 through 07 with two-digit zero padding. An index formatted with
	/// ToString("00") gives "07" for 7 and so matches Battle_DropItem_07, but 0 gives "00" and 8
	/// gives "08", and neither has a constant.
	/// </summary>
	public const string Battle_DropItem_01 = "Battle_DropItem_01";
	public const string Battle_DropItem_02 = "Battle_DropItem_02";
	public const string Battle_DropItem_03 = "Battle_DropItem_03";
	public const string Battle_DropItem_04 = "Battle_DropItem_04";
	public const string Battle_DropItem_05 = "Battle_DropItem_05";
	public const string Battle_DropItem_06 = "Battle_DropItem_06";
	public const string Battle_DropItem_07 = "Battle_DropItem_07";
	/// <summary>
	/// Not every Battle_ entry ends in a numeric suffix: Battle_EnemyDamagePopup, Battle_GameOver,
	/// Battle_Win and the three Player popups carry none, so appending "_01" to a bare stem does
	/// not reliably produce an existing value.
	/// </summary>
	public const string Battle_EnemyAttackCount_01 = "Battle_EnemyAttackCount_01";
	public const string Battle_EnemyAttribute_01 = "Battle_EnemyAttribute_01";
	public const string Battle_EnemyBuffList_01 = "Battle_EnemyBuffList_01";
	public const string Battle_EnemyDamagePopup = "Battle_EnemyDamagePopup";
	public const string Battle_EnemyHealPopup_01 = "Battle_EnemyHealPopup_01";
	/// <summary>
	/// The text reads "PopUp" with a capital U, while the two entries above read "Popup"; under
	/// ordinal comparison these spellings are different strings, so the casing must be kept exactly
	/// as written.
	/// </summary>
	public const string Battle_EnemySlashDamagePopUp_01 = "Battle_EnemySlashDamagePopUp_01";
	public const string Battle_EnergyGetNumber_01 = "Battle_EnergyGetNumber_01";
	public const string Battle_EscapeDialog_01 = "Battle_EscapeDialog_01";
	public const string Battle_EventDropItem_01 = "Battle_EventDropItem_01";
	public const string Battle_Footer_01 = "Battle_Footer_01";
	public const string Battle_GameOver = "Battle_GameOver";
	public const string Battle_GameStart_01 = "Battle_GameStart_01";
	public const string Battle_Grid_01 = "Battle_Grid_01";
	public const string Battle_Header_01 = "Battle_Header_01";
	/// <summary>
	/// Three helper entries, suffixed 01 to 03; an index of 4 or more formats to a name with no
	/// constant.
	/// </summary>
	public const string Battle_HelperCharacter_01 = "Battle_HelperCharacter_01";
	public const string Battle_HelperCharacter_02 = "Battle_HelperCharacter_02";
	public const string Battle_HelperCharacter_03 = "Battle_HelperCharacter_03";
	public const string Battle_Instruction_01 = "Battle_Instruction_01";
	public const string Battle_ItemBuffList_01 = "Battle_ItemBuffList_01";
	public const string Battle_Pause_01 = "Battle_Pause_01";
	public const string Battle_PauseDialog_01 = "Battle_PauseDialog_01";
	/// <summary>
	/// These three Battle_Player popup entries have no numeric suffix, unlike most neighbouring
	/// Battle_ entries.
	/// </summary>
	public const string Battle_PlayerAttackPopup = "Battle_PlayerAttackPopup";
	public const string Battle_PlayerDamagePopup = "Battle_PlayerDamagePopup";
	public const string Battle_PlayerHpPopup = "Battle_PlayerHpPopup";
	public const string Battle_PlayerSkill_01 = "Battle_PlayerSkill_01";
	public const string Battle_RankingPointDropItem_01 = "Battle_RankingPointDropItem_01";
	public const string Battle_RankingPointPopup_01 = "Battle_RankingPointPopup_01";
	public const string Battle_RestartPop_01 = "Battle_RestartPop_01";
	public const string Battle_SecondsGauge_01 = "Battle_SecondsGauge_01";
	public const string Battle_SkillDialog_01 = "Battle_SkillDialog_01";
	public const string Battle_SkillGauge_01 = "Battle_SkillGauge_01";
	public const string Battle_SkillMagnificationPopup_01 = "Battle_SkillMagnificationPopup_01";
	public const string Battle_StageBlackout_01 = "Battle_StageBlackout_01";
	public const string Battle_TapStart_01 = "Battle_TapStart_01";
	public const string Battle_TimeAdd_01 = "Battle_TimeAdd_01";
	public const string Battle_TutorialRelativeViewDialog_01 = "Battle_TutorialRelativeViewDialog_01";
	public const string Battle_Unit_01 = "Battle_Unit_01";
	public const string Battle_Win = "Battle_Win";
	/// <summary>
	/// Six entries per run, suffixed _00 through _05, so a zero-based index fits here: index 0
	/// gives ef_btl_11000_Attack_01_00 and index 5 gives ef_btl_11000_Attack_01_05, while index 6
	/// has no constant.
	/// </summary>
	public const string ef_btl_11000_Attack_01_00 = "ef_btl_11000_Attack_01_00";
	public const string ef_btl_11000_Attack_01_01 = "ef_btl_11000_Attack_01_01";
	public const string ef_btl_11000_Attack_01_02 = "ef_btl_11000_Attack_01_02";
	public const string ef_btl_11000_Attack_01_03 = "ef_btl_11000_Attack_01_03";
	public const string ef_btl_11000_Attack_01_04 = "ef_btl_11000_Attack_01_04";
	public const string ef_btl_11000_Attack_01_05 = "ef_btl_11000_Attack_01_05";
	/// <summary>
	/// This run parallels the Attack run above with the same six suffixes, so the same index picks
	/// a matching pair, for example ef_btl_11000_Attack_01_02 and ef_btl_11000_Start_01_02.
	/// </summary>
	public const string ef_btl_11000_Start_01_00 = "ef_btl_11000_Start_01_00";
	public const string ef_btl_11000_Start_01_01 = "ef_btl_11000_Start_01_01";
	public const string ef_btl_11000_Start_01_02 = "ef_btl_11000_Start_01_02";
	public const string ef_btl_11000_Start_01_03 = "ef_btl_11000_Start_01_03";
	public const string ef_btl_11000_Start_01_04 = "ef_btl_11000_Start_01_04";
	public const string ef_btl_11000_Start_01_05 = "ef_btl_11000_Start_01_05";
	/// <summary>
	/// From here the numeric stems 12000, 13000, 15000, 16000 and 17000 each carry six entries in
	/// the shape ef_btl_&lt;stem&gt;_01_&lt;00..05&gt;, with no word between stem and suffix; no
	/// ef_btl_14000 constant exists in this class.
	/// </summary>
	public const string ef_btl_12000_01_00 = "ef_btl_12000_01_00";
	public const string ef_btl_12000_01_01 = "ef_btl_12000_01_01";
	public const string ef_btl_12000_01_02 = "ef_btl_12000_01_02";
	public const string ef_btl_12000_01_03 = "ef_btl_12000_01_03";
	public const string ef_btl_12000_01_04 = "ef_btl_12000_01_04";
	public const string ef_btl_12000_01_05 = "ef_btl_12000_01_05";
	public const string ef_btl_13000_01_00 = "ef_btl_13000_01_00";
	public const string ef_btl_13000_01_01 = "ef_btl_13000_01_01";
	public const string ef_btl_13000_01_02 = "ef_btl_13000_01_02";
	public const string ef_btl_13000_01_03 = "ef_btl_13000_01_03";
	public const string ef_btl_13000_01_04 = "ef_btl_13000_01_04";
	public const string ef_btl_13000_01_05 = "ef_btl_13000_01_05";
	public const string ef_btl_15000_01_00 = "ef_btl_15000_01_00";
	public const string ef_btl_15000_01_01 = "ef_btl_15000_01_01";
	public const string ef_btl_15000_01_02 = "ef_btl_15000_01_02";
	public const string ef_btl_15000_01_03 = "ef_btl_15000_01_03";
	public const string ef_btl_15000_01_04 = "ef_btl_15000_01_04";
	public const string ef_btl_15000_01_05 = "ef_btl_15000_01_05";
	/// <summary>
	/// The Start token comes after _01 here but before _01 in the 11000 run, so one pattern cannot
	/// build both: ef_btl_15000_01_Start_02 here versus ef_btl_11000_Start_01_02 above.
	/// </summary>
	public const string ef_btl_15000_01_Start_00 = "ef_btl_15000_01_Start_00";
	public const string ef_btl_15000_01_Start_01 = "ef_btl_15000_01_Start_01";
	public const string ef_btl_15000_01_Start_02 = "ef_btl_15000_01_Start_02";
	public const string ef_btl_15000_01_Start_03 = "ef_btl_15000_01_Start_03";
	public const string ef_btl_15000_01_Start_04 = "ef_btl_15000_01_Start_04";
	public const string ef_btl_15000_01_Start_05 = "ef_btl_15000_01_Start_05";
	public const string ef_btl_16000_01_00 = "ef_btl_16000_01_00";
	public const string ef_btl_16000_01_01 = "ef_btl_16000_01_01";
	public const string ef_btl_16000_01_02 = "ef_btl_16000_01_02";
	public const string ef_btl_16000_01_03 = "ef_btl_16000_01_03";
	public const string ef_btl_16000_01_04 = "ef_btl_16000_01_04";
	public const string ef_btl_16000_01_05 = "ef_btl_16000_01_05";
	public const string ef_btl_17000_01_00 = "ef_btl_17000_01_00";
	public const string ef_btl_17000_01_01 = "ef_btl_17000_01_01";
	public const string ef_btl_17000_01_02 = "ef_btl_17000_01_02";
	public const string ef_btl_17000_01_03 = "ef_btl_17000_01_03";
	public const string ef_btl_17000_01_04 = "ef_btl_17000_01_04";
	public const string ef_btl_17000_01_05 = "ef_btl_17000_01_05";
	/// <summary>
	/// From this stem on, each ef_btl_ number has single named entries ending _01 instead of a
	/// six-entry _00 to _05 run; 24000 is the exception, with Tornado_01 to _04 below.
	/// </summary>
	public const string ef_btl_22000_Explosion_01 = "ef_btl_22000_Explosion_01";
	public const string ef_btl_22000_Start_01 = "ef_btl_22000_Start_01";
	public const string ef_btl_23000_Explosion_01 = "ef_btl_23000_Explosion_01";
	public const string ef_btl_23000_Fly_01 = "ef_btl_23000_Fly_01";
	public const string ef_btl_23000_Start_01 = "ef_btl_23000_Start_01";
	public const string ef_btl_24000_Start_01 = "ef_btl_24000_Start_01";
	/// <summary>
	/// Four Tornado entries, 01 to 04; no _00 entry exists for this run.
	/// </summary>
	public const string ef_btl_24000_Tornado_01 = "ef_btl_24000_Tornado_01";
	public const string ef_btl_24000_Tornado_02 = "ef_btl_24000_Tornado_02";
	public const string ef_btl_24000_Tornado_03 = "ef_btl_24000_Tornado_03";
	public const string ef_btl_24000_Tornado_04 = "ef_btl_24000_Tornado_04";
	public const string ef_btl_25000_Start_01 = "ef_btl_25000_Start_01";
	public const string ef_btl_27000_Explosion_01 = "ef_btl_27000_Explosion_01";
	public const string ef_btl_27000_Start_01 = "ef_btl_27000_Start_01";
	public const string ef_btl_29000_Defense_01 = "ef_btl_29000_Defense_01";
	public const string ef_btl_30000_Attack_01 = "ef_btl_30000_Attack_01";
	public const string ef_btl_32000_Loop_01 = "ef_btl_32000_Loop_01";
	public const string ef_btl_32000_Start_01 = "ef_btl_32000_Start_01";
	public const string ef_btl_33000_Barrier_01 = "ef_btl_33000_Barrier_01";
	/// <summary>
	/// Named effect entries follow, each ending in a suffix such as _01 and carrying no numeric
	/// stem after ef_btl_.
	/// </summary>
	public const string ef_btl_Appear_01 = "ef_btl_Appear_01";
	/// <summary>
	/// BeamB has four numbered runs, _01 to _04, and three lettered runs, L, M and S, each with six
	/// entries suffixed _00 to _05, for 42 entries in all; for example run 03 at index 4 is
	/// ef_btl_BeamB_03_04.
	/// </summary>
	public const string ef_btl_BeamB_01_00 = "ef_btl_BeamB_01_00";
	public const string ef_btl_BeamB_01_01 = "ef_btl_BeamB_01_01";
	public const string ef_btl_BeamB_01_02 = "ef_btl_BeamB_01_02";
	public const string ef_btl_BeamB_01_03 = "ef_btl_BeamB_01_03";
	public const string ef_btl_BeamB_01_04 = "ef_btl_BeamB_01_04";
	public const string ef_btl_BeamB_01_05 = "ef_btl_BeamB_01_05";
	public const string ef_btl_BeamB_02_00 = "ef_btl_BeamB_02_00";
	public const string ef_btl_BeamB_02_01 = "ef_btl_BeamB_02_01";
	public const string ef_btl_BeamB_02_02 = "ef_btl_BeamB_02_02";
	public const string ef_btl_BeamB_02_03 = "ef_btl_BeamB_02_03";
	public const string ef_btl_BeamB_02_04 = "ef_btl_BeamB_02_04";
	public const string ef_btl_BeamB_02_05 = "ef_btl_BeamB_02_05";
	public const string ef_btl_BeamB_03_00 = "ef_btl_BeamB_03_00";
	public const string ef_btl_BeamB_03_01 = "ef_btl_BeamB_03_01";
	public const string ef_btl_BeamB_03_02 = "ef_btl_BeamB_03_02";
	public const string ef_btl_BeamB_03_03 = "ef_btl_BeamB_03_03";
	public const string ef_btl_BeamB_03_04 = "ef_btl_BeamB_03_04";
	public const string ef_btl_BeamB_03_05 = "ef_btl_BeamB_03_05";
	public const string ef_btl_BeamB_04_00 = "ef_btl_BeamB_04_00";
	public const string ef_btl_BeamB_04_01 = "ef_btl_BeamB_04_01";
	public const string ef_btl_BeamB_04_02 = "ef_btl_BeamB_04_02";
	public const string ef_btl_BeamB_04_03 = "ef_btl_BeamB_04_03";
	public const string ef_btl_BeamB_04_04 = "ef_btl_BeamB_04_04";
	public const string ef_btl_BeamB_04_05 = "ef_btl_BeamB_04_05";
	/// <summary>
	/// The lettered runs sit at the same position as the numbered ones, so ef_btl_BeamB_L_00 and
	/// ef_btl_BeamB_01_00 share a shape and differ only in that token.
	/// </summary>
	public const string ef_btl_BeamB_L_00 = "ef_btl_BeamB_L_00";
	public const string ef_btl_BeamB_L_01 = "ef_btl_BeamB_L_01";
	public const string ef_btl_BeamB_L_02 = "ef_btl_BeamB_L_02";
	public const string ef_btl_BeamB_L_03 = "ef_btl_BeamB_L_03";
	public const string ef_btl_BeamB_L_04 = "ef_btl_BeamB_L_04";
	public const string ef_btl_BeamB_L_05 = "ef_btl_BeamB_L_05";
	public const string ef_btl_BeamB_M_00 = "ef_btl_BeamB_M_00";
	public const string ef_btl_BeamB_M_01 = "ef_btl_BeamB_M_01";
	public const string ef_btl_BeamB_M_02 = "ef_btl_BeamB_M_02";
	public const string ef_btl_BeamB_M_03 = "ef_btl_BeamB_M_03";
	public const string ef_btl_BeamB_M_04 = "ef_btl_BeamB_M_04";
	public const string ef_btl_BeamB_M_05 = "ef_btl_BeamB_M_05";
	public const string ef_btl_BeamB_S_00 = "ef_btl_BeamB_S_00";
	public const string ef_btl_BeamB_S_01 = "ef_btl_BeamB_S_01";
	public const string ef_btl_BeamB_S_02 = "ef_btl_BeamB_S_02";
	public const string ef_btl_BeamB_S_03 = "ef_btl_BeamB_S_03";
	public const string ef_btl_BeamB_S_04 = "ef_btl_BeamB_S_04";
	public const string ef_btl_BeamB_S_05 = "ef_btl_BeamB_S_05";
	/// <summary>
	/// This entry and ef_btl_get_01 below are lower case after the prefix while their neighbours
	/// are capitalised; the text must match exactly as written.
	/// </summary>
	public const string ef_btl_chain_01 = "ef_btl_chain_01";
	public const string ef_btl_Death_01 = "ef_btl_Death_01";
	public const string ef_btl_EnemyAppearance_01 = "ef_btl_EnemyAppearance_01";
	public const string ef_btl_Fireworks_01 = "ef_btl_Fireworks_01";
	public const string ef_btl_get_01 = "ef_btl_get_01";
	/// <summary>
	/// The Heal suffixes are 01, 11 and 21, not consecutive: stepping by one from 01 reaches 02,
	/// which has no constant, while stepping by ten reaches all three.
	/// </summary>
	public const string ef_btl_Heal_01 = "ef_btl_Heal_01";
	public const string ef_btl_Heal_11 = "ef_btl_Heal_11";
	public const string ef_btl_Heal_21 = "ef_btl_Heal_21";
	/// <summary>
	/// This Hit run starts at 01 and has five entries, 01 to 05, unlike the zero-based six-entry
	/// runs above; a zero-based index of 0 gives ef_btl_Hit_01_00, which does not exist.
	/// </summary>
	public const string ef_btl_Hit_01_01 = "ef_btl_Hit_01_01";
	public const string ef_btl_Hit_01_02 = "ef_btl_Hit_01_02";
	public const string ef_btl_Hit_01_03 = "ef_btl_Hit_01_03";
	public const string ef_btl_Hit_01_04 = "ef_btl_Hit_01_04";
	public const string ef_btl_Hit_01_05 = "ef_btl_Hit_01_05";
	public const string ef_btl_Hit_Coercion_01 = "ef_btl_Hit_Coercion_01";
	public const string ef_btl_Hit_Line_01 = "ef_btl_Hit_Line_01";
	/// <summary>
	/// The number is joined to the word with no underscore, as Poison01, unlike Slow_01 and Line_01
	/// beside it.
	/// </summary>
	public const string ef_btl_Hit_Poison01 = "ef_btl_Hit_Poison01";
	public const string ef_btl_Hit_Slow_01 = "ef_btl_Hit_Slow_01";
	public const string ef_btl_Hit_TimeExtension_01 = "ef_btl_Hit_TimeExtension_01";
	public const string ef_btl_PlayerAtCoercion_01 = "ef_btl_PlayerAtCoercion_01";
	public const string ef_btl_PlayerAtPoison_01 = "ef_btl_PlayerAtPoison_01";
	public const string ef_btl_PlayerAtSlow_01 = "ef_btl_PlayerAtSlow_01";
	/// <summary>
	/// Six entries, 00 to 05, zero-based like the ef_btl_11000 runs.
	/// </summary>
	public const string ef_btl_PlayerAttack_01_00 = "ef_btl_PlayerAttack_01_00";
	public const string ef_btl_PlayerAttack_01_01 = "ef_btl_PlayerAttack_01_01";
	public const string ef_btl_PlayerAttack_01_02 = "ef_btl_PlayerAttack_01_02";
	public const string ef_btl_PlayerAttack_01_03 = "ef_btl_PlayerAttack_01_03";
	public const string ef_btl_PlayerAttack_01_04 = "ef_btl_PlayerAttack_01_04";
	public const string ef_btl_PlayerAttack_01_05 = "ef_btl_PlayerAttack_01_05";
	public const string ef_btl_PlayerAtTimeExtension_01 = "ef_btl_PlayerAtTimeExtension_01";
	public const string ef_btl_PlayerBuffAttackUp_01 = "ef_btl_PlayerBuffAttackUp_01";
	public const string ef_btl_PlayerBuffDefenseUp_01 = "ef_btl_PlayerBuffDefenseUp_01";
	/// <summary>
	/// Five entries, 01 to 05; index 0 has no constant.
	/// </summary>
	public const string ef_btl_PlayerBuffEnergyUp_01 = "ef_btl_PlayerBuffEnergyUp_01";
	public const string ef_btl_PlayerBuffEnergyUp_02 = "ef_btl_PlayerBuffEnergyUp_02";
	public const string ef_btl_PlayerBuffEnergyUp_03 = "ef_btl_PlayerBuffEnergyUp_03";
	public const string ef_btl_PlayerBuffEnergyUp_04 = "ef_btl_PlayerBuffEnergyUp_04";
	public const string ef_btl_PlayerBuffEnergyUp_05 = "ef_btl_PlayerBuffEnergyUp_05";
	public const string ef_btl_PlayerBuffHeelUp_01 = "ef_btl_PlayerBuffHeelUp_01";
	public const string ef_btl_PlayerBuffLacUp_01 = "ef_btl_PlayerBuffLacUp_01";
	/// <summary>
	/// Suffixes run 01 to 05 and then jump to 11, so 06 to 10 have no constant; the
	/// skill_player_energychange_01 run further down uses the same suffix set.
	/// </summary>
	public const string ef_btl_PlayerEnergyChange_01 = "ef_btl_PlayerEnergyChange_01";
	public const string ef_btl_PlayerEnergyChange_02 = "ef_btl_PlayerEnergyChange_02";
	public const string ef_btl_PlayerEnergyChange_03 = "ef_btl_PlayerEnergyChange_03";
	public const string ef_btl_PlayerEnergyChange_04 = "ef_btl_PlayerEnergyChange_04";
	public const string ef_btl_PlayerEnergyChange_05 = "ef_btl_PlayerEnergyChange_05";
	public const string ef_btl_PlayerEnergyChange_11 = "ef_btl_PlayerEnergyChange_11";
	public const string ef_btl_PlayerEnergyUp_01 = "ef_btl_PlayerEnergyUp_01";
	/// <summary>
	/// Only 01 and 10 exist here; the skill_player_heal entries further down have the same two
	/// suffixes.
	/// </summary>
	public const string ef_btl_PlayerHeal_01 = "ef_btl_PlayerHeal_01";
	public const string ef_btl_PlayerHeal_10 = "ef_btl_PlayerHeal_10";
	public const string ef_btl_PlayerSkillStart_01 = "ef_btl_PlayerSkillStart_01";
	public const string ef_btl_StateChangePoizon_01 = "ef_btl_StateChangePoizon_01";
	public const string ef_btl_Vanish_01 = "ef_btl_Vanish_01";
	/// <summary>
	/// Four stems, 0004, 0006, 0008 and 0010, each with entries 01 to 05 and a fixed _v01 tail, for
	/// 20 entries; the pieces are a zero-padded four-digit stem, a two-digit index and the tail, as
	/// in enemy0008_03_v01.
	/// </summary>
	public const string enemy0004_01_v01 = "enemy0004_01_v01";
	public const string enemy0004_02_v01 = "enemy0004_02_v01";
	public const string enemy0004_03_v01 = "enemy0004_03_v01";
	public const string enemy0004_04_v01 = "enemy0004_04_v01";
	public const string enemy0004_05_v01 = "enemy0004_05_v01";
	public const string enemy0006_01_v01 = "enemy0006_01_v01";
	public const string enemy0006_02_v01 = "enemy0006_02_v01";
	public const string enemy0006_03_v01 = "enemy0006_03_v01";
	public const string enemy0006_04_v01 = "enemy0006_04_v01";
	public const string enemy0006_05_v01 = "enemy0006_05_v01";
	public const string enemy0008_01_v01 = "enemy0008_01_v01";
	public const string enemy0008_02_v01 = "enemy0008_02_v01";
	public const string enemy0008_03_v01 = "enemy0008_03_v01";
	public const string enemy0008_04_v01 = "enemy0008_04_v01";
	public const string enemy0008_05_v01 = "enemy0008_05_v01";
	public const string enemy0010_01_v01 = "enemy0010_01_v01";
	public const string enemy0010_02_v01 = "enemy0010_02_v01";
	public const string enemy0010_03_v01 = "enemy0010_03_v01";
	public const string enemy0010_04_v01 = "enemy0010_04_v01";
	public const string enemy0010_05_v01 = "enemy0010_05_v01";
	/// <summary>
	/// Eight entries, suffixed 01 to 05 and 11 to 13; the numbers 06 to 10 have no constant.
	/// </summary>
	public const string Battle_EnergyIcon_01 = "Battle_EnergyIcon_01";
	public const string Battle_EnergyIcon_02 = "Battle_EnergyIcon_02";
	public const string Battle_EnergyIcon_03 = "Battle_EnergyIcon_03";
	public const string Battle_EnergyIcon_04 = "Battle_EnergyIcon_04";
	public const string Battle_EnergyIcon_05 = "Battle_EnergyIcon_05";
	public const string Battle_EnergyIcon_11 = "Battle_EnergyIcon_11";
	public const string Battle_EnergyIcon_12 = "Battle_EnergyIcon_12";
	public const string Battle_EnergyIcon_13 = "Battle_EnergyIcon_13";
	/// <summary>
	/// Nine entries, 01 to 09; an index of 10 formats as "10" and has no constant.
	/// </summary>
	public const string Battle_FieldItem_01 = "Battle_FieldItem_01";
	public const string Battle_FieldItem_02 = "Battle_FieldItem_02";
	public const string Battle_FieldItem_03 = "Battle_FieldItem_03";
	public const string Battle_FieldItem_04 = "Battle_FieldItem_04";
	public const string Battle_FieldItem_05 = "Battle_FieldItem_05";
	public const string Battle_FieldItem_06 = "Battle_FieldItem_06";
	public const string Battle_FieldItem_07 = "Battle_FieldItem_07";
	public const string Battle_FieldItem_08 = "Battle_FieldItem_08";
	public const string Battle_FieldItem_09 = "Battle_FieldItem_09";
	/// <summary>
	/// Four entries, 01 to 04.
	/// </summary>
	public const string Battle_ObstacleItem_01 = "Battle_ObstacleItem_01";
	public const string Battle_ObstacleItem_02 = "Battle_ObstacleItem_02";
	public const string Battle_ObstacleItem_03 = "Battle_ObstacleItem_03";
	public const string Battle_ObstacleItem_04 = "Battle_ObstacleItem_04";
	/// <summary>
	/// These four begin "BattleLine" with no underscore after Battle, so a StartsWith("Battle_")
	/// test excludes them while including the Battle_ entries above and below.
	/// </summary>
	public const string BattleLine = "BattleLine";
	public const string BattleLineChara = "BattleLineChara";
	public const string BattleLineInvincible = "BattleLineInvincible";
	public const string BattleLineTutorial = "BattleLineTutorial";
	/// <summary>
	/// This second ef_btl_ block stands apart from the first; ef_btl_HitDamage_01 and the
	/// ef_btl_Hit_01_NN entries are separate strings that share only the ef_btl_Hit prefix.
	/// </summary>
	public const string ef_btl_HitDamage_01 = "ef_btl_HitDamage_01";
	/// <summary>
	/// Four entries, 01 to 04; ef_btl_MagicSquare_01 and ef_gac_MagicSquare_01 further down are
	/// different strings because their prefixes differ.
	/// </summary>
	public const string ef_btl_MagicSquare_01 = "ef_btl_MagicSquare_01";
	public const string ef_btl_MagicSquare_02 = "ef_btl_MagicSquare_02";
	public const string ef_btl_MagicSquare_03 = "ef_btl_MagicSquare_03";
	public const string ef_btl_MagicSquare_04 = "ef_btl_MagicSquare_04";
	public const string ef_btl_TimeOver_01 = "ef_btl_TimeOver_01";
	public const string ef_btl_TimeStop_01 = "ef_btl_TimeStop_01";
	/// <summary>
	/// This entry has no prefix, so no prefix-based grouping test would pick it up.
	/// </summary>
	public const string ReflectCollider = "ReflectCollider";
	/// <summary>
	/// skill_enemy_ entries start here and do not all line up with ef_btl_ stems:
	/// skill_enemy_14000, 18000 to 21000, 28000, 34000, 35000 and 40000 exist, but no ef_btl_
	/// constant uses those numbers, so building an ef_btl_ name from one of these stems yields a
	/// string with no constant.
	/// </summary>
	public const string skill_enemy_34000_01 = "skill_enemy_34000_01";
	/// <summary>
	/// Beam and Bullet each have seven entries whose digit follows "Tes" with no underscore or zero
	/// padding: the last is Tes7, not Tes07 or Tes_7.
	/// </summary>
	public const string skill_enemy_Beam_Tes1 = "skill_enemy_Beam_Tes1";
	public const string skill_enemy_Beam_Tes2 = "skill_enemy_Beam_Tes2";
	public const string skill_enemy_Beam_Tes3 = "skill_enemy_Beam_Tes3";
	public const string skill_enemy_Beam_Tes4 = "skill_enemy_Beam_Tes4";
	public const string skill_enemy_Beam_Tes5 = "skill_enemy_Beam_Tes5";
	public const string skill_enemy_Beam_Tes6 = "skill_enemy_Beam_Tes6";
	public const string skill_enemy_Beam_Tes7 = "skill_enemy_Beam_Tes7";
	public const string skill_enemy_Bullet_Tes1 = "skill_enemy_Bullet_Tes1";
	public const string skill_enemy_Bullet_Tes2 = "skill_enemy_Bullet_Tes2";
	public const string skill_enemy_Bullet_Tes3 = "skill_enemy_Bullet_Tes3";
	public const string skill_enemy_Bullet_Tes4 = "skill_enemy_Bullet_Tes4";
	public const string skill_enemy_Bullet_Tes5 = "skill_enemy_Bullet_Tes5";
	public const string skill_enemy_Bullet_Tes6 = "skill_enemy_Bullet_Tes6";
	public const string skill_enemy_Bullet_Tes7 = "skill_enemy_Bullet_Tes7";
	/// <summary>
	/// The casing of "Tes" is not uniform here: hinawa_Tes uses a capital T while shuriken_tes is
	/// lower case, and skill_enemy_lance has no suffix at all.
	/// </summary>
	public const string skill_enemy_hinawa_Tes = "skill_enemy_hinawa_Tes";
	public const string skill_enemy_lance = "skill_enemy_lance";
	public const string skill_enemy_shuriken_tes = "skill_enemy_shuriken_tes";
	/// <summary>
	/// Stems 11000 to 17000 each have a six-entry _01 run, _00 to _05, in the shape
	/// skill_enemy_&lt;stem&gt;_01_&lt;NN&gt;.
	/// </summary>
	public const string skill_enemy_11000_01_00 = "skill_enemy_11000_01_00";
	public const string skill_enemy_11000_01_01 = "skill_enemy_11000_01_01";
	public const string skill_enemy_11000_01_02 = "skill_enemy_11000_01_02";
	public const string skill_enemy_11000_01_03 = "skill_enemy_11000_01_03";
	public const string skill_enemy_11000_01_04 = "skill_enemy_11000_01_04";
	public const string skill_enemy_11000_01_05 = "skill_enemy_11000_01_05";
	public const string skill_enemy_12000_01_00 = "skill_enemy_12000_01_00";
	public const string skill_enemy_12000_01_01 = "skill_enemy_12000_01_01";
	public const string skill_enemy_12000_01_02 = "skill_enemy_12000_01_02";
	public const string skill_enemy_12000_01_03 = "skill_enemy_12000_01_03";
	public const string skill_enemy_12000_01_04 = "skill_enemy_12000_01_04";
	public const string skill_enemy_12000_01_05 = "skill_enemy_12000_01_05";
	public const string skill_enemy_13000_01_00 = "skill_enemy_13000_01_00";
	public const string skill_enemy_13000_01_01 = "skill_enemy_13000_01_01";
	public const string skill_enemy_13000_01_02 = "skill_enemy_13000_01_02";
	public const string skill_enemy_13000_01_03 = "skill_enemy_13000_01_03";
	public const string skill_enemy_13000_01_04 = "skill_enemy_13000_01_04";
	public const string skill_enemy_13000_01_05 = "skill_enemy_13000_01_05";
	public const string skill_enemy_14000_01_00 = "skill_enemy_14000_01_00";
	public const string skill_enemy_14000_01_01 = "skill_enemy_14000_01_01";
	public const string skill_enemy_14000_01_02 = "skill_enemy_14000_01_02";
	public const string skill_enemy_14000_01_03 = "skill_enemy_14000_01_03";
	public const string skill_enemy_14000_01_04 = "skill_enemy_14000_01_04";
	public const string skill_enemy_14000_01_05 = "skill_enemy_14000_01_05";
	public const string skill_enemy_15000_01_00 = "skill_enemy_15000_01_00";
	public const string skill_enemy_15000_01_01 = "skill_enemy_15000_01_01";
	public const string skill_enemy_15000_01_02 = "skill_enemy_15000_01_02";
	public const string skill_enemy_15000_01_03 = "skill_enemy_15000_01_03";
	public const string skill_enemy_15000_01_04 = "skill_enemy_15000_01_04";
	public const string skill_enemy_15000_01_05 = "skill_enemy_15000_01_05";
	public const string skill_enemy_16000_01_00 = "skill_enemy_16000_01_00";
	public const string skill_enemy_16000_01_01 = "skill_enemy_16000_01_01";
	public const string skill_enemy_16000_01_02 = "skill_enemy_16000_01_02";
	public const string skill_enemy_16000_01_03 = "skill_enemy_16000_01_03";
	public const string skill_enemy_16000_01_04 = "skill_enemy_16000_01_04";
	public const string skill_enemy_16000_01_05 = "skill_enemy_16000_01_05";
	/// <summary>
	/// 16000 has a second run, _02_00 to _02_05, so this stem has twelve entries in all.
	/// </summary>
	public const string skill_enemy_16000_02_00 = "skill_enemy_16000_02_00";
	public const string skill_enemy_16000_02_01 = "skill_enemy_16000_02_01";
	public const string skill_enemy_16000_02_02 = "skill_enemy_16000_02_02";
	public const string skill_enemy_16000_02_03 = "skill_enemy_16000_02_03";
	public const string skill_enemy_16000_02_04 = "skill_enemy_16000_02_04";
	public const string skill_enemy_16000_02_05 = "skill_enemy_16000_02_05";
	public const string skill_enemy_17000_01_00 = "skill_enemy_17000_01_00";
	public const string skill_enemy_17000_01_01 = "skill_enemy_17000_01_01";
	public const string skill_enemy_17000_01_02 = "skill_enemy_17000_01_02";
	public const string skill_enemy_17000_01_03 = "skill_enemy_17000_01_03";
	public const string skill_enemy_17000_01_04 = "skill_enemy_17000_01_04";
	public const string skill_enemy_17000_01_05 = "skill_enemy_17000_01_05";
	/// <summary>
	/// Stems 18000, 19000, 20000 and 21000 each have three runs, _01, _02 and _03, of six entries
	/// each, 18 per stem; for example run 02 at index 4 of stem 20000 is skill_enemy_20000_02_04.
	/// </summary>
	public const string skill_enemy_18000_01_00 = "skill_enemy_18000_01_00";
	public const string skill_enemy_18000_01_01 = "skill_enemy_18000_01_01";
	public const string skill_enemy_18000_01_02 = "skill_enemy_18000_01_02";
	public const string skill_enemy_18000_01_03 = "skill_enemy_18000_01_03";
	public const string skill_enemy_18000_01_04 = "skill_enemy_18000_01_04";
	public const string skill_enemy_18000_01_05 = "skill_enemy_18000_01_05";
	public const string skill_enemy_18000_02_00 = "skill_enemy_18000_02_00";
	public const string skill_enemy_18000_02_01 = "skill_enemy_18000_02_01";
	public const string skill_enemy_18000_02_02 = "skill_enemy_18000_02_02";
	public const string skill_enemy_18000_02_03 = "skill_enemy_18000_02_03";
	public const string skill_enemy_18000_02_04 = "skill_enemy_18000_02_04";
	public const string skill_enemy_18000_02_05 = "skill_enemy_18000_02_05";
	public const string skill_enemy_18000_03_00 = "skill_enemy_18000_03_00";
	public const string skill_enemy_18000_03_01 = "skill_enemy_18000_03_01";
	public const string skill_enemy_18000_03_02 = "skill_enemy_18000_03_02";
	public const string skill_enemy_18000_03_03 = "skill_enemy_18000_03_03";
	public const string skill_enemy_18000_03_04 = "skill_enemy_18000_03_04";
	public const string skill_enemy_18000_03_05 = "skill_enemy_18000_03_05";
	public const string skill_enemy_19000_01_00 = "skill_enemy_19000_01_00";
	public const string skill_enemy_19000_01_01 = "skill_enemy_19000_01_01";
	public const string skill_enemy_19000_01_02 = "skill_enemy_19000_01_02";
	public const string skill_enemy_19000_01_03 = "skill_enemy_19000_01_03";
	public const string skill_enemy_19000_01_04 = "skill_enemy_19000_01_04";
	public const string skill_enemy_19000_01_05 = "skill_enemy_19000_01_05";
	public const string skill_enemy_19000_02_00 = "skill_enemy_19000_02_00";
	public const string skill_enemy_19000_02_01 = "skill_enemy_19000_02_01";
	public const string skill_enemy_19000_02_02 = "skill_enemy_19000_02_02";
	public const string skill_enemy_19000_02_03 = "skill_enemy_19000_02_03";
	public const string skill_enemy_19000_02_04 = "skill_enemy_19000_02_04";
	public const string skill_enemy_19000_02_05 = "skill_enemy_19000_02_05";
	public const string skill_enemy_19000_03_00 = "skill_enemy_19000_03_00";
	public const string skill_enemy_19000_03_01 = "skill_enemy_19000_03_01";
	public const string skill_enemy_19000_03_02 = "skill_enemy_19000_03_02";
	public const string skill_enemy_19000_03_03 = "skill_enemy_19000_03_03";
	public const string skill_enemy_19000_03_04 = "skill_enemy_19000_03_04";
	public const string skill_enemy_19000_03_05 = "skill_enemy_19000_03_05";
	public const string skill_enemy_20000_01_00 = "skill_enemy_20000_01_00";
	public const string skill_enemy_20000_01_01 = "skill_enemy_20000_01_01";
	public const string skill_enemy_20000_01_02 = "skill_enemy_20000_01_02";
	public const string skill_enemy_20000_01_03 = "skill_enemy_20000_01_03";
	public const string skill_enemy_20000_01_04 = "skill_enemy_20000_01_04";
	public const string skill_enemy_20000_01_05 = "skill_enemy_20000_01_05";
	public const string skill_enemy_20000_02_00 = "skill_enemy_20000_02_00";
	public const string skill_enemy_20000_02_01 = "skill_enemy_20000_02_01";
	public const string skill_enemy_20000_02_02 = "skill_enemy_20000_02_02";
	public const string skill_enemy_20000_02_03 = "skill_enemy_20000_02_03";
	public const string skill_enemy_20000_02_04 = "skill_enemy_20000_02_04";
	public const string skill_enemy_20000_02_05 = "skill_enemy_20000_02_05";
	public const string skill_enemy_20000_03_00 = "skill_enemy_20000_03_00";
	public const string skill_enemy_20000_03_01 = "skill_enemy_20000_03_01";
	public const string skill_enemy_20000_03_02 = "skill_enemy_20000_03_02";
	public const string skill_enemy_20000_03_03 = "skill_enemy_20000_03_03";
	public const string skill_enemy_20000_03_04 = "skill_enemy_20000_03_04";
	public const string skill_enemy_20000_03_05 = "skill_enemy_20000_03_05";
	public const string skill_enemy_21000_01_00 = "skill_enemy_21000_01_00";
	public const string skill_enemy_21000_01_01 = "skill_enemy_21000_01_01";
	public const string skill_enemy_21000_01_02 = "skill_enemy_21000_01_02";
	public const string skill_enemy_21000_01_03 = "skill_enemy_21000_01_03";
	public const string skill_enemy_21000_01_04 = "skill_enemy_21000_01_04";
	public const string skill_enemy_21000_01_05 = "skill_enemy_21000_01_05";
	public const string skill_enemy_21000_02_00 = "skill_enemy_21000_02_00";
	public const string skill_enemy_21000_02_01 = "skill_enemy_21000_02_01";
	public const string skill_enemy_21000_02_02 = "skill_enemy_21000_02_02";
	public const string skill_enemy_21000_02_03 = "skill_enemy_21000_02_03";
	public const string skill_enemy_21000_02_04 = "skill_enemy_21000_02_04";
	public const string skill_enemy_21000_02_05 = "skill_enemy_21000_02_05";
	public const string skill_enemy_21000_03_00 = "skill_enemy_21000_03_00";
	public const string skill_enemy_21000_03_01 = "skill_enemy_21000_03_01";
	public const string skill_enemy_21000_03_02 = "skill_enemy_21000_03_02";
	public const string skill_enemy_21000_03_03 = "skill_enemy_21000_03_03";
	public const string skill_enemy_21000_03_04 = "skill_enemy_21000_03_04";
	public const string skill_enemy_21000_03_05 = "skill_enemy_21000_03_05";
	/// <summary>
	/// From here most stems have a single entry ending _01, with no index run.
	/// </summary>
	public const string skill_enemy_22000_01 = "skill_enemy_22000_01";
	public const string skill_enemy_23000_01 = "skill_enemy_23000_01";
	public const string skill_enemy_24000_01 = "skill_enemy_24000_01";
	public const string skill_enemy_25000_01 = "skill_enemy_25000_01";
	public const string skill_enemy_27000_01 = "skill_enemy_27000_01";
	/// <summary>
	/// 28000 has a bare _01 entry plus runs _01_01 to _01_03 and _02_01 to _02_03, one-based with
	/// three entries each; StartsWith("skill_enemy_28000_01") therefore matches four entries: the
	/// bare one and its three-entry run.
	/// </summary>
	public const string skill_enemy_28000_01 = "skill_enemy_28000_01";
	public const string skill_enemy_28000_01_01 = "skill_enemy_28000_01_01";
	public const string skill_enemy_28000_01_02 = "skill_enemy_28000_01_02";
	public const string skill_enemy_28000_01_03 = "skill_enemy_28000_01_03";
	public const string skill_enemy_28000_02_01 = "skill_enemy_28000_02_01";
	public const string skill_enemy_28000_02_02 = "skill_enemy_28000_02_02";
	public const string skill_enemy_28000_02_03 = "skill_enemy_28000_02_03";
	public const string skill_enemy_29000_01 = "skill_enemy_29000_01";
	public const string skill_enemy_30000_01 = "skill_enemy_30000_01";
	public const string skill_enemy_32000_01 = "skill_enemy_32000_01";
	public const string skill_enemy_33000_01 = "skill_enemy_33000_01";
	public const string skill_enemy_35000_01 = "skill_enemy_35000_01";
	/// <summary>
	/// The 35000 suffixes are 01, 11 and 21, stepping by ten like ef_btl_Heal.
	/// </summary>
	public const string skill_enemy_35000_11 = "skill_enemy_35000_11";
	public const string skill_enemy_35000_21 = "skill_enemy_35000_21";
	/// <summary>
	/// Six entries, _01_00 to _01_05.
	/// </summary>
	public const string skill_enemy_40000_01_00 = "skill_enemy_40000_01_00";
	public const string skill_enemy_40000_01_01 = "skill_enemy_40000_01_01";
	public const string skill_enemy_40000_01_02 = "skill_enemy_40000_01_02";
	public const string skill_enemy_40000_01_03 = "skill_enemy_40000_01_03";
	public const string skill_enemy_40000_01_04 = "skill_enemy_40000_01_04";
	public const string skill_enemy_40000_01_05 = "skill_enemy_40000_01_05";
	/// <summary>
	/// These named entries are lower case after the prefix and have no numeric stem.
	/// </summary>
	public const string skill_enemy_energychange_01 = "skill_enemy_energychange_01";
	public const string skill_enemy_movechange_01 = "skill_enemy_movechange_01";
	public const string skill_enemy_slash = "skill_enemy_slash";
	public const string skill_enemy_tutorial = "skill_enemy_tutorial";
	/// <summary>
	/// Only two entries, _00 and _01; unlike the six-entry runs, an index above 1 has no constant.
	/// </summary>
	public const string skill_debris_11000_01_00 = "skill_debris_11000_01_00";
	public const string skill_debris_11000_01_01 = "skill_debris_11000_01_01";
	/// <summary>
	/// skill_player_ entries start here; this attack run is zero-based with six entries, 00 to 05.
	/// </summary>
	public const string skill_player_attack_01_00 = "skill_player_attack_01_00";
	public const string skill_player_attack_01_01 = "skill_player_attack_01_01";
	public const string skill_player_attack_01_02 = "skill_player_attack_01_02";
	public const string skill_player_attack_01_03 = "skill_player_attack_01_03";
	public const string skill_player_attack_01_04 = "skill_player_attack_01_04";
	public const string skill_player_attack_01_05 = "skill_player_attack_01_05";
	/// <summary>
	/// attackheal is one-based, 01 to 05, while attack above starts at 00, so index 0 exists for
	/// attack but not for attackheal.
	/// </summary>
	public const string skill_player_attackheal_01_01 = "skill_player_attackheal_01_01";
	public const string skill_player_attackheal_01_02 = "skill_player_attackheal_01_02";
	public const string skill_player_attackheal_01_03 = "skill_player_attackheal_01_03";
	public const string skill_player_attackheal_01_04 = "skill_player_attackheal_01_04";
	public const string skill_player_attackheal_01_05 = "skill_player_attackheal_01_05";
	public const string skill_player_berserk_01 = "skill_player_berserk_01";
	public const string skill_player_bind_01 = "skill_player_bind_01";
	public const string skill_player_buff_attackup_01 = "skill_player_buff_attackup_01";
	/// <summary>
	/// skill_player_buff_defenseup_01 and the skill_player_buff_defup_01 run below are different
	/// strings; the run has five entries, 01 to 05.
	/// </summary>
	public const string skill_player_buff_defenseup_01 = "skill_player_buff_defenseup_01";
	public const string skill_player_buff_defup_01_01 = "skill_player_buff_defup_01_01";
	public const string skill_player_buff_defup_01_02 = "skill_player_buff_defup_01_02";
	public const string skill_player_buff_defup_01_03 = "skill_player_buff_defup_01_03";
	public const string skill_player_buff_defup_01_04 = "skill_player_buff_defup_01_04";
	public const string skill_player_buff_defup_01_05 = "skill_player_buff_defup_01_05";
	public const string skill_player_buff_healup_01 = "skill_player_buff_healup_01";
	public const string skill_player_buff_luckup_01 = "skill_player_buff_luckup_01";
	public const string skill_player_coercion_01 = "skill_player_coercion_01";
	public const string skill_player_debuf_atkdown_01 = "skill_player_debuf_atkdown_01";
	public const string skill_player_debuf_defdown_01 = "skill_player_debuf_defdown_01";
	/// <summary>
	/// Six entries, 00 to 05.
	/// </summary>
	public const string skill_player_directdamage_01_00 = "skill_player_directdamage_01_00";
	public const string skill_player_directdamage_01_01 = "skill_player_directdamage_01_01";
	public const string skill_player_directdamage_01_02 = "skill_player_directdamage_01_02";
	public const string skill_player_directdamage_01_03 = "skill_player_directdamage_01_03";
	public const string skill_player_directdamage_01_04 = "skill_player_directdamage_01_04";
	public const string skill_player_directdamage_01_05 = "skill_player_directdamage_01_05";
	/// <summary>
	/// Suffixes 01 to 05 and 11, the same set as ef_btl_PlayerEnergyChange, but written in lower
	/// case; a name built for one prefix cannot be reused for the other by changing only the
	/// prefix.
	/// </summary>
	public const string skill_player_energychange_01_01 = "skill_player_energychange_01_01";
	public const string skill_player_energychange_01_02 = "skill_player_energychange_01_02";
	public const string skill_player_energychange_01_03 = "skill_player_energychange_01_03";
	public const string skill_player_energychange_01_04 = "skill_player_energychange_01_04";
	public const string skill_player_energychange_01_05 = "skill_player_energychange_01_05";
	public const string skill_player_energychange_01_11 = "skill_player_energychange_01_11";
	public const string skill_player_energyup_01 = "skill_player_energyup_01";
	/// <summary>
	/// Suffixes 01 and 10 only, as in the ef_btl_PlayerHeal pair.
	/// </summary>
	public const string skill_player_heal_01 = "skill_player_heal_01";
	public const string skill_player_heal_10 = "skill_player_heal_10";
	public const string skill_player_invincible_01 = "skill_player_invincible_01";
	public const string skill_player_poison_01 = "skill_player_poison_01";
	public const string skill_player_slow_01 = "skill_player_slow_01";
	public const string skill_player_timeext_01 = "skill_player_timeext_01";
	public const string skill_player_timestop_01 = "skill_player_timestop_01";
	public const string skill_player_vanish_01 = "skill_player_vanish_01";
	/// <summary>
	/// The stage number is fused to "Stage" with no underscore and followed by an underscored
	/// index; stage 01 has indexes 01 to 04, while stages 02 and 03 have only _01.
	/// </summary>
	public const string Battle_Stage01_01 = "Battle_Stage01_01";
	public const string Battle_Stage01_02 = "Battle_Stage01_02";
	public const string Battle_Stage01_03 = "Battle_Stage01_03";
	public const string Battle_Stage01_04 = "Battle_Stage01_04";
	public const string Battle_Stage02_01 = "Battle_Stage02_01";
	public const string Battle_Stage03_01 = "Battle_Stage03_01";
	/// <summary>
	/// This entry's text begins Common_Botton, so a StartsWith("Common_Button") test passes over it
	/// while matching the 45 entries that follow.
	/// </summary>
	public const string Common_BottonAgeConfirmation_01 = "Common_BottonAgeConfirmation_01";
	public const string Common_ButtonArrow_01 = "Common_ButtonArrow_01";
	public const string Common_ButtonArrow_02 = "Common_ButtonArrow_02";
	public const string Common_ButtonCancel_01 = "Common_ButtonCancel_01";
	public const string Common_ButtonChange_01 = "Common_ButtonChange_01";
	public const string Common_ButtonCheck_01 = "Common_ButtonCheck_01";
	public const string Common_ButtonClose_01 = "Common_ButtonClose_01";
	public const string Common_ButtonDetail_01 = "Common_ButtonDetail_01";
	public const string Common_ButtonExtension_01 = "Common_ButtonExtension_01";
	public const string Common_ButtonFacebook_01 = "Common_ButtonFacebook_01";
	public const string Common_ButtonFollow_01 = "Common_ButtonFollow_01";
	public const string Common_ButtonLarge_01 = "Common_ButtonLarge_01";
	public const string Common_ButtonLine_01 = "Common_ButtonLine_01";
	public const string Common_ButtonMenuListItem_01 = "Common_ButtonMenuListItem_01";
	public const string Common_ButtonMenuListItem_02 = "Common_ButtonMenuListItem_02";
	/// <summary>
	/// Middle has three entries, 01 to 03, and Small has six further down, 01 to 06.
	/// </summary>
	public const string Common_ButtonMiddle_01 = "Common_ButtonMiddle_01";
	public const string Common_ButtonMiddle_02 = "Common_ButtonMiddle_02";
	public const string Common_ButtonMiddle_03 = "Common_ButtonMiddle_03";
	public const string Common_ButtonNo_01 = "Common_ButtonNo_01";
	public const string Common_ButtonOk_01 = "Common_ButtonOk_01";
	public const string Common_ButtonPlayback_01 = "Common_ButtonPlayback_01";
	public const string Common_ButtonPullDown_01 = "Common_ButtonPullDown_01";
	public const string Common_ButtonPullDown_02 = "Common_ButtonPullDown_02";
	public const string Common_ButtonPullDownList_01 = "Common_ButtonPullDownList_01";
	public const string Common_ButtonPullDownList_02 = "Common_ButtonPullDownList_02";
	public const string Common_ButtonPurchase_01 = "Common_ButtonPurchase_01";
	public const string Common_ButtonSmall_01 = "Common_ButtonSmall_01";
	public const string Common_ButtonSmall_02 = "Common_ButtonSmall_02";
	public const string Common_ButtonSmall_03 = "Common_ButtonSmall_03";
	public const string Common_ButtonSmall_04 = "Common_ButtonSmall_04";
	public const string Common_ButtonSmall_05 = "Common_ButtonSmall_05";
	public const string Common_ButtonSmall_06 = "Common_ButtonSmall_06";
	public const string Common_ButtonSpecial_01 = "Common_ButtonSpecial_01";
	public const string Common_ButtonStatusSelect_01 = "Common_ButtonStatusSelect_01";
	public const string Common_ButtonSwitch_01 = "Common_ButtonSwitch_01";
	public const string Common_ButtonSwitch_02 = "Common_ButtonSwitch_02";
	public const string Common_ButtonTab_01 = "Common_ButtonTab_01";
	public const string Common_ButtonTab_02 = "Common_ButtonTab_02";
	public const string Common_ButtonTab_03 = "Common_ButtonTab_03";
	public const string Common_ButtonToggle_01 = "Common_ButtonToggle_01";
	public const string Common_ButtonToggle_02 = "Common_ButtonToggle_02";
	public const string Common_ButtonTwitter_01 = "Common_ButtonTwitter_01";
	public const string Common_ButtonVolume_01 = "Common_ButtonVolume_01";
	public const string Common_ButtonWebView_01 = "Common_ButtonWebView_01";
	/// <summary>
	/// Both Common_ButtonYes and Common_ButtonYes_01 exist, so a prefix test on Common_ButtonYes
	/// matches two entries; only ordinal equality tells them apart.
	/// </summary>
	public const string Common_ButtonYes = "Common_ButtonYes";
	public const string Common_ButtonYes_01 = "Common_ButtonYes_01";
	/// <summary>
	/// Non-button Common_ entries begin here; some end in a numeric suffix and some, such as
	/// Common_AdvBG and Common_MissionItem, do not.
	/// </summary>
	public const string Common_AdvBG = "Common_AdvBG";
	public const string Common_AdvSystem = "Common_AdvSystem";
	public const string Common_BackGround_01 = "Common_BackGround_01";
	public const string Common_Badge_01 = "Common_Badge_01";
	public const string Common_Badge_02 = "Common_Badge_02";
	public const string Common_Badge_03 = "Common_Badge_03";
	public const string Common_BannerListItem_01 = "Common_BannerListItem_01";
	public const string Common_BannerListItem_02 = "Common_BannerListItem_02";
	public const string Common_CharaInfoListItem_01 = "Common_CharaInfoListItem_01";
	public const string Common_Conversation_01 = "Common_Conversation_01";
	public const string Common_Conversation_02 = "Common_Conversation_02";
	public const string Common_EventPopup_01 = "Common_EventPopup_01";
	public const string Common_FilterButton_01 = "Common_FilterButton_01";
	public const string Common_Footer_01 = "Common_Footer_01";
	public const string Common_FriendListItem_01 = "Common_FriendListItem_01";
	public const string Common_FriendListItem_02 = "Common_FriendListItem_02";
	public const string Common_GetItem_01 = "Common_GetItem_01";
	public const string Common_Header_01 = "Common_Header_01";
	public const string Common_MissionItem = "Common_MissionItem";
	public const string Common_ObjectIcon_01 = "Common_ObjectIcon_01";
	public const string Common_ObjectIcon_02 = "Common_ObjectIcon_02";
	public const string Common_ObjectListItem_01 = "Common_ObjectListItem_01";
	public const string Common_Peger_01 = "Common_Peger_01";
	public const string Common_PresentListItem_01 = "Common_PresentListItem_01";
	public const string Common_PullDownListItem_01 = "Common_PullDownListItem_01";
	public const string Common_PullDownListItem_02 = "Common_PullDownListItem_02";
	public const string Common_PurchaseListItem_01 = "Common_PurchaseListItem_01";
	public const string Common_PurchaseListItem_02 = "Common_PurchaseListItem_02";
	public const string Common_RankingListItem_01 = "Common_RankingListItem_01";
	public const string Common_RankingListItem_02 = "Common_RankingListItem_02";
	public const string Common_RankingResultListItem_01 = "Common_RankingResultListItem_01";
	public const string Common_RarityIcon_01 = "Common_RarityIcon_01";
	public const string Common_RewardListItem_01 = "Common_RewardListItem_01";
	public const string Common_UnitIcon_01 = "Common_UnitIcon_01";
	public const string Common_UnitIcon_02 = "Common_UnitIcon_02";
	public const string Common_UnitStatus_01 = "Common_UnitStatus_01";
	public const string Common_UnitStatus_02 = "Common_UnitStatus_02";
	public const string Common_WeponIcon_01 = "Common_WeponIcon_01";
	/// <summary>
	/// No underscore follows Common here, so a StartsWith("Common_") test excludes this entry.
	/// </summary>
	public const string CommonPartyListItem = "CommonPartyListItem";
	/// <summary>
	/// Dialog entries do not share one ending: most end Dialog_01, while
	/// Common_InventoryOverflowDialog, Common_MissionDetailDialog and Common_PossessExtendDialog
	/// have no numeric suffix.
	/// </summary>
	public const string Common_AgeConfirmationDialog_01 = "Common_AgeConfirmationDialog_01";
	public const string Common_BirthdayInputDialog_01 = "Common_BirthdayInputDialog_01";
	public const string Common_CharaInfo_01 = "Common_CharaInfo_01";
	public const string Common_CostumeDetailDialog_01 = "Common_CostumeDetailDialog_01";
	public const string Common_EquipDetail_01 = "Common_EquipDetail_01";
	public const string Common_EquipFitDialog_01 = "Common_EquipFitDialog_01";
	public const string Common_EquipSort_01 = "Common_EquipSort_01";
	public const string Common_EquipStatusList_01 = "Common_EquipStatusList_01";
	public const string Common_EventNoticeDialog_01 = "Common_EventNoticeDialog_01";
	public const string Common_FriendshipPopupDialog_01 = "Common_FriendshipPopupDialog_01";
	public const string Common_GlobalMenu_01 = "Common_GlobalMenu_01";
	public const string Common_InputDialog_01 = "Common_InputDialog_01";
	public const string Common_InventoryOverflowCautionDialog_01 = "Common_InventoryOverflowCautionDialog_01";
	public const string Common_InventoryOverflowDialog = "Common_InventoryOverflowDialog";
	public const string Common_ItemGetDialog_01 = "Common_ItemGetDialog_01";
	public const string Common_ItemListDialog_01 = "Common_ItemListDialog_01";
	public const string Common_MissionDetailDialog = "Common_MissionDetailDialog";
	public const string Common_NameInputConfirmationDialog_01 = "Common_NameInputConfirmationDialog_01";
	public const string Common_NumberConfirmationDialog_01 = "Common_NumberConfirmationDialog_01";
	public const string Common_OptionDialog_01 = "Common_OptionDialog_01";
	public const string Common_PaidMoneyPurchaseConfirmationDialog_01 = "Common_PaidMoneyPurchaseConfirmationDialog_01";
	public const string Common_PossessExtendDialog = "Common_PossessExtendDialog";
	public const string Common_PurchaseConfirmationDialog_01 = "Common_PurchaseConfirmationDialog_01";
	public const string Common_PurchaseDialog_01 = "Common_PurchaseDialog_01";
	public const string Common_PurchaseListDialog_01 = "Common_PurchaseListDialog_01";
	public const string Common_RankingDetail_01 = "Common_RankingDetail_01";
	public const string Common_RankingResultListDialog_01 = "Common_RankingResultListDialog_01";
	public const string Common_RankingRewardGetDialog_01 = "Common_RankingRewardGetDialog_01";
	public const string Common_RewardAdvertisementDialog_01 = "Common_RewardAdvertisementDialog_01";
	public const string Common_RewardListDialog_01 = "Common_RewardListDialog_01";
	public const string Common_SaleConfirmationDialog_01 = "Common_SaleConfirmationDialog_01";
	public const string Common_SNSSelectDialog_01 = "Common_SNSSelectDialog_01";
	public const string Common_UnitSort_01 = "Common_UnitSort_01";
	public const string Common_TitleFrame_01 = "Common_TitleFrame_01";
	/// <summary>
	/// Tutorial entries follow; Common_TutorialArrow has two, 01 and 02.
	/// </summary>
	public const string Common_SubTutorialListItem_01 = "Common_SubTutorialListItem_01";
	public const string Common_SubTutorialWindow_01 = "Common_SubTutorialWindow_01";
	public const string Common_TutorialAffiliationSelect_01 = "Common_TutorialAffiliationSelect_01";
	public const string Common_TutorialArrow_01 = "Common_TutorialArrow_01";
	public const string Common_TutorialArrow_02 = "Common_TutorialArrow_02";
	public const string Common_TutorialCharactor_01 = "Common_TutorialCharactor_01";
	public const string Common_TutorialRectMask_01 = "Common_TutorialRectMask_01";
	/// <summary>
	/// The ef_gac_ entries start here; ef_gca_Kira_01 below has the letters in a different order,
	/// so a StartsWith("ef_gac_") test excludes it.
	/// </summary>
	public const string ef_gac_Aura_01 = "ef_gac_Aura_01";
	/// <summary>
	/// The Red Start run has 01 to 03, while the Blue Start run has only 01.
	/// </summary>
	public const string ef_gac_Fire_Blue_Start_01 = "ef_gac_Fire_Blue_Start_01";
	public const string ef_gac_Fire_Red_Start_01 = "ef_gac_Fire_Red_Start_01";
	public const string ef_gac_Fire_Red_Start_02 = "ef_gac_Fire_Red_Start_02";
	public const string ef_gac_Fire_Red_Start_03 = "ef_gac_Fire_Red_Start_03";
	public const string ef_gac_Flash_01 = "ef_gac_Flash_01";
	public const string ef_gac_Flash_02 = "ef_gac_Flash_02";
	public const string ef_gac_Light_01 = "ef_gac_Light_01";
	public const string ef_gac_Light_02 = "ef_gac_Light_02";
	public const string ef_gac_Light_03 = "ef_gac_Light_03";
	public const string ef_gac_MagicSquare_01 = "ef_gac_MagicSquare_01";
	public const string ef_gca_Kira_01 = "ef_gca_Kira_01";
	/// <summary>
	/// Gacha_ entries, of which Gacha_ButtonBuy has three, 01 to 03; Gacha_MovieResult is itself
	/// the leading text of Gacha_MovieResultDetailInfo and Gacha_MovieResultListItem, so a prefix
	/// test on it matches all three.
	/// </summary>
	public const string Gacha_BannerListItem_01 = "Gacha_BannerListItem_01";
	public const string Gacha_ButtonBuy_01 = "Gacha_ButtonBuy_01";
	public const string Gacha_ButtonBuy_02 = "Gacha_ButtonBuy_02";
	public const string Gacha_ButtonBuy_03 = "Gacha_ButtonBuy_03";
	public const string Gacha_ButtonFree_01 = "Gacha_ButtonFree_01";
	public const string Gacha_ButtonPurchase_01 = "Gacha_ButtonPurchase_01";
	public const string Gacha_CharaMovie_01 = "Gacha_CharaMovie_01";
	public const string Gacha_Charges_01 = "Gacha_Charges_01";
	public const string Gacha_EquipDetail_01 = "Gacha_EquipDetail_01";
	public const string Gacha_Free_01 = "Gacha_Free_01";
	public const string Gacha_ItemListDialog_01 = "Gacha_ItemListDialog_01";
	public const string Gacha_Movie_01 = "Gacha_Movie_01";
	public const string Gacha_MovieResult = "Gacha_MovieResult";
	public const string Gacha_MovieResultDetailInfo = "Gacha_MovieResultDetailInfo";
	public const string Gacha_MovieResultListItem = "Gacha_MovieResultListItem";
	public const string Gacha_RarityProbability_01 = "Gacha_RarityProbability_01";
	public const string Gacha_ResultItemList_01 = "Gacha_ResultItemList_01";
	public const string Gacha_RewardListDialog_01 = "Gacha_RewardListDialog_01";
	public const string Gacha_RewardListItem_01 = "Gacha_RewardListItem_01";
	public const string Gacha_Top_01 = "Gacha_Top_01";
	public const string Gacha_Orb = "Gacha_Orb";
	/// <summary>
	/// Home_ entries, each with an _01 suffix.
	/// </summary>
	public const string Home_BonusListItem_01 = "Home_BonusListItem_01";
	public const string Home_ButtonBank_01 = "Home_ButtonBank_01";
	public const string Home_ButtonMail_01 = "Home_ButtonMail_01";
	public const string Home_ButtonNews_01 = "Home_ButtonNews_01";
	public const string Home_LoginBonus_01 = "Home_LoginBonus_01";
	public const string Home_TargetAchieveDialog_01 = "Home_TargetAchieveDialog_01";
	public const string Home_Top_01 = "Home_Top_01";
	/// <summary>
	/// The text after Menu_ begins with a digit; this is a legal identifier because the first
	/// character is a letter.
	/// </summary>
	public const string Menu_30minRankingTop_01 = "Menu_30minRankingTop_01";
	public const string Menu_BankTop_01 = "Menu_BankTop_01";
	public const string Menu_FavoritePartyListItem_01 = "Menu_FavoritePartyListItem_01";
	public const string Menu_FavoritPartyDialog_01 = "Menu_FavoritPartyDialog_01";
	public const string Menu_FriendList_01 = "Menu_FriendList_01";
	public const string Menu_HelpTipsWindow_01 = "Menu_HelpTipsWindow_01";
	public const string Menu_PresentList_01 = "Menu_PresentList_01";
	public const string Menu_Profile_01 = "Menu_Profile_01";
	public const string Menu_PurchaseHistory_01 = "Menu_PurchaseHistory_01";
	public const string Menu_PurchaseHistoryListItem = "Menu_PurchaseHistoryListItem";
	public const string Menu_PurchaseMonthClassificationDialog = "Menu_PurchaseMonthClassificationDialog";
	public const string Menu_PurchaseMonthClassificationListItem = "Menu_PurchaseMonthClassificationListItem";
	/// <summary>
	/// Party_ entries; Party_EquipEvolveMovie and Party_EquipEvolveMovieResult share a prefix, as
	/// do the Reinforce pair, so exact equality is needed to tell each pair apart.
	/// </summary>
	public const string Party_EquipChange_01 = "Party_EquipChange_01";
	public const string Party_EquipCharactorSelect_01 = "Party_EquipCharactorSelect_01";
	public const string Party_EquipEvolveConfirmationDialog_01 = "Party_EquipEvolveConfirmationDialog_01";
	public const string Party_EquipEvolveConfirmationListItem = "Party_EquipEvolveConfirmationListItem";
	public const string Party_EquipEvolveDetail_01 = "Party_EquipEvolveDetail_01";
	public const string Party_EquipEvolveMovie = "Party_EquipEvolveMovie";
	public const string Party_EquipEvolveMovieResult = "Party_EquipEvolveMovieResult";
	public const string Party_EquipList_01 = "Party_EquipList_01";
	public const string Party_EquipMaterialSelect_01 = "Party_EquipMaterialSelect_01";
	public const string Party_EquipReinforceConfirmationDialog_01 = "Party_EquipReinforceConfirmationDialog_01";
	public const string Party_EquipReinforceEvolveTop_01 = "Party_EquipReinforceEvolveTop_01";
	public const string Party_EquipReinforceMovie = "Party_EquipReinforceMovie";
	public const string Party_EquipReinforceMovieResult = "Party_EquipReinforceMovieResult";
	public const string Party_EvolveMaterialNameDialog = "Party_EvolveMaterialNameDialog";
	public const string Party_Formation_01 = "Party_Formation_01";
	public const string Party_FormationTop_01 = "Party_FormationTop_01";
	public const string Party_GrowthMovie_01 = "Party_GrowthMovie_01";
	public const string Party_ItemList_01 = "Party_ItemList_01";
	public const string Party_LimitBreakMovie_01 = "Party_LimitBreakMovie_01";
	public const string Party_MemberListItem_01 = "Party_MemberListItem_01";
	public const string Party_Top_01 = "Party_Top_01";
	public const string Party_UnitList_01 = "Party_UnitList_01";
	/// <summary>
	/// Quest_ entries mix suffixed names, such as Quest_EventTop_01, with bare ones such as
	/// Quest_ListItem.
	/// </summary>
	public const string Quest_EventListItem_01 = "Quest_EventListItem_01";
	public const string Quest_EventQuestSelect_01 = "Quest_EventQuestSelect_01";
	public const string Quest_EventSpecialEffectsListDialog_01 = "Quest_EventSpecialEffectsListDialog_01";
	public const string Quest_EventSpecialEffectsListItem_01 = "Quest_EventSpecialEffectsListItem_01";
	public const string Quest_EventTop_01 = "Quest_EventTop_01";
	public const string Quest_HelpSelect = "Quest_HelpSelect";
	public const string Quest_ListItem = "Quest_ListItem";
	public const string Quest_PartySelect = "Quest_PartySelect";
	public const string Quest_QuestSelect = "Quest_QuestSelect";
	public const string Quest_SortieConfim = "Quest_SortieConfim";
	public const string Quest_StageIcon_ListItem = "Quest_StageIcon_ListItem";
	public const string Quest_StageInfo = "Quest_StageInfo";
	public const string Quest_StageMissionDialog = "Quest_StageMissionDialog";
	/// <summary>
	/// Three Result_ entries, none with a numeric suffix.
	/// </summary>
	public const string Result_FriendRequestDialog = "Result_FriendRequestDialog";
	public const string Result_StageMissionDialog = "Result_StageMissionDialog";
	public const string Result_Top = "Result_Top";
	/// <summary>
	/// The only entry with the ef_cm_ prefix.
	/// </summary>
	public const string ef_cm_TinkleBell = "ef_cm_TinkleBell";
	/// <summary>
	/// A second, separate block of Common_ entries; a search for a Common_ name should cover this
	/// block as well as the one above.
	/// </summary>
	public const string Common_BlackFade_01 = "Common_BlackFade_01";
	public const string Common_FooterMotion_01 = "Common_FooterMotion_01";
	public const string Common_FooterMotion_02 = "Common_FooterMotion_02";
	public const string Common_FooterMotion_03 = "Common_FooterMotion_03";
	public const string Common_Global_01 = "Common_Global_01";
	public const string Common_LoadingIcon_01 = "Common_LoadingIcon_01";
	/// <summary>
	/// Common_NowLoading exists alongside _01 to _03, so a StartsWith test on it matches all four.
	/// </summary>
	public const string Common_NowLoading = "Common_NowLoading";
	public const string Common_NowLoading_01 = "Common_NowLoading_01";
	public const string Common_NowLoading_02 = "Common_NowLoading_02";
	public const string Common_NowLoading_03 = "Common_NowLoading_03";
	/// <summary>
	/// Three Run entries, each ending _01.
	/// </summary>
	public const string Common_RunCat_01 = "Common_RunCat_01";
	public const string Common_RunFerret_01 = "Common_RunFerret_01";
	public const string Common_RunPenguin_01 = "Common_RunPenguin_01";
	/// <summary>
	/// SceneFade has only 02 and 03; no _01 constant exists.
	/// </summary>
	public const string Common_SceneFade_02 = "Common_SceneFade_02";
	public const string Common_SceneFade_03 = "Common_SceneFade_03";
	public const string Common_SidePanel = "Common_SidePanel";
	/// <summary>
	/// Dialog entries with mixed underscore placement, such as Common_ContactID_Dialog_01 beside
	/// Common_DialogWindow_01, so a pattern built from one does not fit the other.
	/// </summary>
	public const string Common_ContactID_Dialog_01 = "Common_ContactID_Dialog_01";
	public const string Common_DialogWindow_01 = "Common_DialogWindow_01";
	public const string Common_InfomationDialog_01 = "Common_InfomationDialog_01";
	public const string Common_Maintenance_Dialog_01 = "Common_Maintenance_Dialog_01";
	public const string Common_TakeoveCode_Dialog_01 = "Common_TakeoveCode_Dialog_01";
	/// <summary>
	/// Three Download_ entries.
	/// </summary>
	public const string Download_TipsListItem_01 = "Download_TipsListItem_01";
	public const string Download_TipsTextures_01 = "Download_TipsTextures_01";
	public const string Download_Top_01 = "Download_Top_01";
	/// <summary>
	/// Two Title_ entries, the last members of the class.
	/// </summary>
	public const string Title_Caution_01 = "Title_Caution_01";
	public const string Title_Top_01 = "Title_Top_01";
}
