/*
 * Controller for the party top menu. SetData labels each linked button with a sprite and a text
 * code, and each click handler opens one PartyScene menu by its MenuType ID.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// 編成TOPメニューのコントローラ
/// </summary>
public class PartyTopController : AppMenuBase
{
    //=========================================================================
    // SerializeField
    //=========================================================================
    [SerializeField, DisplayName("ボタングループリスト(Link)")]
    private CmnButtonMenuDisplay[] m_ButtonList = null;
    /// <summary>
    /// Button count: SetData loops this many times, and OnCreateButtonGroup sizes the array to it.
    /// </summary>
    [DisplayName("ボタングループリスト")]
    [SerializeField]
    private int m_ButtonNum = 5;

    [SerializeField, DisplayName("スプライト名リスト")]
    private string[] m_SpriteNameList;


    //=========================================================================
    // 公開メソッド
    //=========================================================================
    /// <summary>
    /// 編成メニューデータ.
    /// </summary>
    public void SetData()
    {
        // Index i picks both sprite i and text code 80000 + i, so the third button (i = 2) gets
        // 80002. m_SpriteNameList needs at least m_ButtonNum entries; null buttons are skipped.
        for (int i = 0; i < m_ButtonNum; i++)
        {
            if (m_ButtonList[i] != null)
            {
                m_ButtonList[i].SetData(m_SpriteNameList[i], TextData.GetText(80000 + i));
            }
        }
    }

    /// <summary>
    /// 編成
    /// </summary>
    public void OnClickPartyEdit()
    {
        AppSceneBase.OpenMenu((int)PartyScene.MenuType.FormationTop);
    }
    /// <summary>
    /// 装備変更
    /// </summary>
    public void OnClickEquipEdit()
    {
        AppSceneBase.OpenMenu((int)PartyScene.MenuType.EquipUnitSelect);
        // Records EquipChange as the entry type in the shared scene parameter; the party-edit
        // handler sets none.
        PartyScene.Param.enter_fomation_type = PartyScene.FormationEnterType.EquipChange;
    }
    /// <summary>
    /// 装備強化・変換
    /// </summary>
    public void OnClickEquipFusion()
    {
        AppSceneBase.OpenMenu((int)PartyScene.MenuType.EquipFusionTop);
    }
    /// <summary>
    /// メンバー一覧
    /// </summary>
    public void OnClickMember()
    {
        AppSceneBase.OpenMenu((int)PartyScene.MenuType.MemberList);
    }
    /// <summary>
    /// 売却
    /// </summary>
    public void OnClickSell()
    {
        AppSceneBase.OpenMenu((int)PartyScene.MenuType.Inventory);
    }

    /// <summary>
    /// ボタングループ作成
    /// </summary>
    /// <param name="linkPrefab"></param>
    /// <param name="create"></param>
    public void OnCreateButtonGroup(LinkPrefab linkPrefab, GameObject create)
    {
        // The array is recreated whenever its length differs from m_ButtonNum, which drops buttons
        // stored earlier. Each created prefab is then placed at its link number, e.g. Number 2
        // goes to index 2.
        if (m_ButtonList == null || m_ButtonList.Length != m_ButtonNum)
        {
            m_ButtonList = new CmnButtonMenuDisplay[m_ButtonNum];
        }
        m_ButtonList[linkPrefab.Number] = create.GetComponent<CmnButtonMenuDisplay>();
    }
}
