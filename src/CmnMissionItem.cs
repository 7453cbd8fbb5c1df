/*
 * One mission slot: rank sprite, reward icon, cleared marker and a clear animation with particles
 * and sound. SetData stores the mission and click callback, hides the slot for null data, shows
 * the cleared marker only for missions cleared earlier (IsClear but not IsCurrentClear), and shows
 * the first reward. PlayClearAnim runs the clear show only for missions cleared this time, and
 * IsPlaying reflects the Animation so the parent can wait on it. The reward icon may arrive later
 * through OnCreateaItemIcon, which fills it from data already stored.
 */
using System;
using UnityEngine;

using VelveRix;

/// <summary>
/// アライアンスミッション：個別のミッション
/// </summary>
public class CmnMissionItem : DWBehaviour
{
    [SerializeField]
    [DisplayName("クリアアイコンオブジェ")]
    private GameObject m_ClearObj = null;

    [SerializeField]
    [DisplayName("クリアアニメーション")]
    private Animation m_ClearAnim = null;

    [SerializeField]
    [DisplayName("クリアエフェクト")]
    private ParticleSystem m_ClearParticle = null;

    [SerializeField]
    [DisplayName("クリア済みアイコンオブジェ")]
    private GameObject m_ClearedObj = null;

    [SerializeField]
    [DisplayName("ランクスプライト")]
    private UISprite m_RankSprite = null;

    [SerializeField]
    [DisplayName("アイテムアイコン(Link)")]
    private CmnItemIcon m_ItemIcon = null;

    [SerializeField]
    [DisplayName("クリアアイコンコライダ")]
    private BoxCollider m_Collider = null;

    private MissionData m_Data = null;

    private Action<MissionData> m_OnClickFunc = null;

    public BoxCollider Collider
    {
        get { return m_Collider; }
    }

    /// <summary>
    /// Polled every frame by CmnMissionContentsDisplay's coroutines.
    /// </summary>
    public bool IsPlaying { get { return m_ClearAnim.isPlaying; } }

    /// <summary>
    /// データセット
    /// </summary>
    public void SetData(MissionData _mission, Action<MissionData> _click_func = null)
    {
        m_Data = _mission;
        m_OnClickFunc = _click_func;

        //データがnullなら非表示
        if(m_Data == null)
        {
            // The null data is still stored, so PlayClearAnim returns at once for this slot.
            gameObject.SetActive(false);
            return;
        }
        else
        {
            gameObject.SetActive(true);
        }

        if (m_RankSprite != null)
        {
            AppUtil.ChangeMissionClearRankSprite(m_RankSprite, m_Data.ConditionMaster.rank);
        }
        if(m_ClearObj != null)
        {
            // The clear icon stays hidden until PlayClearAnim shows it.
            m_ClearObj.SafeActive(false);
        }
        if(m_ClearedObj != null)
        {
            // A mission cleared this time shows no cleared marker; it gets the clear icon from
            // PlayClearAnim instead.
            m_ClearedObj.SafeActive(m_Data.IsClear && !m_Data.IsCurrentClear);
        }
        if (m_ItemIcon != null)
        {
            if(m_Data.RewardList == null)
            {
                m_ItemIcon.gameObject.SetActive(false);
            }
            else
            {
                m_ItemIcon.gameObject.SetActive(true);
                // Only the first reward is shown.
                m_ItemIcon.SetData(m_Data.RewardList[0].ConvertToItemData());
            }
        }
    }

    /// <summary>
    /// クリアアニメーション再生
    /// </summary>
    public void PlayClearAnim(bool is_skip = false)
    {
        //今回クリア扱いでないなら終了
        if (m_Data == null || !m_Data.IsCurrentClear)
        {
            return;
        }

        //すでにアニメーション再生中なら少なくとも終了
        if (m_ClearAnim.isPlaying)
        {
            // Repeat calls during playback do nothing, so a skip does not restart an animation
            // already running.
            return;
        }

        if (m_ClearObj != null)
        {
            m_ClearObj.SafeActive(true);
        }
        if (m_ClearAnim != null)
        {
            m_ClearAnim.Play();
        }
        if (m_ClearParticle != null)
        {
            m_ClearParticle.Play();
        }

        //スキップ中は音を抑える
        if (!is_skip)
        {
            // Sound is left out in skip mode, where many slots fire at once.
            VelveRix.SEPlayer.Play("SE_SE_0050");
        }
    }

    /// <summary>
    /// The icon can be created after SetData has run, so stored data is applied here too.
    /// </summary>
    public void OnCreateaItemIcon(LinkPrefab linkPrefab, GameObject create)
    { 
        m_ItemIcon = create.GetComponent<CmnItemIcon>();
        if (m_ItemIcon != null)
        { 
            m_ItemIcon.IconCollider.enabled = false;
            if (m_Data != null && m_Data.RewardList != null)
            {
                m_ItemIcon.SetData(m_Data.RewardList[0].ConvertToItemData());
            }
        }
    }

    /// <summary>
    /// Hands the stored mission, which may be null for a hidden slot, to the callback given in
    /// SetData.
    /// </summary>
    public void OnClickItem()
    {
        if (m_OnClickFunc != null)
        {
            m_OnClickFunc(m_Data);
        }
    }
}
