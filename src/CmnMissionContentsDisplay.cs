/*
 * Shows one content's mission summary (title, rank icon, score and a row of mission slots) and
 * plays each slot's clear animation in turn. SetData fills the labels from MissionContentsData,
 * gives up to m_ItemNum missions to the slots, hides the rest and resets the playback flags.
 * PlayClearAnim starts a coroutine that fires each slot's animation and waits for it to end before
 * moving on, advancing m_CurrentIndex. SkipAnim stops that coroutine, fires the remaining slots
 * together in skip mode, and clears IsPlaying once they finish. OnCreateaItemIcon fills m_ItemList
 * by link number as slot prefabs are created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using VelveRix;

/// <summary>
/// アライアンスミッション:コンテンツ別ミッション表示
/// </summary>
public class CmnMissionContentsDisplay : DWBehaviour
{
    [SerializeField]
    [DisplayName("タイトルラベル")]
    private UILabel m_NameLabel = null;

    [SerializeField]
    [DisplayName("ランクアイコン")]
    private CmnMissionRankIcon m_RankIcon = null;

    [SerializeField]
    [DisplayName("スコアラベル")]
    private UILabel m_ScoreLabel = null;

    [SerializeField]
    [DisplayName("ミッション報酬アイコン")]
    private CmnMissionItem[] m_ItemList = null;

    [SerializeField]
    [DisplayName("アイテムの数")]
    [BeginGroup("設定")]
    [EndGroup]
    private int m_ItemNum = 4;

    /// <summary>
    /// Set at coroutine start and cleared when all slots finish; PlayClearAnim ignores calls while
    /// it is set.
    /// </summary>
    private bool m_IsPlaying = false; //クリアアニメーションの再生中

    /// <summary>
    /// First slot that has not finished; SkipAnim resumes from here.
    /// </summary>
    private int m_CurrentIndex = 0; //アニメーション再生中の現在の要素の添え字

    /// <summary>
    /// Cleared only in SetData, so SkipAnim runs at most once per data set.
    /// </summary>
    private bool m_IsSkipping = false; //スキップ中のフラグ

    /// <summary>
    /// Kept so SkipAnim can stop this exact coroutine.
    /// </summary>
    private IEnumerator m_YieldPlayClearAnim = null; //クリアアニメーション

    public bool IsPlaying { get { return m_IsPlaying; } }

    /// <summary>
    /// データセット
    /// </summary>
    /// <param name="_contents_data"></param>
    /// <param name="_item_click_func"></param>
    public void SetData(MissionContentsData _contents_data, Action<MissionData> _item_click_func = null)
    {
        if (m_ItemList == null || _contents_data == null)
        {
            return;
        }

        int mission_type = _contents_data == null ? 0 : _contents_data.ContentsMissionType;
        // Missing clear data gives rank 0 and value 0; rank 0 makes CmnMissionRankIcon show its
        // not-achieved label.
        int rank = _contents_data.ClearData == null ? 0 : _contents_data.ClearData.rank;
        float value = _contents_data.ClearData == null ? 0 : _contents_data.ClearData.value;
        string mission_title_text = AppUtil.GetMissionTitleText(mission_type);
        string mission_score_text = AppUtil.GetMissionScoreText(mission_type, value);

        if (m_NameLabel != null)
        {
            m_NameLabel.SafeText(mission_title_text);
        }

        if (m_RankIcon != null)
        {
            m_RankIcon.SetData(rank);
        }

        if (m_ScoreLabel != null)
        {
            m_ScoreLabel.SafeText(mission_score_text);
        }

        int count = _contents_data.MissionList == null ? 0 : _contents_data.MissionList.Length;
        // Caps the count at m_ItemNum so extra missions are dropped. Slots beyond count are hidden.
        count = Mathf.Clamp(count, 0, m_ItemNum);

        // Every slot gets a call; with 2 missions and 4 slots, slots 2 and 3 receive null and
        // CmnMissionItem hides them.
        for (int i = 0; i < m_ItemList.Length; ++i)
        {
            if (m_ItemList[i] == null)
            {
                continue;
            }

            m_ItemList[i].SetData(i < count ? _contents_data.MissionList[i] : null, _item_click_func);
        }

        // Resetting these lets a new data set animate and skip again.
        m_CurrentIndex = 0;
        m_IsPlaying = false;
        m_IsSkipping = false;
    }

    /// <summary>
    /// コライダの有効化をまとめて行う
    /// </summary>
    /// <param name="_enable"></param>
    public void SetColliderEnable(bool _enable)
    {
        foreach (CmnMissionItem item in m_ItemList)
        {
            item.Collider.enabled = _enable;
        }
    }

    /// <summary>
    /// クリアアニメーションの再生
    /// </summary>
    public void PlayClearAnim()
    {
        //再生中は終了
        if (m_IsPlaying)
        {
            return;
        }

        m_YieldPlayClearAnim = yieldPlayClearAnim();
        StartCoroutine(m_YieldPlayClearAnim);
    }
    /// <summary>
    /// Polls the slot each frame until its animation ends; a slot whose mission was not cleared
    /// this time plays nothing, so the wait ends at once. The loop stops at the first null slot.
    /// </summary>
    public IEnumerator yieldPlayClearAnim()
    {
        m_IsPlaying = true;

        foreach(CmnMissionItem item in m_ItemList)
        {
            if (item == null)
            {
                break;
            }

            item.PlayClearAnim();

            while (item.IsPlaying)
            {
                yield return null;
            }

            // Counted only after the slot finishes, so a skip replays from the slot still
            // animating.
            m_CurrentIndex++;
        }

        m_IsPlaying = false;
    }

    /// <summary>
    /// アニメーションをスキップ
    /// </summary>
    public void SkipAnim()
    {
        if (m_IsSkipping)
        {
            return;
        }

        m_IsSkipping = true;

        if (m_YieldPlayClearAnim != null)
        {
            StopCoroutine(m_YieldPlayClearAnim);
        }

        // The slot still animating is called again, but CmnMissionItem ignores calls while its
        // animation plays.
        for (int i = m_CurrentIndex; i < m_ItemNum; ++i)
        {
            m_ItemList[i].PlayClearAnim(true);
        }

        // IsPlaying stays true until the skipped animations end.
        StartCoroutine(yieldWaitIconAnim());
    }

    public IEnumerator yieldWaitIconAnim()
    {
        for (int i = m_CurrentIndex; i < m_ItemNum; ++i)
        {
            while (m_ItemList[i].IsPlaying)
            {
                yield return null;
            }
        }

        m_IsPlaying = false;
    }

    /// <summary>
    /// Called per created slot prefab; if no array is assigned, one of m_ItemNum slots is
    /// allocated, and the link number picks the slot.
    /// </summary>
    public void OnCreateaItemIcon(LinkPrefab linkPrefab, GameObject create)
    {
        if (m_ItemList == null || m_ItemList.Length == 0)
        {
            m_ItemList = new CmnMissionItem[m_ItemNum];
        }
        m_ItemList[linkPrefab.Number] = create.GetComponent<CmnMissionItem>();
    }
}
