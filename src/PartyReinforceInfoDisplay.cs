/*
 * Previews what reinforcing a base equipment with a set of material equipment would produce, and
 * writes that preview to optional labels, an icon and an exp gauge. SetData sums the material exp,
 * the cost and the highest rarity. It then copies the base's inventory data into a fresh record,
 * adds the exp to it and resolves the resulting level from the level-set master, capped at the
 * equipment's max level. That record is wrapped in a temporary EquipData, and the cost, rarity,
 * preview and cap flag stay in fields that callers read through the properties after SetData. The
 * icon reference arrives through a link-prefab callback; until it does, SetData skips the icon.
 */
using UnityEngine;
using VelveRix;

public class PartyReinforceInfoDisplay : DWBehaviour
{
    /// <summary>装備アイコン</summary>
    [SerializeField, DisplayName("装備アイコン(Link)")]
    private CmnItemIcon m_ItemIcon;
    /// <summary>装備名ラベル</summary>
    [SerializeField, DisplayName("装備名ラベル")]
    private UILabel m_NameLabel;
    /// <summary>レベルラベル</summary>
    [SerializeField, DisplayName("レベルラベル"), BeginGroup("レベル・経験値")]
    private UILabel m_LevelLabel;
    /// <summary>経験値ゲージ</summary>
    [SerializeField, DisplayName("経験値ゲージ")]
    private CmnGaugeGroup m_ExpGauge;
    /// <summary>獲得経験値ラベル</summary>
    [SerializeField, DisplayName("獲得経験値Textラベル")]
    private UILabel m_ExpTextLabel;
    /// <summary>獲得経験値ラベル</summary>
    [SerializeField, DisplayName("獲得経験値ラベル")]
    private UILabel m_Exp;
    /// <summary>NEXTラベル</summary>
    [EndGroup, SerializeField, DisplayName("NEXTラベル")]
    private UILabel m_ExpNextLabel;
    /// <summary>スキルLvラベル</summary>
    [SerializeField, DisplayName("スキルLvテキスト")]
    private UILabel m_SkillLvText;
    /// <summary>スキルLv値</summary>
    [SerializeField, DisplayName("スキルLv値")]
    private UILabel m_SkillLvValue;
    /// <summary>スキルアップラベル</summary>
    [SerializeField, DisplayName("スキルアップラベル")]
    private UILabel m_SkillUpLabel;
    /// <summary>費用ラベル</summary>
    [SerializeField, DisplayName("費用Textラベル")]
    private UILabel m_CostTextLabel;
    /// <summary>費用ラベル</summary>
    [SerializeField, DisplayName("費用ラベル")]
    private UILabel m_CostLabel;

    /// <summary>ベース装備</summary>
    private EquipData m_BaseEquip;
    /// <summary>素材装備</summary>
    private EquipData[] m_MaterialEquipList;
    /// <summary>作成用装備データ</summary>
    private EquipData m_TmpEquipData;
    /// <summary>最大レアリティ</summary>
    private int m_MaxRarity;
    /// <summary>費用</summary>
    private int m_cost;
    /// <summary>想定レベル上限到達か</summary>
    private bool m_IsExpectLevelMax;

    /// <summary>
    /// Preview equipment built by the last SetData call; null before the first call.
    /// </summary>
    public EquipData TmpEquipData
    {
        get { return m_TmpEquipData; }
    }
    /// <summary>
    /// Highest material rarity from the last SetData call; 0 when no materials were passed.
    /// </summary>
    public int MaxRarity
    {
        get { return m_MaxRarity; }
    }
    /// <summary>
    /// Sum of material_cost_money over the materials of the last SetData call.
    /// </summary>
    public int Cost
    {
        get { return m_cost; }
    }

    /// <summary>
    /// True when the materials of the last SetData call bring the base to or past its max level;
    /// the material selection screen reads it to decide which items stay pickable.
    /// </summary>
    public bool IsExpectLevelMax
    {
        get { return m_IsExpectLevelMax; }
    }

    /// <summary>
    /// 装備データセット
    /// </summary>
    public void SetData(EquipData _base, EquipData[] _material_list)
    {
        // Rarity and cost are reset on every call, so each call recomputes from the given list
        // alone instead of accumulating across calls.
        m_BaseEquip         = _base;
        m_MaterialEquipList = _material_list;
        m_MaxRarity = 0;
        m_cost      = 0;
        int add_exp = 0;
        bool skill_lv_up = false;
        // A null list leaves exp, cost and rarity at 0, so the preview shows the base's current
        // level and exp unchanged.
        if (m_MaterialEquipList != null)
        {
            foreach (var material in m_MaterialEquipList)
            {
                // 最大レアリティ取得
                if (material.Master.rarity > m_MaxRarity)
                {
                    m_MaxRarity = material.Master.rarity;
                }
                // 強化経験値加算
                if (m_BaseEquip.Master.category == material.Master.category)
                {
                    // 同種カテゴリは特別
                    int pct = 100;
                    // Only a material of the same category as the base gets its exp scaled by a
                    // percentage from the constant master; a shared category outside the three
                    // cases keeps pct at 100, which leaves the exp unscaled.
                    switch (m_BaseEquip.Master.category)
                    {
                    case 501://装備種別無=0、武器装備=501、防具装備=502、アクセサリ装備=503）
                        pct = MasterDataManager.GetConstantMaster<int>("equip_reinforce_weapon");
                        break;
                    case 502://装備種別無=0、武器装備=501、防具装備=502、アクセサリ装備=503）
                        pct = MasterDataManager.GetConstantMaster<int>("equip_reinforce_protector");
                        break;
                    case 503://装備種別無=0、武器装備=501、防具装備=502、アクセサリ装備=503）
                        pct = MasterDataManager.GetConstantMaster<int>("equip_reinforce_accessory");
                        break;
                    }
                    // Rounded up: 15 exp at 150% gives 23.
                    add_exp += Mathf.CeilToInt(material.LevelSetMaster.material_exp * pct / 100f);
                }
                else
                {
                    // A material of another category gives its material_exp with no scaling.
                    add_exp += material.LevelSetMaster.material_exp;

                }
                // 費用算出
                m_cost += material.LevelSetMaster.material_cost_money;
                // スキルレベル
                if (m_BaseEquip.Master.normal_skill_id != 0 &&
                    m_BaseEquip.Master.normal_skill_id == material.Master.normal_skill_id)
                {
                    // Set when at least one material shares the base's normal skill; a base with
                    // skill id 0 never sets it.
                    skill_lv_up = true;
                }
            }
        }

        // 仮の増加経験値セット
        var _tmp_equip_data_inventory_data = new EquipInventoryData();
        // The preview works on a new inventory record, so adding exp below never changes the
        // base's own InventoryData.
        _tmp_equip_data_inventory_data.slot_no = m_BaseEquip.InventoryData.slot_no;
        _tmp_equip_data_inventory_data.unique_id = m_BaseEquip.InventoryData.unique_id;
        _tmp_equip_data_inventory_data.item_id = m_BaseEquip.InventoryData.item_id;
        _tmp_equip_data_inventory_data.unit_slot_no = m_BaseEquip.InventoryData.unit_slot_no;
        _tmp_equip_data_inventory_data.level = m_BaseEquip.InventoryData.level;
        _tmp_equip_data_inventory_data.exp = m_BaseEquip.InventoryData.exp;
        _tmp_equip_data_inventory_data.skill_level = m_BaseEquip.InventoryData.skill_level;
        _tmp_equip_data_inventory_data.is_protected = m_BaseEquip.InventoryData.is_protected;
        _tmp_equip_data_inventory_data.created = m_BaseEquip.InventoryData.created;

        _tmp_equip_data_inventory_data.exp += add_exp;
        var _equip_master = MasterDataManager.GetEquipMaster(_tmp_equip_data_inventory_data.item_id);
        // Resolves the level-set row for the summed exp, searching from the current level and
        // bounded by max_level.
        var _equip_level_set_master = MasterDataManager.GetEquipLevelSetMasterFromExp(_equip_master.level_set_id, _tmp_equip_data_inventory_data.exp, _tmp_equip_data_inventory_data.level, _equip_master.max_level);
        // Example: a base at level 48 of max 50 gains enough exp to resolve to level 50; the
        // preview is clamped to level 50 with exp set to that level's exp_from, so surplus exp is
        // dropped and the gauge starts at zero.
        if (_equip_master.max_level <= _equip_level_set_master.level)
        {
            m_IsExpectLevelMax = true;
            _equip_level_set_master = MasterDataManager.GetEquipLevelSetMaster(_equip_master.level_set_id, _equip_master.max_level);
            _tmp_equip_data_inventory_data.level = _equip_master.max_level;
            _tmp_equip_data_inventory_data.exp = _equip_level_set_master.exp_from;

        }
        else
        {
            m_IsExpectLevelMax = false;
            // Below the cap the summed exp is kept as is and only the level moves to the resolved
            // row.
            _tmp_equip_data_inventory_data.level = _equip_level_set_master.level;
        }
        m_TmpEquipData = new EquipData(_tmp_equip_data_inventory_data, false);
        m_TmpEquipData.Unit = m_BaseEquip.Unit; // スキルツリーでキャラのクラス情報を参照するので、ユニットだけコピーしておく

        // アイコンセット
        if (m_ItemIcon != null)
        {
            // The icon shows the preview equipment, not the base.
            m_ItemIcon.SetData(m_TmpEquipData);
        }
        // 名前セット
        if (m_NameLabel != null)
        {
            m_NameLabel.SafeText(m_TmpEquipData.Master.name);
        }
        // レベルセット
        if (m_LevelLabel != null)
        {
            // An unchanged level shows one value; a level-up shows the base level and the preview
            // level together.
            if (m_BaseEquip.InventoryData.level == m_TmpEquipData.InventoryData.level)
            {
                m_LevelLabel.SafeText(TextData.GetText(50300, new object[] { m_BaseEquip.InventoryData.level }));
            }
            else
            {
                m_LevelLabel.SafeText(TextData.GetText(50302, new object[] { m_BaseEquip.InventoryData.level, m_TmpEquipData.InventoryData.level }));
            }
        }
        // 経験値ゲージセット
        if (m_ExpGauge != null)
        {
            // Progress is the exp within the current level (exp minus exp_from) out of that
            // level's span; at the cap both values are 0, because exp was set to exp_from and the
            // span is forced to 0.
            m_ExpGauge.SetValue(
                _tmp_equip_data_inventory_data.exp - _equip_level_set_master.exp_from,
                m_IsExpectLevelMax ? 0 : (_equip_level_set_master.exp_to - _equip_level_set_master.exp_from) );
        }
        // 獲得経験値名ラベルセット
        if(m_ExpTextLabel != null)
        {
            m_ExpTextLabel.SafeText(TextData.GetText(80906));
        }
        // 獲得経験値セット
        if (m_Exp != null)
        {
            // Shows the total exp gained from all materials after same-category scaling, not what
            // remains after clamping at the cap.
            m_Exp.SafeText(TextData.GetText(50304, new object[] { add_exp }));
        }
        // NEXT名ラベルセット
        if (m_ExpNextLabel != null)
        {
            m_ExpNextLabel.SafeText(TextData.GetText(50303));
        }
        // 費用ラベル名セット
        if (m_CostTextLabel != null)
        {
            m_CostTextLabel.SafeText(TextData.GetText(81006));
        }
        // 費用ラベルセット
        if (m_CostLabel != null)
        {
            m_CostLabel.SafeText(m_cost.ToString());
        }

        // スキルLvラベルセット
        if (m_SkillLvText != null)
        {
            m_SkillLvText.SafeText(TextData.GetText(80912));
        }
        // スキルLv値セット
        if (m_SkillLvValue != null)
        {
            // The skill level shown is the base's current one; this method computes no raised
            // skill level.
            m_SkillLvValue.SafeText(TextData.GetText(80913, new object[] { m_BaseEquip.NormalSkillData.Level, m_BaseEquip.NormalSkillData.MaxLevel }));
        }
        // スキルアップラベルセット
        if (m_SkillUpLabel != null)
        {
            if (skill_lv_up)
            {
                // The text depends on whether the base skill is already at max; either way the
                // label is visible only when some material shares the base's skill.
                m_SkillUpLabel.SafeText(!m_BaseEquip.NormalSkillData.IsMaxLevel() ? TextData.GetText(80907) : TextData.GetText(80910));
            }
            m_SkillUpLabel.gameObject.SafeActive(skill_lv_up);
        }
    }

    /// <summary>
    /// 装備アイコン作成コールバック
    /// </summary>
    public void OnCreateItemIcon(LinkPrefab linkPrefab, GameObject create)
    {
        // Searches the spawned prefab's children too, so the icon component may sit below its
        // root.
        m_ItemIcon = create.GetComponentInChildren<CmnItemIcon>();
    }

}
