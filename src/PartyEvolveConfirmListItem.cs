/*
 * One row of the evolve-confirm list, showing either a parameter comparison or a skill comparison
 * depending on Data.viewType. When the list shows the row, OnItemShow passes its data to SetData.
 * SetData hides both groups and then activates and fills only the group that matches viewType. The
 * parameter view computes both ParamData sets at the base item's current level, one from the base
 * master and one from the preview master, so the comparison comes only from the change of master.
 * The OnCreate callbacks replace the icon references when their linked prefabs are created.
 */
using UnityEngine;
using VelveRix;

public class PartyEvolveConfirmListItem : ListItemGeneric<PartyEvolveConfirmListItem.Data>
{
    /// <summary>
    /// baseEquip is the item as it is now, and afterDummyEquip is the preview built by the confirm
    /// dialog; both are read but not changed here.
    /// </summary>
    public class Data
    {
        public ViewType viewType;
        public EquipData baseEquip;
        public EquipData afterDummyEquip;
    }

    public enum ViewType
    {
        /// <summary>
        /// PARAM is 0 and SKILL follows as 1; the dialog creates one row of each.
        /// </summary>
        PARAM = 0,

        SKILL,
    }

    #region private member
    [SerializeField,BeginGroup("パラメータ"), DisplayName("パラメータbase")]
    private GameObject m_ParamBase;

    [SerializeField, DisplayName("進化前装備アイコン(Link)")]
    private CmnItemIcon m_BeforeItemIcon;
    [SerializeField, DisplayName("進化前レベルラベル")]
    private UILabel m_BeforeLevelLabel;
    [SerializeField, DisplayName("進化前パラメータ")]
    private CmnParamDisplay m_BeforeParam;

    [SerializeField, DisplayName("進化後装備アイコン(Link)")]
    private CmnItemIcon m_AfterItemIcon;
    [SerializeField, DisplayName("進化後レベルラベル")]
    private UILabel m_AfterLevelLabel;
    [SerializeField, EndGroup, DisplayName("進化後パラメータ")]
    private CmnParamDisplay m_AfterParam;

    [SerializeField, BeginGroup("スキル"), DisplayName("スキルbase")]
    private GameObject m_SkillBase;

    [SerializeField, DisplayName("進化前スキル情報")]
    private CmnSkillInfoDisplay m_BeforeSkill;
    [SerializeField, EndGroup, DisplayName("進化後スキル情報")]
    private CmnSkillInfoDisplay m_AfterSkill;

    Data m_Data;
    #endregion

    /// <summary>
    /// データのセット
    /// </summary>
    private void SetData(
        Data _data
    ){
        // 一旦両方を無効化
        if (m_ParamBase != null) { m_ParamBase.SafeActive(false); }
        // Both groups are hidden first, so only the group for the current viewType is left active,
        // whatever this row showed before.
        if (m_SkillBase != null) { m_SkillBase.SafeActive(false); }
        
        m_Data = _data;
        switch (m_Data.viewType)
        {
            case ViewType.PARAM:
                //進化前、進化後のパラメーターを表示
                if (m_ParamBase != null) { m_ParamBase.SafeActive(true); }

                // 進化前
                ParamData before_param_data = new ParamData();
                // The base item's current level is used for both calculations; for example, at
                // level 30 both sets are grown to level 30, one with each master.
                before_param_data.AddParamByGrowthPattern(m_Data.baseEquip.InventoryData.level, m_Data.baseEquip.Master);

                // 進化後
                ParamData after_param_data = new ParamData();
                // The evolved master is read from the preview, while the level still comes from
                // the base item.
                after_param_data.AddParamByGrowthPattern(m_Data.baseEquip.InventoryData.level, m_Data.afterDummyEquip.Master);

                // 進化前
                if(m_BeforeItemIcon != null) { m_BeforeItemIcon.SetData(m_Data.baseEquip); }
                // Text 50301 gets the current level and the base master's max_level.
                if (m_BeforeLevelLabel != null)
                {
                    m_BeforeLevelLabel.SafeText(
                        TextData.GetText(50301,
                            new object[2] {
                                m_Data.baseEquip.InventoryData.level,
                                m_Data.baseEquip.Master.max_level
                            }
                        )
                    );
                }
                if (m_BeforeParam != null) { m_BeforeParam.SetData(before_param_data); }

                //進化後
                if (m_AfterItemIcon != null) { m_AfterItemIcon.SetData(m_Data.afterDummyEquip); }
                if (m_AfterLevelLabel != null)
                {
                    // 進化後の上限が上がる場合
                    if (m_Data.afterDummyEquip.Master.max_level > m_Data.baseEquip.Master.max_level)
                    {
                        m_AfterLevelLabel.SafeText(
                            TextData.GetText(50305,
                                new object[2] {
                                    m_Data.baseEquip.InventoryData.level,
                                    m_Data.afterDummyEquip.Master.max_level,
                                }
                            )
                        );
                    }
                    else
                    {
                        m_AfterLevelLabel.SafeText(
                            TextData.GetText(50301,
                                new object[2] {
                                    m_Data.baseEquip.InventoryData.level,
                                    m_Data.afterDummyEquip.Master.max_level,
                                }
                            )
                        );
                    }
                }
                if (m_AfterParam != null) {
                    // 「進化後 - 進化前」をパラメータ表示に利用する
                    m_AfterParam.SetData(before_param_data, after_param_data, CmnParamDisplay.ViewType.Replace);
                }

                break;
            case ViewType.SKILL:
                //進化前、進化後のスキルを表示
                if (m_SkillBase != null) { m_SkillBase.SafeActive(true); }
                // The base skill comes straight from the base item.
                if (m_BeforeSkill != null) { m_BeforeSkill.SetData(m_Data.baseEquip); }

                //進化後のスキルを表示
                if (m_AfterSkill != null) { m_AfterSkill.SetData(m_Data.afterDummyEquip.Master, m_Data.baseEquip.InventoryData.skill_level ); }

                break;

        }
    }


    /// <summary>
    /// リストへの表示時
    /// </summary>
    protected override void OnItemShow(int index, PartyEvolveConfirmListItem.Data item)
    {
        // Every time the row is shown, the display is rebuilt from the item it is handed.
        SetData(item);
    }

    /// <summary>
    /// リストからの非表示時
    /// </summary>
    protected override void OnItemHide(int index, Data item)
    {
    }


    /// <summary>
    /// リストからの削除時
    /// </summary>
    protected override void OnItemRelease(int index, PartyEvolveConfirmListItem.Data item)
    {
    }

    /// <summary>
    /// 進化前装備アイコンの作成したときに呼ばれるメソッド
    /// </summary>
    public void OnCreateBeforeItemIcon(LinkPrefab linkPrefab, GameObject create)
    {
        //装備アイコンを取得する
        m_BeforeItemIcon = create.GetComponentInChildren<CmnItemIcon>();

    }
    /// <summary>
    /// 進化後装備アイコンの作成したときに呼ばれるメソッド
    /// </summary>
    public void OnCreateAfterItemIcon( LinkPrefab linkPrefab, GameObject create)
    {
        //装備アイコンを取得する
        m_AfterItemIcon = create.GetComponentInChildren<CmnItemIcon>();
    }
}
