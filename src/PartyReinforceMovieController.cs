/*
 * Plays the reinforcement result animation. SetData loads the base icon, the material icons and an
 * exp gauge with before and after values. Animation callbacks then start the gauge, swap the base
 * icon to the reinforced equipment and finish. A tap while input is unlocked, or EndAnimation,
 * leads to the result menu through Finish, whose flag lets that happen once per SetData. Icon
 * references arrive through link-prefab creation callbacks, which must run before SetData for the
 * icons to be filled.
 */
using UnityEngine;
using VelveRix;

public class PartyReinforceMovieController : AppMenuBase
{
    #region member

    /// <summary>ベース装備アイコン</summary>
    private CmnItemIcon m_BaseEquipIcon;
    /// <summary>素材装備アイコンリスト</summary>
    private CmnItemIcon[] m_MaterialEquipIconList;
    /// <summary>素材装備アイコン最大数</summary>
    [SerializeField, DisplayName("素材装備アイコン")]
    private int m_MaxMaterialIconNum;
    /// <summary>経験値増加ゲージ</summary>
    [SerializeField, DisplayName("経験値増加ゲージ")]
    private CmnExpUp m_ExpUpGauge;
	
    /// <summary>終了フラグ</summary>
    private bool m_IsFinish = false;
    /// <summary>強化前強化用仮装備データ</summary>
    private EquipData m_BeforeEquip;
    /// <summary>強化用仮装備データ</summary>
    private EquipData m_AfterEquip;
    /// <summary>素材装備</summary>
    private EquipData[] m_MaterialEquipList;
    #endregion
	
	/// <summary>
	/// データセットアップ
	/// </summary>
	public void SetData(EquipData _before, EquipData _after, EquipData[] _material_list)
    {
        // Resetting the flag lets a reused menu finish again.
        m_IsFinish = false;
        m_BeforeEquip = _before;
		m_AfterEquip  = _after;
        m_MaterialEquipList = _material_list;
        // ベース装備アイコン
        if (m_BaseEquipIcon != null)
        {
            // Starts with the pre-reinforcement master; ChangeIcon later shows the reinforced one.
            m_BaseEquipIcon.SetData(m_BeforeEquip.Master);
        }
        // 素材装備アイコン
        if (m_MaterialEquipIconList != null && m_MaterialEquipIconList.Length != 0)
        {
            // Slots beyond the material count are hidden, and materials beyond the slot count are
            // not shown.
            for(int i = 0;i < m_MaterialEquipIconList.Length;i ++)
            {
                if( i < m_MaterialEquipList.Length)
                {
                    //セットアップ
                    m_MaterialEquipIconList[i].SetData(m_MaterialEquipList[i].Master);
                    // アクティブ
                    m_MaterialEquipIconList[i].gameObject.SafeActive(true);
                }
                else
                {
                    // 非アクティブ
                     m_MaterialEquipIconList[i].gameObject.SafeActive(false);
               }
            }
        }

        // 経験値増加ゲージ
        if (m_ExpUpGauge != null)
        {
            // The gauge gets the before exp and level plus the after exp and max level, so it can
            // animate from one to the other.
            m_ExpUpGauge.SetData(
                m_BeforeEquip.Master.item_id,
                m_BeforeEquip.InventoryData.exp,
                m_BeforeEquip.InventoryData.level,
                m_AfterEquip.InventoryData.exp,
                m_AfterEquip.Master.max_level);
        }
    }

    #region Unity method

    public void Update()
    {
        // Taps are ignored while input is locked.
        if (!DWInput.IsInputLock)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Finish();
            }
        }
    }

    #endregion

    /// <summary>
    /// 終了処理
    /// </summary>
    private void Finish()
    {
        // 一度しか処理しない
        if (m_IsFinish)
        {
            return;
            
        }
        // Set before opening, so a tap and EndAnimation together still open the result menu only
        // once.
        m_IsFinish = true;
        AppSceneBase.OpenMenu((int)PartyScene.MenuType.EquipReinforceMovieResult, true, false, false);
    }
    
    /// <summary>
    /// 経験値増加ゲージ再生コールバック
    /// </summary>
    public void StartExpGaugeAnimation()
    {
        if (m_ExpUpGauge != null)
        {
			m_ExpUpGauge.Play ();
        }
    }

    /// <summary>
    /// ベース装備のアイコンを切り替える
    /// </summary>
    public void ChangeIcon()
    {
        if (m_BaseEquipIcon != null && m_AfterEquip != null)
        {
            m_BaseEquipIcon.SetData(m_AfterEquip.Master);
        }
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public void EndAnimation()
    {
        this.Finish();
    }
    
    /// <summary>
    /// アイコン作成コールバック
    /// </summary>
    public void OnCreateaItemIcon(LinkPrefab linkPrefab, GameObject create)
    {
        m_BaseEquipIcon = create.GetComponent<CmnItemIcon>();
    }

    /// <summary>
    /// 素材アイコン作成コールバック
    /// </summary>
    public void OnCreateaMaterialItemIcon(LinkPrefab linkPrefab, GameObject create)
    {
        // The array is sized from the serialized count on the first callback; linkPrefab.Number
        // picks the slot, so it must be below that count.
        if (m_MaterialEquipIconList == null) m_MaterialEquipIconList = new CmnItemIcon[m_MaxMaterialIconNum];
        CmnItemIcon icon = create.GetComponent<CmnItemIcon>();
        if (icon != null)
            m_MaterialEquipIconList[linkPrefab.Number] = icon;
    }
}
