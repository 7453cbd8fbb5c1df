/// <summary>
/// Carries a current master version number and one array for each master table, covering constants,
/// items, growth items, units, equipment, material groups, skills, battle traits, coefficients and
/// asset bundles. Some element types fill more than one array: GrowthPatternMaster and
/// ResonanceEffectMaster each appear once for units and once for equipment, CoefficientComboMaster
/// and CoefficientEnergyMaster cover both plain and heal variants, and AssetBundleMaster is held in
/// separate android and ios arrays.
/// </summary>
public class ResponseData_DownloadMasterData : ResponseData_Base
{
	public int current_master_version;

	public ConstantMaster[] constant;

	public ItemMaster[] item;

	public GrowthItemMaster[] growth_item;

	public UnitMaster[] unit;

	public UnitLevelSetMaster[] unit_level_set;

	public GrowthPatternMaster[] unit_growth_pattern;

	public ResonanceEffectMaster[] unit_resonance_effect;

	public UnitLimitBreakMaster[] unit_limitbreak;

	public UnitEquipCategoryMaster[] unit_equip_category;

	public UnitVoiceMaster[] unit_voice;

	public UnitClosenessLevelMaster[] unit_closeness_level;

	public EquipMaster[] equip;

	public EquipLevelSetMaster[] equip_level_set;

	public GrowthPatternMaster[] equip_growth_pattern;

	public ResonanceEffectMaster[] equip_resonance_effect;

	public LimitBreakMaterialGroupMaster[] limitbreak_material_group;

	public EvolveMaterialGroupMaster[] evolve_material_group;

	public SkillMaster[] skill;

	public SkillLevelMaster[] skill_level;

	public BattleTraitMaster[] trait_master;

	public CoefficientComboMaster[] coefficient_combo;

	public CoefficientEnergyMaster[] coefficient_energy;

	public CoefficientEnergyMaster[] coefficient_energy_attack;

	public CoefficientComboMaster[] coefficient_heal_combo;

	public CoefficientEnergyMaster[] coefficient_heal_energy;

	public AssetBundleMaster[] asset_bundle_android;

	public AssetBundleMaster[] asset_bundle_ios;
}
