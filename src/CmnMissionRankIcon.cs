/*
 * Shows a mission rank with a fixed title and not-achieved text from TextData; the not-achieved
 * label is visible only for rank 0, and AppUtil sets the rank sprite.
 */
using UnityEngine;

using VelveRix;

/// <summary>
/// アライアンスミッション:ランク表示
/// </summary>
public class CmnMissionRankIcon : DWBehaviour
{
    [SerializeField]
    [DisplayName("タイトルラベル")]
    private UILabel m_NameLabel = null;

    [SerializeField]
    [DisplayName("未達成ラベル")]
    private UILabel m_NotAchieved = null;

    [SerializeField]
    [DisplayName("ランクアイコン")]
    private UISprite m_RankIcon = null;

    /// <summary>
    /// Rank 0 means not achieved.
    /// </summary>
    private int m_Rank = 0; 

    public void SetData(int _rank)
    {
        m_Rank = _rank;

        if (m_NameLabel != null)
        {
            m_NameLabel.SafeText(TextData.GetText(40010));
        }
        if (m_NotAchieved != null)
        {
            m_NotAchieved.SafeText(TextData.GetText(40000));
            m_NotAchieved.gameObject.SafeActive(m_Rank == 0);
        }

        AppUtil.ChangeMissionClearRankSprite(m_RankIcon, m_Rank);
    }
}
