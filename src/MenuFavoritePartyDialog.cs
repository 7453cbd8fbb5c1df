/*
 * Dialog that lists the non-empty parties and hands the chosen party to a caller-supplied callback
 * after closing itself. The titled overloads set up the base dialog with an OK button, then fill
 * the list adapter, with each row wired back to OnSelectItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuFavoritePartyDialog : CommonDialog
{
    [DisplayName("ListItemAdapter")]
    [SerializeField]
    private VelveRix.ListItemAdapter m_Adapter = null;

    public delegate void OnPartyClickDelegate(PartyData party);

    protected OnPartyClickDelegate m_PartyClickDelegate;

    /// <summary>
    /// 表示処理
    /// </summary>
    public void SetData(PartyData[] partys, string title, string notice, OnPartyClickDelegate itemCallback)
    {
        // Calls the base dialog setup with an empty first text and the OK style before the list is
        // filled.
        SetData(string.Empty, title, notice, DialogButtonStyle.OK, null);
        SetData(partys, itemCallback);
    }

    public void SetData(List<PartyData> partys, string title, string notice, OnPartyClickDelegate itemCallback)
    {
        // A null list is passed on as a null array, which clears the adapter.
        SetData(partys == null ? null : partys.ToArray(), title, notice, itemCallback);
    }

    public void OnSelectItem(PartyData _party)
    {
        // Closes before invoking the callback, so the callback runs after this dialog is
        // dismissed.
        Close();

        if(m_PartyClickDelegate != null)
        {
            m_PartyClickDelegate(_party);
        }
    }

    /// <summary>
    /// Stores the callback only when parties are supplied; with no adapter, nothing happens at all.
    /// </summary>
    public void SetData(PartyData[] partys, OnPartyClickDelegate itemCallback)
    {
        if (null != m_Adapter)
        {
            if(partys != null)
            {
                m_PartyClickDelegate = itemCallback;
                List<MenuFavoritePartyListItem.Data> item_list = new List<MenuFavoritePartyListItem.Data>();
                foreach(PartyData _party in partys)
                {
                    // Empty party slots get no row.
                    if(_party.IsEmpty)
                    {
                        continue;
                    }
                    MenuFavoritePartyListItem.Data data = new MenuFavoritePartyListItem.Data();
                    data.party_data = _party;
                    data.click_func = OnSelectItem;
                    item_list.Add(data);
                }
                m_Adapter.Create<MenuFavoritePartyListItem.Data>(item_list.ToArray());
            }
            else
            {
                m_Adapter.Clear();
            }
        }
    }

}
