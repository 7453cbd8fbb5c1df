/*
 * Draws one party row: its name, a marker from the favorite flag, and up to five unit icons that
 * are created from linked prefabs. A tap passes the row's party to the click_func delegate stored
 * in its Data.
 */
using UnityEngine;
using VelveRix;

public class MenuFavoritePartyListItem : ListItemGeneric<MenuFavoritePartyListItem.Data>
{
    public class Data
    {
        public PartyData party_data = null;

        public MenuFavoritePartyDialog.OnPartyClickDelegate click_func;
    }

    /// <summary>パーティ名ラベル</summary>
    [DisplayName("パーティ名ラベル")]
    [SerializeField]
    private UILabel m_LabelPartyName = null;

    /// <summary>選択中Obj</summary>
    [DisplayName("選択中Obj")]
    [SerializeField]
    private GameObject m_SelectedObj = null;

    /// <summary>
    /// Filled by OnCreateLinkItemIcon, indexed by link number.
    /// </summary>
    private CmnDetailUnitIcon[] m_UnitIcon = null;

    /// <summary>
    /// Kept even when null, so OnClickFunc checks it before calling.
    /// </summary>
    private Data m_Data = null;

    public void OnClickFunc()
    {
        if(m_Data != null && m_Data.click_func != null)
        {
            m_Data.click_func(m_Data.party_data);
        }
    }

    protected void OnCreateLinkItemIcon(VelveRix.LinkPrefab linkPrefab, GameObject create)
    {
        if (m_UnitIcon == null)
        {
            // Room for five icons; a link number must be in the range 0 to 4.
            m_UnitIcon = new CmnDetailUnitIcon[5];
        }
        m_UnitIcon[linkPrefab.Number] = create.GetComponent<CmnDetailUnitIcon>();
    }

    protected override void OnItemShow(int index, Data data)
    {
        m_Data = data;
        if (m_Data == null || m_Data.party_data == null)
        {
            return;
        }

        PartyData party = m_Data.party_data;

        m_LabelPartyName.SafeText(party.Formation.PartyName);
        m_SelectedObj.SafeActive(party.Formation.is_favorite);

        if (m_UnitIcon != null)
        {
            for (int i = 0, max = m_UnitIcon.Length; i < max; ++i)
            {
                // Slots beyond the party's unit count get null, and only the first slot gets true
                // as the last argument; each icon's collider is then turned off.
                m_UnitIcon[i].SetData((party.UnitList.Length > i)?party.UnitList[i]: null, CmnDetailUnitIcon.ViewType.eDefault, -1, (i == 0) ? true : false);
                m_UnitIcon[i].UnitCollider.enabled = false;
            }
        }
    }

    protected override void OnItemHide(int index, Data data)
    {
    }

    protected override void OnItemRelease(int index, Data data)
    {
    }

}
