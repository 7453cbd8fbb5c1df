/*
 * Builds static lookup tables of game master data from a downloaded response object and serves
 * them through getters. It also saves that response as a file cache that can rebuild the tables
 * later. LoadAndSave first compares versions, then runs LoadAndSaveAsync on a worker thread. That
 * method calls SetupAsync to rebuild the tables. It then packs, compresses and writes each
 * non-null public response field to its own file and records the field-to-file map in
 * SDMasterCache. LoadFromCache reverses these steps into a fresh response and passes it to
 * SetupAsync. SetupAsync replaces only the tables whose source array is non-null, so earlier
 * tables survive partial data. Most getters require SetupAsync to have filled their table first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CielaSpike;
using LitJson;
using MsgPack;
using UnityEngine;
using VelveRix;

/// <summary>
/// マスタデータ管理クラス.
/// </summary>
public static class MasterDataManager {
	/// <summary>
	/// マスタデータ.
	/// </summary>
	private static Dictionary<string, ConstantMaster>						constantMaster;
	/// <summary>
	/// Keyed by BundleName. Holds only Normal-type entries whose version equals the resource
	/// version passed to SetupAsync.
	/// </summary>
	private static Dictionary<string, AssetData>							assetBundleMaster;
	/// <summary>
	/// The Normal entry whose AssetType is AssetBundleManifest. If several match, the last one
	/// wins. It is null when none matches.
	/// </summary>
	private static AssetData												assetBundleManifestMaster;
	/// <summary>
	/// Tutorial-type entries for the current resource version, in source order, with no duplicate
	/// check.
	/// </summary>
	private static List<AssetData>											tutorialAssetBundleMasterList;
	/// <summary>
	/// Keyed by item_id. SetItemMaster copies shared fields from this table into growth item, unit
	/// and equip rows.
	/// </summary>
	private static Dictionary<int, ItemMaster>                              itemMaster;
	/// <summary>
	/// Keyed by item_id. Each row carries fields copied from the matching itemMaster row.
	/// </summary>
	private static Dictionary<int, GrowthItemMaster>						growthItemMaster;
	/// <summary>
	/// Keyed by item_id. Each row carries fields copied from the matching itemMaster row.
	/// </summary>
	private static Dictionary<int, UnitMaster>                              unitMaster;
	/// <summary>
	/// Outer key is level_set_id, inner key is level. Each row's exp_to is derived from the next
	/// level's exp_from during setup.
	/// </summary>
	private static Dictionary<int, Dictionary<int, UnitLevelSetMaster>>     unitLevelSetMaster;
	/// <summary>
	/// Outer key is growth_pattern_id, inner key is param_type.
	/// </summary>
	private static Dictionary<int, Dictionary<int, GrowthPatternMaster>>    unitGrowthPatternMaster;
	/// <summary>
	/// Kept in source order. GetUnitResonanceEffectAddLevel needs ascending target_level_from.
	/// </summary>
	private static List<ResonanceEffectMaster>                              unitResonanceEffectMaster;
	/// <summary>
	/// Outer key is limitbreak_id, inner key is limitbreak_count.
	/// </summary>
	private static Dictionary<int, Dictionary<int, UnitLimitBreakMaster>>   unitLimitBreakMaster;
	/// <summary>
	/// Outer key is item_id, inner key is limitbreak_count. After setup, each count's list also
	/// holds the categories of every lower count present for that item.
	/// </summary>
	private static Dictionary<int, Dictionary<int, List<UnitEquipCategoryMaster>>> unitEquipCategoryMaster;
	/// <summary>
	/// Outer key is item_id, inner key is voice_id.
	/// </summary>
	private static Dictionary<int, Dictionary<int, UnitVoiceMaster>>		unitVoiceMaster;
	/// <summary>
	/// Outer key is item_id, inner key is closeness_level. Each row's point_to is derived from the
	/// next level's point_from.
	/// </summary>
	private static Dictionary<int, Dictionary<int, UnitClosenessLevelMaster>> unitClosenessLevelMaster;
	/// <summary>
	/// Keyed by item_id, with fields copied from itemMaster.
	/// </summary>
	private static Dictionary<int, EquipMaster>                             equipMaster;
	/// <summary>
	/// Same shape as unitLevelSetMaster. GetEquipLevelSetMasterFromExp walks it level by level.
	/// </summary>
	private static Dictionary<int, Dictionary<int, EquipLevelSetMaster>>    equipLevelSetMaster;
	/// <summary>
	/// Outer key is growth_pattern_id, inner key is param_type.
	/// </summary>
	private static Dictionary<int, Dictionary<int, GrowthPatternMaster>>    equipGrowthPatternMaster;
	/// <summary>
	/// Kept in source order. GetEquipResonanceEffectAddLevel needs ascending target_level_from.
	/// </summary>
	private static List<ResonanceEffectMaster>                              equipResonanceEffectMaster;
	/// <summary>
	/// Group id maps to every row of that group, in source order.
	/// </summary>
	private static Dictionary<int, List<LimitBreakMaterialGroupMaster>>     limitBreakMaterialGroupMaster;
	/// <summary>
	/// Group id maps to every row of that group, in source order.
	/// </summary>
	private static Dictionary<int, List<EvolveMaterialGroupMaster>>         evolveMaterialGroupMaster;
	/// <summary>
	/// Keyed by skill_id. With duplicate ids, the later row wins.
	/// </summary>
	private static Dictionary<int, SkillMaster>                             skillMaster;
	/// <summary>
	/// Outer key is skill_id, inner key is level.
	/// </summary>
	private static Dictionary<int, Dictionary<int, SkillLevelMaster>>       skillLevelMaster;
	/// <summary>
	/// Trait id maps to all rows sharing it, in source order.
	/// </summary>
	private static Dictionary<int, List<BattleTraitMaster>>                 traitMaster;
	/// <summary>
	/// The five coefficient lists below keep their source order. Their getters return them as
	/// stored, including null before setup.
	/// </summary>
	private static List<CoefficientComboMaster>								coefficientComboMaster;
	private static List<CoefficientEnergyMaster>							coefficientEnergyMaster;
	private static List<CoefficientEnergyMaster>							coefficientEnergyAttackMaster;
	private static List<CoefficientComboMaster>								coefficientHealComboMaster;
	private static List<CoefficientEnergyMaster>							coefficientHealEnergyMaster;
	/// <summary>
	/// ユーザマスタのバージョン.
	/// </summary>
	/// <value>ユーザマスターのバージョン.</value>
	public static int                                                       MasterVersion { get; private set; }

	/// <summary>
	/// 共通マスタデータ取得.
	/// </summary>
	/// <returns>The constant master value.</returns>
	/// <param name="name">名前.</param>
	/// <typeparam name="T">取得する値の型.</typeparam>
	public static T GetConstantMaster<T>(string name) {
		// Throws if called before SetupAsync has built constantMaster. Only string, int, bool and
		// float are converted. Example: a stored value "12" requested as int gives 12.
		// Convert.ToInt32 and Convert.ToSingle throw FormatException on text that is not a number.
		// Convert.ToBoolean accepts only "True"/"False", case-insensitively.
		if (constantMaster.ContainsKey(name)) {
			Type type = typeof(T);
			string value = constantMaster[name].value;
			if (type == typeof(string)) {
				// The generic T cannot be cast from string directly, so each branch boxes to
				// object and then unboxes or casts to T.
				return (T)(System.Object)value;
			} else if (type == typeof(int)) {
				return (T)(System.Object)Convert.ToInt32(value);
			} else if (type == typeof(bool)) {
				return (T)(System.Object)Convert.ToBoolean(value);
			} else if (type == typeof(float)) {
				return (T)(System.Object)Convert.ToSingle(value);
			}
			// Any other type, for example long, logs a warning and returns default(T) instead of
			// converting.
			DWDebug.LogWarning("not support type constant master. const_name={0} type={1}", name, type.FullName);
			return default(T);
		}
		DWDebug.LogWarning("unknown constant master. const_name={0}", name);
		return default(T);
	}

	/// <summary>
	/// Returns null before setup and when no Normal manifest entry matched the resource version.
	/// </summary>
	public static AssetData GetAssetBundleManifest()
	{
		return assetBundleManifestMaster;
	}

	/// <summary>
	/// アセットバンドルマスターデータを取得.
	/// </summary>
	/// <returns>The asset bundle master.</returns>
	/// <param name="name">名前.</param>
	public static AssetData GetAssetBundleMaster(string name)
	{
		// Unlike most getters, this one checks for null, so it only warns and returns null when
		// called before setup.
		if (assetBundleMaster != null && assetBundleMaster.ContainsKey(name))
		{
			return assetBundleMaster[name];
		}
		DWDebug.LogWarning("unknown asset bundle master. name={0}", name);
		return null;
	}

	/// <summary>
	/// アセットバンドルマスターデータのリストを取得.
	/// </summary>
	/// <returns>The asset bundle master.</returns>
	public static List<AssetData> GetAssetBundleMasterList()
	{
		if (assetBundleMaster == null)
		{
			return new List<AssetData>();
		}
		// Returns a new list, so callers can change it without touching the table. The order
		// follows dictionary enumeration.
		return new List<AssetData>(assetBundleMaster.Values);
	}

	/// <summary>
	/// チュートリアル用のアセットバンドルマスターデータのリストを取得.
	/// </summary>
	/// <returns>The asset bundle master.</returns>
	public static List<AssetData> GetTutorialAssetBundleMasterList()
	{
		if(tutorialAssetBundleMasterList == null)
		{
			return new List<AssetData>();
		}
		// Returns the stored list itself, so a caller that changes it changes the table. A fresh
		// empty list stands in before setup.
		return tutorialAssetBundleMasterList;
	}

	/// <summary>
	/// アイテムマスタ取得.
	/// </summary>
	/// <returns>The item master.</returns>
	/// <param name="itemID">アイテムID.</param>
	public static ItemMaster GetItemMaster(int itemID) {
		// Single-key lookup. Misses log a warning and give null, a pattern the following getters
		// repeat.
		if (itemMaster.ContainsKey(itemID)) {
			return itemMaster[itemID];
		}
		DWDebug.LogWarning("unknown item master. item_id={0}", itemID);
		return null;
	}

	/// <summary>
	/// 素材アイテムマスタ取得.
	/// </summary>
	/// <returns>The growth item master.</returns>
	/// <param name="itemID">アイテムID.</param>
	public static GrowthItemMaster GetGrowthItemMaster(int itemID) {
		if (growthItemMaster.ContainsKey(itemID)) {
			return growthItemMaster[itemID];
		}
		DWDebug.LogWarning("unknown growth item master. item_id={0}", itemID);
		return null;
	}

	/// <summary>
	/// ユニットマスタ取得.
	/// </summary>
	/// <returns>The unit master.</returns>
	/// <param name="itemID">オリジナルアイテムID.</param>
	public static UnitMaster GetUnitMaster(int itemID) {
		if (unitMaster.ContainsKey(itemID)) {
			return unitMaster[itemID];
		}
		DWDebug.LogWarning("unknown unit master. item_id={0}", itemID);
		return null;
	}

	/// <summary>
	/// ユニットレベルセットマスタ取得.
	/// </summary>
	/// <returns>The unit level set master.</returns>
	/// <param name="levelSetID">レベルセットID.</param>
	/// <param name="level">現在のレベル.</param>
	public static UnitLevelSetMaster GetUnitLevelSetMaster(int levelSetID, int level) {
		// Both keys must exist. A known set with a level that was never loaded still returns null.
		if (unitLevelSetMaster.ContainsKey(levelSetID) && unitLevelSetMaster[levelSetID].ContainsKey(level)) {
			return unitLevelSetMaster[levelSetID][level];
		}
		DWDebug.LogWarning("unknown unit level set master. level_set_id={0} level={1}", levelSetID, level);
		return null;
	}

	/// <summary>
	/// ユニット成長パターンマスタ取得.
	/// </summary>
	/// <returns>The unit growth pattern master.</returns>
	/// <param name="growthPatternID">成長パターンID.</param>
	/// <param name="paramType">パラメータタイプ.</param>
	public static GrowthPatternMaster GetUnitGrowthPatternMaster(int growthPatternID, int paramType) {
		if (unitGrowthPatternMaster.ContainsKey(growthPatternID) && unitGrowthPatternMaster[growthPatternID].ContainsKey(paramType)) {
			return unitGrowthPatternMaster[growthPatternID][paramType];
		}
		DWDebug.LogWarning("unknown unit growth pattern master. growth_pattern_id={0} param_type={1}", growthPatternID, paramType);
		return null;
	}

	/// <summary>
	/// ユニットレゾナンス効果増加レベル取得.
	/// </summary>
	/// <returns>The unit resonance effect add level.</returns>
	/// <param name="level">現在のレベル.</param>
	public static int GetUnitResonanceEffectAddLevel(int level) {
		// Scans in list order and keeps the last entry with target_level_from <= level. Example:
		// entries from 1, 10 and 20 adding 0, 1 and 2, with level 15, stop at 20 and return 1. A
		// level below the first entry leaves nothing selected, which warns and returns 0.
		ResonanceEffectMaster resonanceEffectMaster = null;
		foreach (ResonanceEffectMaster addMaster in unitResonanceEffectMaster) {
			if (addMaster.target_level_from > level) {
				break;
			}
			resonanceEffectMaster = addMaster;
		}
		if(resonanceEffectMaster == null) {
			DWDebug.LogWarning("unknown unit resonance effect master. level={0}", level);
			return 0;
		}
		return resonanceEffectMaster.add_level;
	}

	/// <summary>
	/// ユニット限界突破マスタ取得.
	/// </summary>
	/// <returns>The unit limit break master.</returns>
	/// <param name="limitbreakID">限界突破ID.</param>
	/// <param name="limitbreakCount">限界突破回数.</param>
	public static UnitLimitBreakMaster GetUnitLimitBreakMaster(int limitbreakID, int limitbreakCount) {
		if (unitLimitBreakMaster.ContainsKey(limitbreakID) && unitLimitBreakMaster[limitbreakID].ContainsKey(limitbreakCount)) {
			return unitLimitBreakMaster[limitbreakID][limitbreakCount];
		}
		DWDebug.LogWarning("unknown unit limitbreak master. limitbreak_id={0} limitbreak_count={1}", limitbreakID, limitbreakCount);
		return null;
	}

	/// <summary>
	/// ユニット装備カテゴリマスタ取得.
	/// </summary>
	/// <returns>The unit equip category master list.</returns>
	/// <param name="itemID">ユニットアイテムID.</param>
	/// <param name="limitbreakCount">限界突破回数.</param>
	public static List<UnitEquipCategoryMaster> GetUnitEquipCategoryMasterList(int itemID, int limitbreakCount) {
		// Returns the stored list, which already includes the categories of lower limit break
		// counts. A count with no own rows returns null.
		if (unitEquipCategoryMaster.ContainsKey(itemID) && unitEquipCategoryMaster[itemID].ContainsKey(limitbreakCount)) {
			return unitEquipCategoryMaster[itemID][limitbreakCount];
		}
		DWDebug.LogWarning("unknown unit equip category master. item_id={0} limitbreak_count={1}", itemID, limitbreakCount);
		return null;
	}

	/// <summary>
	/// ユニットボイスマスタ
	/// </summary>
	/// <returns>The unit voice master.</returns>
	/// <param name="itemID">itemID.</param>
	/// <param name="voiceID">voiceID.</param>
	public static UnitVoiceMaster GetUnitVoiceMaster(int itemID, int voiceID) {
		if (unitVoiceMaster.ContainsKey(itemID) && unitVoiceMaster[itemID].ContainsKey(voiceID)) {
			return unitVoiceMaster[itemID][voiceID];
		}
		DWDebug.LogWarning("unknown unit voice master. item_id={0} voice_id={1}", itemID, voiceID);
		return null;
	}

	/// <summary>
	/// ユニットボイスマスタから指定ボイスを取得
	/// </summary>
	/// <returns>The unit voice master list.</returns>
	/// <param name="voiceID">voice id.</param>
	public static List<UnitVoiceMaster> GetUnitVoiceMasterList(int voiceID) {
		// Collects the row with this voiceID from every unit that has one, in dictionary
		// enumeration order. It gives an empty list, with no warning, when no unit has it, and
		// null only before setup.
		if (unitVoiceMaster == null) {
			return null;
		}
		List<UnitVoiceMaster> returnMasters = new List<UnitVoiceMaster>(unitVoiceMaster.Count);
		foreach (var kv in unitVoiceMaster) {
			if (kv.Value.ContainsKey(voiceID)) {
				returnMasters.Add(kv.Value[voiceID]);
			}
		}
		return returnMasters;
	}

	/// <summary>
	/// ユニット親密度レベルマスタ取得
	/// </summary>
	/// <returns>The unit closeness level master.</returns>
	/// <param name="itemID">ユニットアイテムID.</param>
	/// <param name="level">レベル.</param>
	public static UnitClosenessLevelMaster GetUnitClosenessLevelMaster(int itemID, int level) {
		if (unitClosenessLevelMaster.ContainsKey(itemID) && unitClosenessLevelMaster[itemID].ContainsKey(level)) {
			return unitClosenessLevelMaster[itemID][level];
		}
		DWDebug.LogWarning("unknown unit voice master. item_id={0} level={1}", itemID, level);
		return null;
	}

	/// <summary>
	/// ユニット親密度レベルマスタから指定レベルを取得
	/// </summary>
	/// <returns>The unit closeness level master list.</returns>
	/// <param name="level">レベル.</param>
	public static List<UnitClosenessLevelMaster> GetUnitClosenessLevelMasterList(int level) {
		// Collects each unit's row at this closeness level. The result is empty, not null, when no
		// unit has that level.
		if (unitClosenessLevelMaster == null) {
			return null;
		}
		List<UnitClosenessLevelMaster> returnMasters = new List<UnitClosenessLevelMaster>(unitClosenessLevelMaster.Count);
		foreach (KeyValuePair<int, Dictionary<int, UnitClosenessLevelMaster>> kv in unitClosenessLevelMaster) {
			if (kv.Value.ContainsKey(level)) {
				returnMasters.Add(kv.Value[level]);
			}
		}
		return returnMasters;
	}

	/// <summary>
	/// 装備マスタ取得.
	/// </summary>
	/// <returns>The equip master.</returns>
	/// <param name="itemID">オリジナルアイテムID.</param>
	public static EquipMaster GetEquipMaster(int itemID) {
		if (equipMaster.ContainsKey(itemID)) {
			return equipMaster[itemID];
		}
		DWDebug.LogWarning("unknown equip master. item_id={0}", itemID);
		return null;
	}

	/// <summary>
	/// 装備レベルセットマスタ取得.
	/// </summary>
	/// <returns>The equip level set master.</returns>
	/// <param name="levelSetID">レベルセットID.</param>
	/// <param name="level">現在のレベル.</param>
	public static EquipLevelSetMaster GetEquipLevelSetMaster(int levelSetID, int level) {
		if (equipLevelSetMaster.ContainsKey(levelSetID) && equipLevelSetMaster[levelSetID].ContainsKey(level)) {
			return equipLevelSetMaster[levelSetID][level];
		}
		DWDebug.LogWarning("unknown equip level set master. level_set_id={0} level={1}", levelSetID, level);
		return null;
	}

	/// <summary>
	/// 経験値から装備レベルセットマスタ検索.
	/// </summary>
	/// <returns>The equip level set master.</returns>
	/// <param name="levelSetID">レベルセットID.</param>
	/// <param name="exp">経験値.</param>
	/// <param name="search_min_level">検索開始レベル.</param>
	/// <param name="search_max_level">検索終了レベル.</param>
	public static EquipLevelSetMaster GetEquipLevelSetMasterFromExp(int levelSetID, int exp, int search_min_level = 1, int search_max_level = 0) {
		// Walks upward from search_min_level while consecutive levels exist and keeps the last
		// level with exp_from <= exp. Example: levels 1, 2 and 3 with exp_from 0, 100 and 250, and
		// exp 180, stop at level 3 and return level 2. It returns null with a warning when the
		// start level is missing or its exp_from already exceeds exp.
		EquipLevelSetMaster levelSetMaster = null;
		if (equipLevelSetMaster.ContainsKey(levelSetID)) {
			for (int level = search_min_level; equipLevelSetMaster[levelSetID].ContainsKey(level); level++) {
				// A search_max_level of 0 means no upper bound. The walk also ends at the first
				// missing level.
				if (search_max_level != 0 && level > search_max_level) {
					break;
				}
				if (equipLevelSetMaster[levelSetID][level].exp_from > exp) {
					break;
				}
				levelSetMaster = equipLevelSetMaster[levelSetID][level];
			}
		}
		if (levelSetMaster == null) {
			DWDebug.LogWarning("unknown equip level set master. level_set_id={0} exp={1} search_min_level={2} search_max_level={3}", levelSetID, exp, search_min_level, search_max_level);
		}
		return levelSetMaster;
	}

	/// <summary>
	/// 装備成長パターンマスタ取得.
	/// </summary>
	/// <returns>The equip growth pattern master.</returns>
	/// <param name="growthPatternID">成長パターンID.</param>
	/// <param name="paramType">パラメータタイプ.</param>
	public static GrowthPatternMaster GetEquipGrowthPatternMaster(int growthPatternID, int paramType) {
		if (equipGrowthPatternMaster.ContainsKey(growthPatternID) && equipGrowthPatternMaster[growthPatternID].ContainsKey(paramType)) {
			return equipGrowthPatternMaster[growthPatternID][paramType];
		}
		DWDebug.LogWarning("unknown equip growth pattern master. growth_pattern_id={0} param_type={1}", growthPatternID, paramType);
		return null;
	}

	/// <summary>
	/// 装備レゾナンス効果増加レベル取得.
	/// </summary>
	/// <returns>The equip resonance effect add level.</returns>
	/// <param name="level">現在のレベル.</param>
	public static int GetEquipResonanceEffectAddLevel(int level) {
		ResonanceEffectMaster resonanceEffectMaster = null;
		// Same scan as the unit version, over the equip list, with the same ascending-order need.
		foreach (ResonanceEffectMaster addMaster in equipResonanceEffectMaster) {
			if (addMaster.target_level_from > level) {
				break;
			}
			resonanceEffectMaster = addMaster;
		}
		if(resonanceEffectMaster == null) {
			DWDebug.LogWarning("unknown equip resonance effect master. level={0}", level);
			return 0;
		}
		return resonanceEffectMaster.add_level;
	}

	/// <summary>
	/// 限界突破材料アイテムグループマスタ取得.
	/// </summary>
	/// <returns>The limit break material group master.</returns>
	/// <param name="groupID">グループID.</param>
	public static List<LimitBreakMaterialGroupMaster> GetLimitBreakMaterialGroupMasterList(int groupID) {
		// Returns the stored list of all rows for the group, not a copy.
		if (limitBreakMaterialGroupMaster.ContainsKey(groupID)) {
			return limitBreakMaterialGroupMaster[groupID];
		}
		DWDebug.LogWarning("unknown limitbreak material group master. limitbreak_material_group_id={0}", groupID);
		return null;
	}

	/// <summary>
	/// 進化材料アイテムグループマスタ取得.
	/// </summary>
	/// <returns>The evolve material group master.</returns>
	/// <param name="groupID">グループID.</param>
	public static List<EvolveMaterialGroupMaster> GetEvolveMaterialGroupMasterList(int groupID) {
		if (evolveMaterialGroupMaster.ContainsKey(groupID)) {
			return evolveMaterialGroupMaster[groupID];
		}
		DWDebug.LogWarning("unknown evolve material group master. evolve_material_group_id={0}", groupID);
		return null;
	}

	/// <summary>
	/// スキルマスタ取得.
	/// </summary>
	/// <returns>The skill master.</returns>
	/// <param name="skillID">スキルID.</param>
	public static SkillMaster GetSkillMaster(int skillID) {
		if (skillMaster.ContainsKey(skillID)) {
			return skillMaster[skillID];
		}
		DWDebug.LogWarning("unknown skill master. skill_id={0}", skillID);
		return null;
	}

	/// <summary>
	/// スキルレベルマスタ取得.
	/// </summary>
	/// <returns>The skill level master.</returns>
	/// <param name="skillID">スキルID.</param>
	/// <param name="level">現在のレベル.</param>
	public static SkillLevelMaster GetSkillLevelMaster(int skillID, int level) {
		if (skillLevelMaster.ContainsKey(skillID) && skillLevelMaster[skillID].ContainsKey(level)) {
			return skillLevelMaster[skillID][level];
		}
		DWDebug.LogWarning("unknown skill level master. skill_id={0} level={1}", skillID, level);
		return null;
	}

	/// <summary>
	/// スキルレベルマスタ一覧取得.
	/// </summary>
	/// <returns>The skill level master.</returns>
	/// <param name="skillID">スキルID</param>
	public static List<SkillLevelMaster> GetSkillLevelMasterList(int skillID) {
		// The skillID must have level rows. The indexer throws KeyNotFoundException otherwise,
		// unlike GetSkillLevelMaster, which warns and returns null. The list follows dictionary
		// enumeration order, not necessarily level order.
		if (skillLevelMaster == null) {
			return null;
		}
		List<SkillLevelMaster> returnSkillLevelList = new List<SkillLevelMaster>();
		foreach (var x in skillLevelMaster[skillID]) {
			returnSkillLevelList.Add(x.Value);
		}
		return returnSkillLevelList;
	}

	/// <summary>
	/// 特性マスタ取得.
	/// </summary>
	/// <returns>The trait master.</returns>
	/// <param name="traitID">特性ID.</param>
	public static List<BattleTraitMaster> GetTraitMaster(int traitID) {
		if (traitMaster.ContainsKey(traitID)) {
			return traitMaster[traitID];
		}
		DWDebug.LogWarning("unknown trait master. trait_id={0}", traitID);
		return null;
	}

	/// <summary>
	/// 特性マスタ取得.
	/// </summary>
	/// <returns>The trait master.</returns>
	public static Dictionary<int, List<BattleTraitMaster>> GetTraitMaster() {
		// Returns the whole stored dictionary, so changes by callers alter the table.
		return traitMaster;
	}

	/// <summary>
	/// カウントによるコンボ値と、コンボ倍率の対応表を取得する.
	/// </summary>
	/// <returns>The coefficient combo master.</returns>
	public static List<CoefficientComboMaster> GetCoefficientComboMaster()
	{
		return coefficientComboMaster;
	}

	/// <summary>
	/// コンボ値と、確率の対応表を取得する.
	/// </summary>
	/// <returns>The coefficient energy master.</returns>
	public static List<CoefficientEnergyMaster> GetCoefficientEnergyMaster()
	{
		return coefficientEnergyMaster;
	}

	/// <summary>
	/// Returns the stored list as is, or null before setup, like the other coefficient getters.
	/// </summary>
	public static List<CoefficientEnergyMaster> GetCoefficientEnergyAttackMaster()
	{
		return coefficientEnergyAttackMaster;
	}

	public static List<CoefficientComboMaster> GetCoefficientHealComboMaster()
	{
		return coefficientHealComboMaster;
	}

	public static List<CoefficientEnergyMaster> GetCoefficientHealEnergyMaster()
	{
		return coefficientHealEnergyMaster;
	}

	/// <summary>
	/// ロードして保存
	/// </summary>
	/// <returns>コルーチン.</returns>
	/// <param name="data">マスターデータ情報.</param>
	/// <param name="notifyAsync">進捗に合わせて非同期でコールバックを実行するかどうか</param>
	public static UnityEngine.Coroutine LoadAndSave(ResponseData_DownloadMasterData data, Action<float> progress = null, bool notifyAsync = false) {
		// With no data, or data whose version equals MasterVersion, nothing runs and null is
		// returned instead of a coroutine.
		if (data == null) {
			return null;
		}
		if (data.current_master_version == MasterVersion) {
			return null;
		}
		// The resource version is read here, on the calling thread, and passed in, so the worker
		// filters asset bundles by that captured value.
		int resourceVer = ApplicationSetting.ResourceVersion;
		Task task;
		// StartCoroutineAsync runs the enumerator on a background thread and hands back a Task.
		// The returned coroutine waits on task.Wait(), so a caller yielding it resumes only after
		// the whole save has finished.
		DWSystem.Instance.StartCoroutineAsync(LoadAndSaveAsync(data, progress, notifyAsync, resourceVer), out task);
		return DWSystem.Instance.StartCoroutine(task.Wait());
	}

	/// <summary>
	/// ロードしてキャッシュを作成
	/// </summary>
	/// <returns>コルーチン.</returns>
	private static IEnumerator LoadAndSaveAsync(ResponseData_DownloadMasterData data, Action<float> progress, bool notifyAsync, int resourceVer) {
		// This stays null on success. Any message here stops the loop, skips the commit and
		// triggers the cleanup at the end.
		string error = null;
		// The tables are replaced before any file is written, so a later cache failure leaves the
		// new tables in memory.
		SetupAsync(data, resourceVer);

		// JumpToUnity moves to the main thread for save-data access and the cache path. JumpBack
		// then returns to the background thread for packing and file writes.
		yield return Ninja.JumpToUnity;
		string masterCacheDir = GetMasterCacheDirectory();
		if (!SaveDataAccessor<SDMasterCache>.IsLoaded) {
			SaveDataAccessor<SDMasterCache>.Load();
		}
		// A copy of the file list, so entries added below reach the save data only in the commit
		// step after the loop.
		List<SDMasterCache.MasterDataFile> masterFiles = new List<SDMasterCache.MasterDataFile>(SaveDataAccessor<SDMasterCache>.Data.files);
		yield return Ninja.JumpBack;

		ObjectPacker packer = new ObjectPacker();
		// When a progress callback is given and notifyAsync is false, each callback hops to the
		// main thread. With notifyAsync true, it runs on the background thread.
		bool needJump = progress != null && !notifyAsync;
		// Each public field declared on the response type is one master table that is cached as
		// its own file.
		FieldInfo[] fields = typeof(ResponseData_DownloadMasterData).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
		for (int i = 0, count = fields.Length; i < count; i++) {
			try {
				var field = fields[i];
				// The version is stored in SDMasterCache.version, not as a file.
				if ("current_master_version" == field.Name) {
					continue;
				}
				object fieldValue = field.GetValue(data);
				// Null fields are skipped, so their existing file entries and files stay. The
				// cache keeps data from earlier downloads for tables this response left out.
				if (fieldValue == null) {
					continue;
				}
				// A field already in the cache reuses its filename, so the new data overwrites the
				// old file. A new field gets a GUID in "N" format, 32 hex digits, uppercased.
				var file = masterFiles.Find(x => x.name == field.Name);
				if (file == null) {
					file = new SDMasterCache.MasterDataFile();
					file.name = field.Name;
					file.filename = Guid.NewGuid().ToString("N").ToUpper();
					masterFiles.Add(file);
				}
				// The data is MsgPack-packed and then compressed. LoadFromCacheAsync decompresses
				// and unpacks in the reverse order.
				byte[] binary = packer.Pack(fieldValue);
				binary = AppHttpRequest.Compress(binary);
				string filename = System.IO.Path.Combine(masterCacheDir, file.filename);
				FileAccessor.SaveBytes(filename, binary);
			} catch (Exception e) {
				error = e.Message;
			}
			if (!string.IsNullOrEmpty(error)) {
				break;
			}
			if (needJump) {
				yield return Ninja.JumpToUnity;
			}
			if (progress != null) {
				// Reports i/count before this field's share is counted. Example: with count 40,
				// the first field reports 0 and the last reports 39/40. Fields skipped by continue
				// report nothing. The final 1 is sent after the loop.
				progress((i / (float)count));
			}
			if (needJump) {
				yield return Ninja.JumpBack;
			}
		}

		yield return Ninja.JumpToUnity;
		if (progress != null) {
			progress(1);
		}
		// The version and file list are written together and only on success, so the saved record
		// matches the files written.
		if (string.IsNullOrEmpty(error)) {
			SaveDataAccessor<SDMasterCache>.Data.version = data.current_master_version;
			SaveDataAccessor<SDMasterCache>.Data.files = masterFiles;
			if (!SaveDataAccessor<SDMasterCache>.Save()) {
				error = SaveDataAccessor<SDMasterCache>.LastExceptionMessage;
			}
		}

		// On failure, removes the save-data record and the whole cache directory, so a later
		// LoadFromCache finds no half-written cache.
		if (!string.IsNullOrEmpty(error)) {
			// エラーなら途中まで作ったキャッシュを削除しておく
			try {
				SaveDataAccessor<SDMasterCache>.Delete();
				if (Directory.Exists(masterCacheDir)) {
					Directory.Delete(masterCacheDir, true);
				}
			} catch (Exception e) {
				error = e.Message;
			}
			DWDebug.LogWarning("failed save master data cache. " + error);
		}
	}

	/// <summary>
	/// キャッシュから読み込む
	/// </summary>
	/// <returns>The from cache.</returns>
	public static UnityEngine.Coroutine LoadFromCache() {
		// Uses the same threading as LoadAndSave: a background coroutine with a main-thread
		// waiter.
		Task task;
		DWSystem.Instance.StartCoroutineAsync(LoadFromCacheAsync(), out task);
		return DWSystem.Instance.StartCoroutine(task.Wait());
	}

	/// <summary>
	/// 非同期でキャッシュから読み込む
	/// </summary>
	private static IEnumerator LoadFromCacheAsync() {
		// Reads the cache record on the main thread, then does file reads and unpacking in the
		// background.
		yield return Ninja.JumpToUnity;
		string masterCacheDir = GetMasterCacheDirectory();
		if (!SaveDataAccessor<SDMasterCache>.IsLoaded) {
			SaveDataAccessor<SDMasterCache>.Load();
		}
		SDMasterCache cache = SaveDataAccessor<SDMasterCache>.Data;
		int resourceVer = ApplicationSetting.ResourceVersion;
		yield return Ninja.JumpBack;

		string error = null;
		ObjectPacker packer = new ObjectPacker();
		ResponseData_DownloadMasterData response = new ResponseData_DownloadMasterData();
		// MasterVersion becomes the saved version once SetupAsync runs on this response.
		response.current_master_version = cache.version;
		try {
			// A single 1024-byte work buffer is reused for every Decompress call in this load.
			byte[] decompressWorkBuffer = new byte[1024];
			Type t = typeof(ResponseData_DownloadMasterData);
			foreach (SDMasterCache.MasterDataFile file in cache.files) {
				// Entries whose name matches no public response field are skipped, without failing
				// the load.
				FieldInfo field = t.GetField(file.name);
				if (field == null) {
					continue;
				}
				string filename = Path.Combine(masterCacheDir, file.filename);
				byte[] binary = FileAccessor.LoadBytes(filename);
				binary = AppHttpRequest.Decompress(binary, decompressWorkBuffer);
				object fieldValue = packer.Unpack(field.FieldType, binary);
				field.SetValue(response, fieldValue);
			}
		} catch(Exception e) {
			// A failure on any file discards the whole response, so SetupAsync never sees a partly
			// filled one. The existing tables stay as they were.
			response = null;
			error = e.Message;
		}
		if (response != null) {
			SetupAsync(response, resourceVer);
		}

		// Cleanup returns to the main thread before deleting the record and the directory.
		if (!string.IsNullOrEmpty(error)) {
			yield return Ninja.JumpToUnity;
			// エラーならキャッシュを削除しておく
			SaveDataAccessor<SDMasterCache>.Delete();
			if (Directory.Exists(masterCacheDir)) {
				Directory.Delete(masterCacheDir, true);
			}
			DWDebug.LogWarning("failed load master data from cache. " + error);
		}
	}

	/// <summary>
	/// キャッシュを削除する
	/// </summary>
	public static void ClearCache() {
		// Removes the files and the record and resets MasterVersion to 0, so a later LoadAndSave
		// with a nonzero version proceeds. The tables already in memory are not cleared.
		string masterCacheDir = GetMasterCacheDirectory();
		if (Directory.Exists(masterCacheDir)) {
			Directory.Delete(masterCacheDir, true);
		}
		SaveDataAccessor<SDMasterCache>.Delete();
		MasterVersion = 0;
	}

	/// <summary>
	/// ファイルの保存先を取得
	/// </summary>
	/// <returns>The master cache directory.</returns>
	private static string GetMasterCacheDirectory() {
		// The path is CachePath, then SaveDataSetting.Directory when that is set, then "mm".
		string directory = FileAccessor.CachePath;
		if (!string.IsNullOrEmpty(SaveDataSetting.Directory)) {
			directory = Path.Combine(directory, SaveDataSetting.Directory);
		}
		return Path.Combine(directory, "mm");
	}

	/// <summary>
	/// マスタデータの加工
	/// </summary>
	/// <param name="data">マスターデータ情報.</param>
	/// <param name="resourceVersion">リソースバージョン.</param>
	private static void SetupAsync(ResponseData_DownloadMasterData data, int resourceVersion) {
		// Runs on the background thread in both callers. Each block below rebuilds its table only
		// when its source array is non-null.
		if (data == null) {
			return;
		}

		// With duplicate names, the later row overwrites the earlier one.
		if (data.constant != null) {
			constantMaster = new Dictionary<string, ConstantMaster>(data.constant.Length);
			foreach (var master in data.constant) {
				constantMaster[master.name] = master;
			}
		}
		// Only the asset_bundle_android array feeds the asset bundle tables here.
		AssetBundleMaster[] assetBundleMasters = data.asset_bundle_android;
		if (assetBundleMasters != null) {
			assetBundleMaster = new Dictionary<string, AssetData>();
			// The manifest is reset so it reflects only this data set.
			assetBundleManifestMaster = null;
			tutorialAssetBundleMasterList = new List<AssetData>();
			foreach (var master in assetBundleMasters)
			{
				// Entries built for any other resource version are dropped.
				if(resourceVersion == master.version)
				{
					// Each entry's data string is JSON, parsed into AssetData with LitJson.
					AssetData assetData = JsonMapper.ToObject<AssetData>(master.data);
					if (master.type == (int)AssetBundleMasterType.Normal)
					{
						// Dictionary.Add throws ArgumentException if two matching Normal entries
						// share a BundleName.
						assetBundleMaster.Add(assetData.BundleName, assetData);
						if (assetData.AssetType == AssetData.Type.AssetBundleManifest)
						{
							assetBundleManifestMaster = assetData;
						}
					}
					else if (master.type == (int)AssetBundleMasterType.Tutorial)
					{
						tutorialAssetBundleMasterList.Add(assetData);
					}
				}
			}
		}

		if (data.item != null) {
			itemMaster = new Dictionary<int, ItemMaster>(data.item.Length);
			foreach (var master in data.item) {
				itemMaster[master.item_id] = master;
			}
		}
		// Growth items copy shared fields from itemMaster, so the item table, from this data or an
		// earlier run, must exist first.
		if (data.growth_item != null) {
			growthItemMaster = new Dictionary<int, GrowthItemMaster>(data.growth_item.Length);
			foreach (var master in data.growth_item) {
				var dst = master;
				// T is a class, so SetItemMaster fills the fields on this same row object.
				SetItemMaster(master.item_id, ref dst);
				growthItemMaster[master.item_id] = dst;
			}
		} else if(data.item != null) {
			// The loop iterates a copy, so the writes back into growthItemMaster do not alter the
			// dictionary being enumerated.
			Dictionary<int, GrowthItemMaster> back = new Dictionary<int, GrowthItemMaster>(growthItemMaster);
			foreach(KeyValuePair<int, GrowthItemMaster> kv in back) {
				var dst = kv.Value;
				SetItemMaster(dst.item_id, ref dst);
				growthItemMaster[dst.item_id] = dst;
			}
		}
		if (data.unit != null) {
			unitMaster = new Dictionary<int, UnitMaster>(data.unit.Length);
			foreach (var master in data.unit) {
				var dst = master;
				SetItemMaster(master.item_id, ref dst);
				unitMaster[master.item_id] = dst;
			}
		} else if (data.item != null) {
			// Same refresh as for growth items, and it likewise needs an earlier unitMaster.
			Dictionary<int, UnitMaster> back = new Dictionary<int, UnitMaster>(unitMaster);
			foreach (KeyValuePair<int, UnitMaster> kv in back) {
				var dst = kv.Value;
				SetItemMaster(dst.item_id, ref dst);
				unitMaster[dst.item_id] = dst;
			}
		}
		if (data.unit_level_set != null) {
			unitLevelSetMaster = new Dictionary<int, Dictionary<int, UnitLevelSetMaster>>();
			// Rows must arrive sorted by set and level. Each row takes the next row's exp_from as
			// its exp_to when the next row is the following level of the same set. Example: level
			// 3 with exp_from 200, followed by level 4 with exp_from 350, gives level 3 an exp_to
			// of 350.
			int count = data.unit_level_set.Length;
			for (int i = 0; i < count; i++) {
				var dst = data.unit_level_set[i];
				var next = i + 1 < count ? data.unit_level_set[i + 1] : null;
				if (next != null && dst.level_set_id == next.level_set_id && (dst.level + 1) == next.level) {
					dst.exp_to = next.exp_from;
				}
				if (unitLevelSetMaster.ContainsKey(dst.level_set_id)) {
					// A repeated set and level overwrites the earlier row.
					unitLevelSetMaster[dst.level_set_id][dst.level] = dst;
				} else {
					Dictionary<int, UnitLevelSetMaster> levelSetMaster = new Dictionary<int, UnitLevelSetMaster>();
					levelSetMaster[dst.level] = dst;
					unitLevelSetMaster.Add(dst.level_set_id, levelSetMaster);
				}
			}
		}
		if (data.unit_growth_pattern != null) {
			unitGrowthPatternMaster = new Dictionary<int, Dictionary<int, GrowthPatternMaster>>();
			int count = data.unit_growth_pattern.Length;
			for (int i = 0; i < count; i++) {
				var master = data.unit_growth_pattern[i];
				if (unitGrowthPatternMaster.ContainsKey(master.growth_pattern_id)) {
					unitGrowthPatternMaster[master.growth_pattern_id][master.param_type] = master;
				} else {
					Dictionary<int, GrowthPatternMaster> growthPatternMaster = new Dictionary<int, GrowthPatternMaster>();
					growthPatternMaster[master.param_type] = master;
					unitGrowthPatternMaster.Add(master.growth_pattern_id, growthPatternMaster);
				}
			}
		}
		// Source order is kept, because the resonance getters stop at the first entry above the
		// level.
		if (data.unit_resonance_effect != null) {
			unitResonanceEffectMaster = new List<ResonanceEffectMaster>();
			foreach (var master in data.unit_resonance_effect) {
				unitResonanceEffectMaster.Add(master);
			}
		}
		if (data.unit_limitbreak != null) {
			unitLimitBreakMaster = new Dictionary<int, Dictionary<int, UnitLimitBreakMaster>>();
			foreach (var master in data.unit_limitbreak) {
				if (unitLimitBreakMaster.ContainsKey(master.limitbreak_id)) {
					unitLimitBreakMaster[master.limitbreak_id][master.limitbreak_count] = master;
				} else {
					Dictionary<int, UnitLimitBreakMaster> limitbreakMaster = new Dictionary<int, UnitLimitBreakMaster>();
					limitbreakMaster[master.limitbreak_count] = master;
					unitLimitBreakMaster.Add(master.limitbreak_id, limitbreakMaster);
				}
			}
		}
		if (data.unit_equip_category != null) {
			// The minimum and maximum limit break counts over all rows, not per item. The value
			// 999999 only starts the minimum search.
			int limitbreakFirst = 999999;
			int limitbreakLast = -1;
			unitEquipCategoryMaster = new Dictionary<int, Dictionary<int, List<UnitEquipCategoryMaster>>>();
			foreach (var master in data.unit_equip_category) {
				int itemID = master.item_id;
				int limitbreakCount = master.limitbreak_count;
				if (limitbreakCount < limitbreakFirst) {
					limitbreakFirst = limitbreakCount;
				}
				if (limitbreakCount > limitbreakLast) {
					limitbreakLast = limitbreakCount;
				}
				if(unitEquipCategoryMaster.ContainsKey(itemID) == false) {
					Dictionary<int, List<UnitEquipCategoryMaster>> temp = new Dictionary<int, List<UnitEquipCategoryMaster>>();
					unitEquipCategoryMaster.Add(itemID, temp);
				}
				if (unitEquipCategoryMaster[itemID].ContainsKey(limitbreakCount)) {
					unitEquipCategoryMaster[itemID][limitbreakCount].Add(master);
				} else {
					List<UnitEquipCategoryMaster> temp = new List<UnitEquipCategoryMaster>();
					temp.Add(master);
					unitEquipCategoryMaster[itemID][limitbreakCount] = temp;
				}
			}
			// 限界突破回数0回で無くても、使用できるカテゴリは0回設定を使用する、使用できるものはリストに追加する
			foreach (var kv in unitEquipCategoryMaster) {
				for (int i = limitbreakLast; i > limitbreakFirst; i--) {
					if (kv.Value.ContainsKey(i)) {
						for (int j = (i - 1); j >= limitbreakFirst; j--) {
							if (kv.Value.ContainsKey(j)) {
								kv.Value[i].AddRange(kv.Value[j]);
							}
						}
					}
				}
			}
		}

		if (data.unit_voice != null) {
			unitVoiceMaster = new Dictionary<int, Dictionary<int, global::UnitVoiceMaster>>();
			foreach (global::UnitVoiceMaster master in data.unit_voice) {
				if (unitVoiceMaster.ContainsKey(master.item_id)) {
					unitVoiceMaster[master.item_id][master.voice_id] = master;
				} else {
					Dictionary<int, global::UnitVoiceMaster> voiceMaster = new Dictionary<int, global::UnitVoiceMaster>();
					voiceMaster[master.voice_id] = master;
					unitVoiceMaster.Add(master.item_id, voiceMaster);
				}
			}
		}

		if (data.unit_closeness_level != null) {
			unitClosenessLevelMaster = new Dictionary<int, Dictionary<int, UnitClosenessLevelMaster>>();
			int count = data.unit_closeness_level.Length;
			for (int i = 0; i < count; i++) {
				var dst = data.unit_closeness_level[i];
				var next = i + 1 < count ? data.unit_closeness_level[i + 1] : null;
				// Rows must be sorted by item and level. point_to takes the next closeness level's
				// point_from, as exp_to does for level sets.
				if (next != null && dst.item_id == next.item_id && (dst.closeness_level + 1) == next.closeness_level) {
					dst.point_to = next.point_from;
				}
				if (unitClosenessLevelMaster.ContainsKey(dst.item_id)) {
					unitClosenessLevelMaster[dst.item_id][dst.closeness_level] = dst;
				} else {
					Dictionary<int, UnitClosenessLevelMaster> temp = new Dictionary<int, UnitClosenessLevelMaster>();
					temp[dst.closeness_level] = dst;
					unitClosenessLevelMaster.Add(dst.item_id, temp);
				}
			}
		}

		if (data.equip != null) {
			equipMaster = new Dictionary<int, EquipMaster>(data.equip.Length);
			foreach (var master in data.equip) {
				var dst = master;
				// Equip rows receive the shared item fields, which need itemMaster.
				SetItemMaster(master.item_id, ref dst);
				equipMaster[master.item_id] = dst;
			}
		} else if (data.item != null) {
			// Refreshes existing equip rows from new item data. It needs an equipMaster from an
			// earlier setup.
			Dictionary<int, EquipMaster> back = new Dictionary<int, EquipMaster>(equipMaster);
			foreach (KeyValuePair<int, EquipMaster> kv in back) {
				var dst = kv.Value;
				SetItemMaster(dst.item_id, ref dst);
				equipMaster[dst.item_id] = dst;
			}
		}
		if (data.equip_level_set != null) {
			equipLevelSetMaster = new Dictionary<int, Dictionary<int, EquipLevelSetMaster>>();
			int count = data.equip_level_set.Length;
			for (int i = 0; i < count; i++) {
				var dst = data.equip_level_set[i];
				var next = i + 1 < count ? data.equip_level_set[i + 1] : null;
				// Same exp_to derivation as for unit level sets, so equip rows must be sorted too.
				if (next != null && dst.level_set_id == next.level_set_id && (dst.level + 1) == next.level) {
					dst.exp_to = next.exp_from;
				}
				if (equipLevelSetMaster.ContainsKey(dst.level_set_id)) {
					equipLevelSetMaster[dst.level_set_id][dst.level] = dst;
				} else {
					Dictionary<int, EquipLevelSetMaster> levelSetMaster = new Dictionary<int, EquipLevelSetMaster>();
					levelSetMaster[dst.level] = dst;
					equipLevelSetMaster.Add(dst.level_set_id, levelSetMaster);
				}
			}
		}
		if (data.equip_growth_pattern != null) {
			equipGrowthPatternMaster = new Dictionary<int, Dictionary<int, GrowthPatternMaster>>();
			int count = data.equip_growth_pattern.Length;
			for (int i = 0; i < count; i++) {
				var master = data.equip_growth_pattern[i];
				if (equipGrowthPatternMaster.ContainsKey(master.growth_pattern_id)) {
					equipGrowthPatternMaster[master.growth_pattern_id][master.param_type] = master;
				} else {
					Dictionary<int, GrowthPatternMaster> growthPatternMaster = new Dictionary<int, GrowthPatternMaster>();
					growthPatternMaster[master.param_type] = master;
					equipGrowthPatternMaster.Add(master.growth_pattern_id, growthPatternMaster);
				}
			}
		}
		if (data.equip_resonance_effect != null) {
			equipResonanceEffectMaster = new List<ResonanceEffectMaster>();
			foreach (var master in data.equip_resonance_effect) {
				equipResonanceEffectMaster.Add(master);
			}
		}
		if (data.limitbreak_material_group != null) {
			limitBreakMaterialGroupMaster = new Dictionary<int, List<LimitBreakMaterialGroupMaster>>();
			// Rows with the same group id are appended in source order.
			foreach (var master in data.limitbreak_material_group) {
				int groupID = master.limitbreak_material_group_id;
				if (limitBreakMaterialGroupMaster.ContainsKey(groupID)) {
					limitBreakMaterialGroupMaster[groupID].Add(master);
				} else {
					List<LimitBreakMaterialGroupMaster> materialGroupMaster = new List<LimitBreakMaterialGroupMaster>();
					materialGroupMaster.Add(master);
					limitBreakMaterialGroupMaster.Add(groupID, materialGroupMaster);
				}
			}
		}
		if (data.evolve_material_group != null) {
			evolveMaterialGroupMaster = new Dictionary<int, List<EvolveMaterialGroupMaster>>();
			foreach (var master in data.evolve_material_group) {
				int groupID = master.evolve_material_group_id;
				if (evolveMaterialGroupMaster.ContainsKey(groupID)) {
					evolveMaterialGroupMaster[groupID].Add(master);
				} else {
					List<EvolveMaterialGroupMaster> materialGroupMaster = new List<EvolveMaterialGroupMaster>();
					materialGroupMaster.Add(master);
					evolveMaterialGroupMaster.Add(groupID, materialGroupMaster);
				}
			}
		}
		if (data.skill != null) {
			skillMaster = new Dictionary<int, SkillMaster>(data.skill.Length);
			foreach (var master in data.skill) {
				skillMaster[master.skill_id] = master;
			}
		}
		if (data.skill_level != null) {
			skillLevelMaster = new Dictionary<int, Dictionary<int, SkillLevelMaster>>();
			int count = data.skill_level.Length;
			for (int i = 0; i < count; i++) {
				var master = data.skill_level[i];
				if (skillLevelMaster.ContainsKey(master.skill_id)) {
					// A repeated skill and level overwrites the earlier row.
					skillLevelMaster[master.skill_id][master.level] = master;
				} else {
					Dictionary<int, SkillLevelMaster> dict = new Dictionary<int, SkillLevelMaster>();
					dict[master.level] = master;
					skillLevelMaster.Add(master.skill_id, dict);
				}
			}
		}
		if (data.trait_master != null) {
			traitMaster = new Dictionary<int, List<BattleTraitMaster>>();
			// Rows sharing a trait id are kept together in source order.
			foreach (var master in data.trait_master) {
				int traitID = master.trait_id;
				if (traitMaster.ContainsKey(traitID)) {
					traitMaster[traitID].Add(master);
				} else {
					List<BattleTraitMaster> dest = new List<BattleTraitMaster>();
					dest.Add(master);
					traitMaster.Add(traitID, dest);
				}
			}
		}
		// Coefficient tables are copied into new lists with source order unchanged.
		if (data.coefficient_combo != null) {
			coefficientComboMaster = new List<CoefficientComboMaster>();
			foreach (var master in data.coefficient_combo) {
				coefficientComboMaster.Add(master);
			}
		}
		if (data.coefficient_energy != null) {
			coefficientEnergyMaster = new List<CoefficientEnergyMaster>();
			foreach (var master in data.coefficient_energy) {
				coefficientEnergyMaster.Add(master);
			}
		}
		if (data.coefficient_energy_attack != null) {
			coefficientEnergyAttackMaster = new List<CoefficientEnergyMaster>();
			foreach (var master in data.coefficient_energy_attack) {
				coefficientEnergyAttackMaster.Add(master);
			}
		}
		if (data.coefficient_heal_combo != null) {
			coefficientHealComboMaster = new List<CoefficientComboMaster>();
			foreach (var master in data.coefficient_heal_combo) {
				coefficientHealComboMaster.Add(master);
			}
		}
		if (data.coefficient_heal_energy != null) {
			coefficientHealEnergyMaster = new List<CoefficientEnergyMaster>();
			foreach (var master in data.coefficient_heal_energy) {
				coefficientHealEnergyMaster.Add(master);
			}
		}
		// The version is set last, even when this data replaced only some tables.
		MasterVersion = data.current_master_version;
	}

	/// <summary>
	///  item_idのないデータにコピー
	/// </summary>
	private static void SetItemMaster<T>(int itemID, ref T dst) where T : ItemMaster {
		// Copies seven shared fields from the itemMaster row with this id onto dst. An unknown id
		// leaves dst unchanged and logs a warning. itemMaster must already be built.
		if (itemMaster.ContainsKey(itemID)) {
			ItemMaster src = itemMaster[itemID];
			dst.item_id = src.item_id;
			dst.name = src.name;
			dst.category = src.category;
			dst.rarity = src.rarity;
			dst.description = src.description;
			dst.resource = src.resource;
			dst.num_max = src.num_max;
		} else {
			DWDebug.LogWarning("item_id={0}のマスタデータが見つかりません。", itemID);
		}
	}
}
