/*
 * Holds the buttons for one follow-relation variant of the profile screen and labels them for a
 * given FriendType. OnCreateLinkButton gathers the buttons into an array of m_ButtonNum slots
 * indexed by link number. SetData does nothing while that array is missing, so it must run after
 * the callbacks.
 */
using UnityEngine;
using VelveRix;


public class MenuProfileFriendRelationButton : DWBehaviour
{
    [SerializeField, DisplayName("内部に持っているボタンの数")]
    private int m_ButtonNum = 0;       // 内部に持っているボタンリストのサイズ
    private CmnDialogButton[] m_ButtonList = null;        // ボタンリスト

    public void SetData(MenuProfileController.FriendType friend_type)
    {
        if (null == m_ButtonList)
        {
            return;
        }

        // The follower and each-other cases write two buttons, so those variants need m_ButtonNum
        // of at least 2; the other two cases touch only the first button.
        switch (friend_type)
        {
            case MenuProfileController.FriendType.OneSidedFollow:
                // フォロー中
                m_ButtonList[0].Label = TextData.GetText(100111);
                break;

            case MenuProfileController.FriendType.OneSidedFollower:
                // フォローしかえす/フォロワー解除 * ´艸｀)
                m_ButtonList[0].Label = TextData.GetText(100110);
                m_ButtonList[1].Label = TextData.GetText(100112);
                break;

            case MenuProfileController.FriendType.EachOther:
                // フォロー中/フォロワー解除
                m_ButtonList[0].Label = TextData.GetText(100111);
                m_ButtonList[1].Label = TextData.GetText(100112);
                break;

            case MenuProfileController.FriendType.Unrelated:
                // フォロー
                m_ButtonList[0].Label = TextData.GetText(100110);
                break;
        }
    }
    
    /// <summary>
    /// Link配置終了コールバック
    /// </summary>
    private void OnCreateLinkButton(LinkPrefab linkPrefab, GameObject create)
    {
        // The array is allocated on the first callback, or when it is shorter than m_ButtonNum,
        // and later callbacks keep filling it by link number.
        if(null == m_ButtonList || m_ButtonList.Length < m_ButtonNum)
        {
            m_ButtonList = new CmnDialogButton[m_ButtonNum];
        }

        // Component取得
        CmnDialogButton button = create.GetComponent<CmnDialogButton>();
        if(null != button)
        {
            m_ButtonList[linkPrefab.Number] = button;
        }
    }
}
