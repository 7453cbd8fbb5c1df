/*
 * Friend screen with three tabs, Follow, Follower and Search, sharing one list adapter. SetData
 * stores the data and callbacks, clears the friend badge, labels the buttons, resets the code
 * input and shows the current tab. SetData relies on the link callbacks having already filled the
 * tab array and both buttons. ButtonClickFunc switches the visible panel and rebuilds the list.
 * The follow and delete actions pass FriendActionResultFunc, which replaces the person list and
 * rebuilds it.
 */
using UnityEngine;
using VelveRix;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// ゲーム内状況：メニュー > 友達申請読込中
/// </summary>
public class MenuFriendListController : AppMenuBase
{
    public enum DisplayType
    {
        Follow = 0,
        Follower = 1,
        Search = 2,
    }

    [DisplayName("ボタンタブの数")]
    [SerializeField]
    private int m_ButtonTabNum = 3;

    /// <summary>
    /// Sized to m_ButtonTabNum and filled by OnCreateTab.
    /// </summary>
    private CmnButtonTabDisplay[] m_ButtonTabList = null;

    [DisplayName("現在数/最大数ラベル")]
    [SerializeField]
    private UILabel m_PossessionLabel = null;

    [SerializeField]
    [DisplayName("アダプター")]
    private VelveRix.ListItemAdapter m_FriendListAdapter = null;

    [DisplayName("タブオブジェクト１")]
    [SerializeField]
    private GameObject m_TabObject1 = null;

    [SerializeField]
    [DisplayName("タブオブジェクト２")]
    private GameObject m_TabObject2 = null;

    [DisplayName("自分のフレンドコードラベル")]
    [SerializeField]
    private UILabel m_MyFriendCodeLabel = null;

    [SerializeField]
    [DisplayName("インプット")]
    private UIInput m_Input = null;

    private CmnDialogButton m_SearchSubmitButton = null;
    private CmnDialogButton m_CopyButton = null;

    public class Data
    {
        public PersonDataGroup[] person_data_list;

        public int follow_max;
        public int follower_max;
        public MenuScene.FriendActionDelegate add_follow_func;
        public MenuScene.FriendActionDelegate delete_follow_func;
        public MenuScene.FriendActionDelegate delete_follower_func;
        public System.Action<string> friend_search_func;
        public System.Action<int> open_profile_func;


    }

    private Data m_Data = null;

    /// <summary>
    /// Kept across SetData calls, so the screen reopens on the last tab shown.
    /// </summary>
    private DisplayType m_CurrentDispType = DisplayType.Follow;

    public void SetData(Data data)
    {
        m_Data = data;
        if (null == m_Data)
        {
            return;
        }

        if (RuntimeData.FriendBadgeNum != 0)
        {
            RuntimeData.FriendBadgeNum = 0;
        }

        for (int i = 0; i < m_ButtonTabNum; ++i)
        {
            // Tab captions are consecutive text ids starting at 60101, one per tab index.
            m_ButtonTabList[i].SetData(i, TextData.GetText(60101 + i), ButtonClickFunc);
        }

        m_SearchSubmitButton.Label = TextData.GetText(60104);
        m_SearchSubmitButton.SEName = "SE_SE_0001";
        m_CopyButton.Label = TextData.GetText(60109);
        m_CopyButton.SEName = "SE_SE_0001";
        m_MyFriendCodeLabel.SafeText(RuntimeData.FriendCode);

        if (m_Input != null)
        {
            // The input is limited to the friend code length and emptied on each SetData.
            m_Input.characterLimit = MaxCharacterLength.FRIEND_CODE;
            m_Input.value = string.Empty;
            m_Input.defaultText = string.Empty;
            m_Input.label.text = string.Empty;
        }

        // Shows the current tab, which also builds the list.
        ButtonClickFunc((int)m_CurrentDispType);

		TutorialManager.Initialize(RuntimeData.UserID);
        if (TutorialManager.IsFinished() == true)
        {
            if (TutorialManager.IsClearSubTutorial(SubTutorialType.FRIEND) == false)
            {
                // まだ解放されていないようであれば、ダイアログを開く
                AppSceneBase.CommonMenuManager.OpenSubTutorialDialog(SubTutorialType.FRIEND);
            }
        }
    }

    /// <summary>
    /// Builds rows for the current tab. Follow keeps only followed people and Follower keeps only
    /// followers; Search applies neither filter.
    /// </summary>
    public void CreateFriendList()
    {
        if (null != m_FriendListAdapter)
        {
            // The Follow tab uses follow_max as the count limit, and every other tab uses
            // follower_max.
            int max = (m_CurrentDispType == DisplayType.Follow) ? m_Data.follow_max : m_Data.follower_max;

            if (m_Data.person_data_list != null)
            {
                List<CmnFriendListItem.Data> item_list = new List<CmnFriendListItem.Data>();
                for (int i = 0, imax = m_Data.person_data_list.Length; i < imax; ++i)
                {
                    if (m_CurrentDispType == DisplayType.Follow && m_Data.person_data_list[i].is_follow == false)
                    {
                        continue;
                    }

                    if (m_CurrentDispType == DisplayType.Follower && m_Data.person_data_list[i].is_follower == false)
                    {
                        continue;
                    }

                    CmnFriendListItem.Data data = new CmnFriendListItem.Data();
                    // Leader unit data is converted before the row receives this person.
                    m_Data.person_data_list[i].ConvertLeaderUnitData();
                    data.view_type = CmnFriendListItem.ViewType.MENU_FRIEND;
                    data.friend_data = m_Data.person_data_list[i];

                    data.user_click_func = OpenProfileFunc;
                    data.unit_click_func = null;
                    data.unit_long_press_func = null;

                    item_list.Add(data);
                }

                // Shows the number of rows actually listed against the limit, for example 12/50.
                m_PossessionLabel.SafeText(TextData.GetText(60108, item_list.Count, max));
                m_FriendListAdapter.Create<CmnFriendListItem.Data>(item_list.ToArray());
            }
            else
            {
                m_PossessionLabel.SafeText(TextData.GetText(60108, 0, max));
                m_FriendListAdapter.Clear();
            }

        }
    }

    public void ButtonClickFunc(int type)
    {
        // An unknown tab value returns here, before any state changes.
        switch ((DisplayType)type)
        {
            case DisplayType.Follow:
                m_TabObject1.SafeActive(true);
                m_TabObject2.SafeActive(false);
                break;
            case DisplayType.Follower:
                m_TabObject1.SafeActive(true);
                m_TabObject2.SafeActive(false);
                break;
            case DisplayType.Search:
                m_TabObject1.SafeActive(false);
                m_TabObject2.SafeActive(true);
                break;
            default:
                return;
        }

        // The adapter is cleared only on an actual tab change, so re-selecting the same tab
        // rebuilds without clearing first.
        if ((int)m_CurrentDispType != type)
        {
            m_CurrentDispType = (DisplayType)type;

            m_FriendListAdapter.Clear();
        }

        // Highlights only the tab whose index equals type.
        for (int i = 0; i < m_ButtonTabNum; ++i)
        {
            if (i == type)
            {
                m_ButtonTabList[i].SetActive(true);
            }
            else
            {
                m_ButtonTabList[i].SetActive(false);
            }
        }

        CreateFriendList();
    }

    public void FriendSearchAndOpenProfile()
    {
        if (m_Data.friend_search_func != null)
        {
            // Sends the input label's text, not the input value.
            m_Data.friend_search_func(m_Input.label.text);
        }
    }

    public void OnClickCopyButton()
    {
        // Copies the player's own friend code to the clipboard, then confirms with an alert.
        VelveRix.NativeAccessor.Clipboard = RuntimeData.FriendCode;
        AppSceneBase.CommonMenuManager.OpenAlertDialog(TextData.GetText(60110), TextData.GetText(60111), DialogButtonStyle.OK, null);
    }

    public void OpenProfileFunc(PersonDataGroup person_data)
    {
        if (m_Data.open_profile_func != null)
        {
            m_Data.open_profile_func(person_data.user_id);
        }
    }

    public void AddFollowClickFunc(PersonDataGroup person_data)
    {
        if (m_Data.add_follow_func != null)
        {
            m_Data.add_follow_func(person_data.user_id, FriendActionResultFunc);
        }
    }

    public void DeleteFollowClickFunc(PersonDataGroup person_data)
    {
        if (m_Data.delete_follow_func != null)
        {
            m_Data.delete_follow_func(person_data.user_id, FriendActionResultFunc);
        }
    }

    public void DeleteFollowerClickFunc(PersonDataGroup person_data)
    {
        if (m_Data.delete_follower_func != null)
        {
            m_Data.delete_follower_func(person_data.user_id, FriendActionResultFunc);
        }
    }

    /// <summary>
    /// Result callback for the follow and delete actions: it replaces the person list and rebuilds
    /// the current tab.
    /// </summary>
    public void FriendActionResultFunc(PersonDataGroup[] friend_data)
    {
        m_Data.person_data_list = friend_data;
        CreateFriendList();
    }

    public void OnCreateTab(VelveRix.LinkPrefab linkPrefab, GameObject create)
    {
        if (m_ButtonTabList == null)
        {
            m_ButtonTabList = new CmnButtonTabDisplay[m_ButtonTabNum];
        }

        // Objects without a tab component are ignored; the link number picks the slot.
        CmnButtonTabDisplay _comp = create.GetComponent<CmnButtonTabDisplay>();
        if (_comp != null)
        {
            m_ButtonTabList[linkPrefab.Number] = _comp;
        }
    }

    public void OnCreateSearchButton(VelveRix.LinkPrefab linkPrefab, GameObject create)
    {
        // The first button found is kept.
        if (m_SearchSubmitButton == null)
        {
            m_SearchSubmitButton = create.GetComponent<CmnDialogButton>();
        }
    }

    public void OnCreateCopyButton(VelveRix.LinkPrefab linkPrefab, GameObject create)
    {
        if (m_CopyButton == null)
        {
            m_CopyButton = create.GetComponent<CmnDialogButton>();
        }
    }

    /// <summary>
    /// Strips every character that is not an ASCII letter or digit, then truncates to the friend
    /// code length. Example: "ab-12 C" becomes "ab12C".
    /// </summary>
    public void OnInputChanged()
    {
        if (null != m_Input && 0 < m_Input.value.Length)
        {
            string formatedValue = Regex.Replace(m_Input.value, @"[^a-zA-Z0-9]", "");

            if (MaxCharacterLength.FRIEND_CODE < formatedValue.Length)
            {
                m_Input.value = formatedValue.Substring(0,MaxCharacterLength.FRIEND_CODE);
            }
            else
            {
                m_Input.value = formatedValue;
            }
        }
    }
}
