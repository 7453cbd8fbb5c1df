/*
 * Home top icon button that shows a badge count and, while the count is positive, replays a notify
 * animation in bursts. After a random interval, the animation plays a random number of times back
 * to back. SetData restarts the interval timer, and Update drives the bursts.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// トップ：アイコンボタン
/// </summary>
public class HomeTopIconButton : DWBehaviour
{
    [SerializeField]
    [DisplayName("新着ありAnimation")]
    protected Animation m_NotifyAnimation = null;

    [BeginGroup("新着Animation再生パラメータ")]
    [SerializeField, DisplayName("再生間隔最小値(秒)"), FloatClamp(0)] protected float m_NotifyAnimationIntervalSecMin = 1.5f;
    [SerializeField, DisplayName("再生間隔最大値(秒)"), FloatClamp(0)] protected float m_NotifyAnimationIntervalSecMax = 2.25f;
    [SerializeField, DisplayName("再生回数最小値"), IntClamp(1)] protected int m_NotifyAnimationPlayCountMin = 2;
    [SerializeField, DisplayName("再生回数最大値"), IntClamp(1), EndGroup] protected int m_NotifyAnimationPlayCountMax = 2;

    protected CmnBadgeDisplay m_Badge;

    // 新着Animation再生制御
    protected bool m_EnableNotifyAnimation = false;
    protected float m_LastPlayNotifyAnimation = 0f;
    protected float m_NotifyAnimationNextInterval = 0f;
    protected int m_NotifyAnimationPlayCount = 0;


    // リンク生成通知
    private void OnCreateLinkBadge( LinkPrefab linkPrefab, GameObject create )
    {
        // The badge is assigned when its link prefab is created, and SetData skips the badge until
        // then.
        m_Badge = create.GetComponent< CmnBadgeDisplay >();
    }

    // ゲームデータの設定
    public void SetData(int badgeNum)
    {
        if (null != m_Badge)
        {
            m_Badge.SetData(badgeNum, true);
        }

        m_EnableNotifyAnimation = 0 < badgeNum;
        m_LastPlayNotifyAnimation = Time.time;
        // The float overload of Random.Range includes both ends, so by default the first wait is
        // between 1.5 and 2.25 seconds.
        m_NotifyAnimationNextInterval = Random.Range( m_NotifyAnimationIntervalSecMin, m_NotifyAnimationIntervalSecMax );
    }

    // 更新
    void Update()
    {
        // 新着アイコンアニメーション 指定秒数間隔で指定回数アニメーションする
        if( m_EnableNotifyAnimation && null != m_NotifyAnimation )
        {
            // Each time the animation stops with plays remaining, one play is counted off, and it
            // replays if any are still left. With a count of 2 it plays twice in total.
            if( 0 < m_NotifyAnimationPlayCount && !m_NotifyAnimation.isPlaying )
            {
                --m_NotifyAnimationPlayCount;
                if( 0 < m_NotifyAnimationPlayCount )
                {
                    m_NotifyAnimation.Rewind();
                    m_NotifyAnimation.Play();
                }
            }

            if( Time.time - m_LastPlayNotifyAnimation > m_NotifyAnimationNextInterval )
            {
                m_NotifyAnimation.Rewind();
                m_NotifyAnimation.Play();
                m_LastPlayNotifyAnimation = Time.time;
                m_NotifyAnimationNextInterval = Random.Range( m_NotifyAnimationIntervalSecMin, m_NotifyAnimationIntervalSecMax );
                // The int overload of Random.Range excludes its maximum, hence the +1; with both
                // limits at 2 it always yields 2.
                m_NotifyAnimationPlayCount = Random.Range(m_NotifyAnimationPlayCountMin, m_NotifyAnimationPlayCountMax + 1);
            }
        }
    }
}
