/*
 * Scrolls one or more strings sideways inside a clipped panel, reusing label objects instead of
 * destroying them. Awake records the template label's start position and the panel's clip area,
 * then hides the template and pushes it onto the wait stack as the first reusable label. SetTelop
 * stores the strings and Initialize lays them out through CreateTelop, which pops or clones a
 * label, gives it the next string in turn and places it after the rightmost active label. Each
 * Update advances the timer, runs the CheckState state machine and, only while Playing, moves
 * every active label left, sending labels that have fully passed the start x back to the stack.
 * Always mode appends a new label whenever there is room on the right; OnlyIfNeeded lays all
 * strings out once, waits, scrolls only if they overflow, waits again at the end and restarts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// コモン マーキー用
/// </summary>
public class CmnMarquee : DWBehaviour
{
    /// <summary>状態タイプ</summary>
    public enum MarqueeState
    {
        /// <summary>
        /// FirstStop and LastStop last one CheckState call each: they zero m_ElapsedTime and move
        /// on to their Waiting state.
        /// </summary>
        FirstStop,
        FirstWaiting,
        /// <summary>
        /// The initial state, and the only one in which CheckCanMove lets labels move.
        /// </summary>
        Playing,
        LastStop,
        LastWaiting,
    }

    /// <summary>マーキータイプ</summary>
    public enum MarqueeType
    {
        /// <summary>
        /// Initialize sets no state for this type, so scrolling runs without pauses and labels keep
        /// arriving from the right.
        /// </summary>
        Always,             //スクロール元が指定範囲を外れたら抜ける,　常時スクロール
        OnlyIfNeeded,       //全て等倍必要幅分表示されていれば流れない、超えていたらスクロール
    }

    [BeginGroup("マーキー")]
    [DisplayName("Label")]
    [SerializeField]
    private UILabel m_LabelMarquee;

    /// <summary>
    /// Gap in local units between one label's right end and the next label's left end; also counted
    /// between labels in the OnlyIfNeeded width check.
    /// </summary>
    [DisplayName("テキスト間の幅")]
    [SerializeField]
    private float m_MarqueeInterval = 60;

    /// <summary>
    /// Local units moved per second, multiplied by Time.deltaTime each frame.
    /// </summary>
    [DisplayName("スピード")]
    [SerializeField]
    private float m_MarqueeSpeed = 100;

    [DisplayName("スタート時待機秒数")]
    [SerializeField]
    private float m_FirstStopTime = 1.0f;

    [DisplayName("エンド時待機秒数")]
    [SerializeField]
    private float m_LastStopTime = 2.0f;

    [DisplayName("マーキータイプ")]
    [SerializeField]
    [EndGroup]
    private MarqueeType m_MarqueeType = MarqueeType.OnlyIfNeeded;

    /// <summary>
    /// The template's starting local position; its x is the first label's start in OnlyIfNeeded
    /// mode and the left line past which a label is recycled.
    /// </summary>
    private Vector2 m_MarqueeLabelDefaultPos;

    /// <summary>
    /// Visible width: the label's own width unless a parent panel is found, in which case the
    /// panel's clip width is used.
    /// </summary>
    private float m_MarqueeDefaultWidth;

    /// <summary>
    /// Lower-left corner of the panel's clip area, found as the clip center minus half the clip
    /// size.
    /// </summary>
    private Vector2 m_PanelPos;

    /// <summary>
    /// Gap between the clip's left edge and the label start x. Example: clip center x 0 and width
    /// 400 give a left edge of -200; a label at -180 gives 20, so text fits if it is at most 380
    /// wide.
    /// </summary>
    private float m_Offset;

    /// <summary>
    /// Active labels in left-to-right order; the last element is always the rightmost and anchors
    /// where the next label goes.
    /// </summary>
    private List<UILabel> m_ActiveMarqueeList = new List<UILabel>();

    /// <summary>
    /// Hidden labels that CreateTelop reuses before cloning a new one.
    /// </summary>
    private Stack<UILabel> m_WaitMarqueeStack = new Stack<UILabel>();

    private string[] m_TelopList;

    /// <summary>
    /// Index of the last string handed out; CreateTelop increments before use, so Initialize sets
    /// it to Length - 1 to make the first label get index 0.
    /// </summary>
    private int m_CurrentTelopIndex;

    /// <summary>
    /// Snapshot of the labels laid out by SetTelop; CheckCanMove sums their widths.
    /// </summary>
    private List<UILabel> m_SettingLabelList = new List<UILabel>();

    /// <summary>
    /// Seconds since the last reset; it grows in every state and CheckState zeroes it on each
    /// transition.
    /// </summary>
    private float m_ElapsedTime = 0;

    private MarqueeState m_State = MarqueeState.Playing;

    /// <summary>
    /// 起動時
    /// </summary>
    private void Awake()
    {
        // Without a template nothing is set up, and SetTelop also refuses to run.
        if (null == m_LabelMarquee) { return; }

        {
            //パネル
            m_MarqueeLabelDefaultPos = m_LabelMarquee.transform.localPosition;
            m_MarqueeDefaultWidth = m_LabelMarquee.width;

            UIPanel panel = m_LabelMarquee.GetComponentInParent<UIPanel>();

            if (null != panel)
            {
                // A found panel's clip width replaces the label width, so the visible area follows
                // the clipping.
                m_MarqueeDefaultWidth = panel.baseClipRegion.z;

                m_PanelPos = new Vector2(
                        panel.baseClipRegion.x - panel.baseClipRegion.z / 2,
                        panel.baseClipRegion.y - panel.baseClipRegion.w / 2
                        );

                m_Offset = m_MarqueeLabelDefaultPos.x - m_PanelPos.x;
            }
        }

        // The template is hidden and stacked so the first CreateTelop reuses it instead of
        // cloning.
        m_LabelMarquee.gameObject.SetActive(false);
        m_WaitMarqueeStack.Push(m_LabelMarquee);
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // Time is added before CheckState so the waiting states see this frame.
        m_ElapsedTime += Time.deltaTime;

        CheckState();

        if (!CheckCanMove()) { return; }

        float offset = m_MarqueeSpeed * Time.deltaTime;

        // Iterates a copy because the loop removes labels from the active list.
        List<UILabel> copy_list = new List<UILabel>(m_ActiveMarqueeList);

        foreach (UILabel label in copy_list)
        {
            Vector3 pos = label.cachedTransform.localPosition;
            pos.x -= offset;
            label.cachedTransform.localPosition = pos;

            // A label is recycled only once x plus its printed width falls left of the start x.
            // Example: start x 0 and width 150 means recycling once x is below -150.
            if (pos.x + label.printedSize.x < m_MarqueeLabelDefaultPos.x)
            {
                m_ActiveMarqueeList.Remove(label);
                m_WaitMarqueeStack.Push(label);
                label.gameObject.SetActive(false);
            }
        }

        // The rightmost label decides whether to stop (OnlyIfNeeded) or append (Always).
        UILabel last_label = m_ActiveMarqueeList[m_ActiveMarqueeList.Count - 1];

        if (m_MarqueeType == MarqueeType.OnlyIfNeeded)
        {
            Vector3 pos = last_label.cachedTransform.localPosition;

            // Stops when the last label's right end passes inside the visible right bound.
            // Example: left edge -200, width 400, offset 20 give a bound of 180.
            if (pos.x + last_label.printedSize.x < m_PanelPos.x + m_MarqueeDefaultWidth - m_Offset)
            {
                m_State = MarqueeState.LastStop;
            }
        }
        else
        {
            // Once the last label's right end is left of start x plus width, the next string is
            // appended one interval behind it.
            if (last_label.cachedTransform.localPosition.x + last_label.printedSize.x < m_MarqueeLabelDefaultPos.x + m_MarqueeDefaultWidth)
            {
                CreateTelop();
            }
        }
    }

    /// <summary>
    /// マーキー動作判定
    /// </summary>
    /// <returns></returns>
    private bool CheckCanMove()
    {
        // Waiting and transition states hold the labels still.
        if (m_State != MarqueeState.Playing) { return false; }

        //テロップが生成されていない
        if (m_ActiveMarqueeList.Count == 0) { return false; }

        //必要時のみ
        if (m_MarqueeType == MarqueeType.OnlyIfNeeded)
        {
            // Total width of the set labels joined by intervals. Example: widths 200 and 150 with
            // interval 60 give 410, which scrolls if width minus offset is below that.
            float length = 0;

            foreach (UILabel label in m_SettingLabelList)
            {
                if (0 < length)
                {
                    length += m_MarqueeInterval;
                }

                length += label.printedSize.x;
            }

            // If everything fits, the labels stay still even though the state remains Playing.
            if (length > m_MarqueeDefaultWidth - m_Offset) { return true; }
            else { return false; }
        }

        return true;
    }

    /// <summary>
    /// テロップを設定
    /// </summary>
    /// <param name="telop"></param>
    public void SetTelop(string telop)
    {
        SetTelop(new string[] { telop });
    }

    /// <summary>
    /// テロップを設定
    /// </summary>
    /// <param name="telops"></param>
    public void SetTelop(string[] telops)
    {
        // Null or empty input, or a missing template, leaves the current display unchanged.
        if (telops == null) { return; }
        if (0 >= telops.Length) { return; }

        if (null == m_LabelMarquee) { return; }

        m_TelopList = telops;
        Initialize();
        // Taken after Initialize so the snapshot holds the freshly laid-out labels.
        m_SettingLabelList = new List<UILabel>(m_ActiveMarqueeList);
    }

    /// <summary>
    /// テロップがセットされているか
    /// </summary>
    /// <returns></returns>
    public bool IsSetTelop()
    {
        // True once SetTelop has accepted a non-empty array.
        if (m_TelopList == null) { return false; }
        else if (m_TelopList.Length <= 0) { return false; }
        else { return true; }
    }

    /// <summary>
    /// テロップ生成
    /// </summary>
    private void CreateTelop()
    {
        UILabel label = null;

        //待機リストに余りがあれば
        if (0 < m_WaitMarqueeStack.Count)
        {
            // Reused labels come off the stack in last-in, first-out order.
            label = m_WaitMarqueeStack.Pop();
        }
        else
        {
            //生成
            GameObject obj = ObjectManager.Instantiate(
                    m_LabelMarquee.gameObject,
                    m_LabelMarquee.cachedTransform.parent
                    );

            label = obj.GetComponent<UILabel>();
        }

        label.gameObject.SetActive(true);

        //テロップ文言切り替え
        m_CurrentTelopIndex = (m_CurrentTelopIndex + 1) % m_TelopList.Length;
        label.text = m_TelopList[m_CurrentTelopIndex];

        float posX = 0;

        int count = m_ActiveMarqueeList.Count;
        //ラベル同士の間隔
        if (0 < count)
        {
            UILabel last_label = m_ActiveMarqueeList[count - 1];
            // Next x is last x plus printed width plus interval. Example: last at 0, width 150,
            // interval 60 gives 210.
            posX = last_label.cachedTransform.localPosition.x + last_label.printedSize.x + m_MarqueeInterval;
        }
        //テロップ初期化時
        else
        {
            switch (m_MarqueeType)
            {
                case MarqueeType.Always:
                    // Always mode starts the first label at the right end of the visible width, so
                    // it scrolls in from off screen.
                    posX = m_MarqueeLabelDefaultPos.x + m_MarqueeDefaultWidth;
                    break;
                case MarqueeType.OnlyIfNeeded:
                    // OnlyIfNeeded starts at the template position, so the text is visible at
                    // once.
                    posX = m_MarqueeLabelDefaultPos.x;
                    break;
                default:
                    break;
            }
        }

        Transform trans = label.transform;
        trans.SetLocalPositionX(posX);

        m_ActiveMarqueeList.Add(label);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Initialize()
    {
        // Makes the first CreateTelop after this land on string 0.
        m_CurrentTelopIndex = (m_TelopList.Length - 1);

        Clear();

        switch (m_MarqueeType)
        {
            case MarqueeType.Always:
                {
                    // Only one label is made here; Update appends the rest as room opens.
                    CreateTelop();

                    break;
                }
            case MarqueeType.OnlyIfNeeded:
                {
                    // Each string gets one label, placed in a row.
                    for (int i = 0, j = m_TelopList.Length; i < j; ++i)
                    {
                        CreateTelop();
                    }

                    // Makes the next Update zero the timer and wait m_FirstStopTime before
                    // CheckCanMove allows movement.
                    m_State = MarqueeState.FirstStop;

                    break;
                }
        }
    }

    /// <summary>
    /// マーキーの状態確認
    /// </summary>
    private void CheckState()
    {
        switch (m_State)
        {
            case MarqueeState.Playing:
                break;
            case MarqueeState.FirstStop:
                // The timer is zeroed here, so the wait counts from this frame.
                m_ElapsedTime = 0;
                m_State = MarqueeState.FirstWaiting;
                break;
            case MarqueeState.FirstWaiting:
                if (m_ElapsedTime > m_FirstStopTime)
                {
                    m_ElapsedTime = 0;
                    m_State = MarqueeState.Playing;
                }
                break;
            case MarqueeState.LastStop:
                // Reached only from OnlyIfNeeded scrolling, once the last label is fully visible.
                m_ElapsedTime = 0;
                m_State = MarqueeState.LastWaiting;
                break;
            case MarqueeState.LastWaiting:
                if (m_ElapsedTime > m_LastStopTime)
                {
                    m_ElapsedTime = 0;
                    // Restarts from the first string, which sets FirstStop again and repeats the
                    // pause, scroll, pause cycle.
                    Initialize();
                }
                break;
        }
    }

    /// <summary>
    /// クリア
    /// </summary>
    private void Clear()
    {
        // Every active label is returned to the stack and hidden before the list is emptied.
        foreach (UILabel telop in m_ActiveMarqueeList)
        {
            m_WaitMarqueeStack.Push(telop);
            telop.gameObject.SafeActive(false);
        }
        m_ActiveMarqueeList.Clear();

        //念の為
        foreach (UILabel telop in m_WaitMarqueeStack)
        {
            // Stacked labels are hidden as well, including the template pushed in Awake.
            telop.gameObject.SafeActive(false);
        }
    }
}
