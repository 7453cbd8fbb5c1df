/*
 * Fades a low-time warning in and out by driving the shader float "_Dying_Alpha" on this object's
 * shared material between 0 and 1. Awake caches the Renderer, and Update does nothing until
 * SetData supplies a battle and resets the fade to 0. Each frame, the rate moves toward 1 while
 * the time left is under the threshold and back toward 0 otherwise.
 */
using UnityEngine;

/// <summary>
/// 制限時間が少なくなった時のエフェクトを制御
/// </summary>
public class BattleScreenTimeOverController : DWBehaviour
{
    Renderer render;

    /// <summary>
    /// 制限時間が指定時間を下回った時にエフェクトを開始
    /// </summary>
    [SerializeField, DisplayName("Time以下でエフェクト(秒)")]
    float m_TargetTime = 10;

    /// <summary>
    /// バトル
    /// </summary>
    BattleManager m_Battle;

    /// <summary>
    /// 時間切れの色変更Rate
    /// </summary>
    float m_Rate;

    public void Awake()
    {
        render = GetComponent<Renderer>();
    }

    /// <summary>
    /// バトル情報をセット
    /// </summary>
    /// <param name="battle"></param>
    public void SetData(BattleManager battle)
    {
        m_Battle = battle;
        m_Rate = 0;

        if (render != null)
        {
            // 色変更Rateの初期化
            render.sharedMaterial.SetFloat("_Dying_Alpha", 0);
        }
    }

    public void Update()
    {
        if (m_Battle == null)
        {
            return;
        }

        // The comparison is strict, so at exactly m_TargetTime seconds left the effect fades out.
        if (m_TargetTime > m_Battle.timeLeft)
        {
            // 色変更Rateを進める
            if (m_Rate < 1)
            {
                // The step is per frame, so a full fade takes 25 frames; the clamp below absorbs
                // rounding past 1.
                m_Rate += 0.04f;

                if (m_Rate > 1)
                {
                    m_Rate = 1;
                }

                // 色を変更
                if (render != null)
                {
                    render.sharedMaterial.SetFloat("_Dying_Alpha", m_Rate);
                }
            }
        }
        else
        {
            // 色変更Rateを戻す
            if (m_Rate > 0)
            {
                m_Rate -= 0.04f;
                if (m_Rate < 0)
                {
                    m_Rate = 0;
                }

                // 色を変更
                if (render != null)
                {
                    render.sharedMaterial.SetFloat("_Dying_Alpha", m_Rate);
                }
            }
        }
    }
}
