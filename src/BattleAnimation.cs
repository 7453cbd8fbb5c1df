/*
 * Drives every legacy Animation component on this object and its children as one group: play,
 * stop, pause, change speed or seek. When a play check is armed, Update polls each frame until
 * nothing in the group is playing. It then deactivates the object, or destroys it when the check
 * was armed for destroy, unless an end callback or m_AnimationCheckEnable keeps it. Objects with
 * m_AnimationCheckEnable set re-arm the check on their own whenever playback starts again.
 */
using UnityEngine;
using System;
using VelveRix;

/// <summary>
/// Update also runs in the editor outside play mode, so the polling below happens there as well.
/// </summary>
[ExecuteInEditMode]
public class BattleAnimation : MonoBehaviour
{
    /// <summary>
    /// アニメーション再生後、自動で破棄するフラグ.
    /// </summary>
    [SerializeField]
    public bool m_AutoPlayEndDestroyEnable = false;
    /// <summary>
    /// アニメーション再生チェックフラグ.
    /// </summary>
    [SerializeField]
    public bool m_AnimationCheckEnable = false;

    private Animation[] m_Anims = null;
    /// <summary>
    /// アニメーションコンポーネント複数化用
    /// </summary>
    public Animation[] Anims
    {
        get
        {
            // Scanned once and cached; ResetAnimation clears the cache so that child Animation
            // components added later are found on the next access. By default
            // GetComponentsInChildren includes this object and skips inactive children.
            if (m_Anims == null)
            {
                m_Anims = this.GetComponentsInChildren<Animation>();
            }
            return m_Anims;
        }
    }

    private Animator[] m_Animts = null;
    /// <summary>
    /// アニメーターコンポーネント複数化用
    /// </summary>
    public Animator[] Animts
    {
        get
        {
            // Cached the same way, but nothing in this class clears it.
            if (m_Animts == null)
            {
                m_Animts = this.GetComponentsInChildren<Animator>();
            }
            return m_Animts;
        }
    }

    /// <summary>
    /// アニメーションジャンプ有効フラグ.
    /// </summary>
    private bool m_JumpEnable = true;
    public bool JumpEnable
    {
        get { return m_JumpEnable; }
        set { m_JumpEnable = value; }
    }

    /// <summary>
    /// アニメーション再生チェック.
    /// </summary>
    private bool m_PlayCheckEnable = false;

    /// <summary>
    /// アニメーション終了後破棄.
    /// </summary>
    private bool m_EndDestroyEnable = false;

    /// <summary>
    /// アニメーション終了チェック.
    /// </summary>
    private Func<bool> m_PlayEndFunc = null;

    /// <summary>
    /// アニメーション登録
    /// </summary>
    private Animation m_Animation = null;

    public void Awake()
    {
        // Only this object's own Animation is kept here. Start and JumpAnimation use it, while
        // play, stop and check use every Animation in Anims.
        m_Animation = this.GetComponent<Animation>();
    }

    public void Start()
    {
        // Destroy on end is armed only when the flag is set and this object's own Animation plays
        // automatically.
        if (m_AutoPlayEndDestroyEnable &&
            m_Animation != null)
        {
            if (m_Animation.playAutomatically == true)
            {
                m_PlayCheckEnable = true;
                m_EndDestroyEnable = true;
            }
        }
    }

    public virtual void Update()
    {
        // 再生中かチェック
        if (m_PlayCheckEnable)
        {
            // This branch runs once nothing in Anims is playing or the object is inactive.
            if (CheckAnimation() == false)
            {
                // 直っぱチェックを無効にするなら
                bool expireEnable = true;
                if (m_AnimationCheckEnable)
                {
                    // With the check flag set, the object is kept by default, so the else branch
                    // can re-arm it when playback restarts.
                    expireEnable = false;
                    m_JumpEnable = true;
                }

                // 終了コールバックがあれば設定
                if (m_PlayEndFunc != null)
                {
                    // The callback's result replaces the default: false keeps the object, true
                    // expires it.
                    expireEnable = m_PlayEndFunc();
                }

                // The check is disarmed before expiring, so the callback runs once per armed
                // playback.
                m_PlayCheckEnable = false;
                if (expireEnable)
                {
                    if (m_EndDestroyEnable)
                    {
                        Destroy(this.gameObject);
                    }
                    else
                    {
                        this.gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            if (m_AnimationCheckEnable)
            {
                // Re-arming when playback is detected lets an object with m_AnimationCheckEnable
                // handle every new play, not only the first.
                if (CheckAnimation())
                {
                    m_JumpEnable = true;
                    m_PlayCheckEnable = true;
                }
            }
        }
    }

    /// <summary>
    /// アニメーションリセット.
    ///
    /// 再生中のアニメーションを停止して、
    /// アニメーションの参照をリフレッシュさせる.
    /// </summary>
    public void ResetAnimation()
    {
        StopAnimation();
        m_Anims = null;
    }

    /// <summary>
    /// アニメーション再生.
    /// </summary>
    public void PlayAnimation()
    {
        this.gameObject.SetActive(true);
        // Plain play disarms the end check, so the object is neither deactivated nor destroyed
        // when playback finishes.
        m_PlayCheckEnable = false;
        if (Anims != null)
        {
            foreach (Animation a in Anims)
            {
                a.Play();
            }
        }
    }

    /// <summary>
    /// アニメーション再生.
    ///
    /// 指定したアニメーションを再生する.
    /// </summary>
    public void PlayAnimation(string animName)
    {
        this.gameObject.SetActive(true);
        m_PlayCheckEnable = false;
        if (Anims != null)
        {
            foreach (Animation a in Anims)
            {
                a.Play(animName);
            }
        }
    }

    public void PlayAnimationExpire(bool destroyEnable, Func<bool> func = null)
    {
        this.gameObject.SetActive(true);
        m_PlayCheckEnable = true;
        // The callback is kept until the next PlayAnimationExpire call replaces it, so it also
        // runs when Update re-arms the check through m_AnimationCheckEnable.
        m_EndDestroyEnable = destroyEnable;
        m_PlayEndFunc = func;
        if (Anims != null)
        {
            foreach (Animation a in Anims)
            {
                a.Play();
            }
        }
    }

    public void PlayAnimationExpire(string animName, bool destroyEnable, Func<bool> func = null)
    {
        this.gameObject.SetActive(true);
        m_PlayCheckEnable = true;
        m_EndDestroyEnable = destroyEnable;
        m_PlayEndFunc = func;
        if (Anims != null)
        {
            foreach (Animation a in Anims)
            {
                a.Play(animName);
            }
        }
    }

    /// <summary>
    /// アニメーション停止.
    /// </summary>
    public void StopAnimation()
    {
        if (Anims != null)
        {
            foreach (Animation a in Anims)
            {
                a.Stop();
            }
        }
    }

    /// <summary>
    /// アニメーション一時停止.
    /// </summary>
    public void PauseAnimation()
    {
        if (Anims != null)
        {
            foreach (Animation a in Anims)
            {
                foreach (AnimationState s in a)
                {
                    // Speed 0 freezes every state; SpeedAnimation(1f) brings back normal speed.
                    s.speed = 0;
                }
            }
        }
    }

    public void SpeedAnimation(float speed)
    {
        if (Anims != null)
        {
            foreach (Animation a in Anims)
            {
                foreach (AnimationState s in a)
                {
                    s.speed = speed;
                }
            }
        }
    }

    /// <summary>
    /// アニメーション再生のチェック.
    /// </summary>
    /// <returns>再生中: true 終了: false</returns>
    public bool CheckAnimation()
    {
        if (gameObject.activeInHierarchy == false)
        {
            // An inactive object counts as finished, so deactivating it ends an armed check on the
            // next Update.
            return false;
        }

        if (Anims != null)
        {
            foreach (Animation a in Anims)
            {
                if (a.isPlaying)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// アニメーター再生のチェック.
    /// </summary>
    /// <returns>再生中: true 終了: false</returns>
    public bool CheckAnimator()
    {
        if (Animts != null)
        {
            foreach (Animator a in Animts)
            {
                // Only layer 0 is checked. normalizedTime counts whole loops, so a looping state
                // past its first loop reports as not playing.
                if (a.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public virtual void JumpAnimation(float tm)
    {
        // Sets the time of every state on this object's own Animation, but only while jumping is
        // enabled and that Animation is playing. Update sets m_JumpEnable back to true when
        // m_AnimationCheckEnable is set.
        if (m_JumpEnable)
        {
            if (m_Animation != null)
            {
                if (m_Animation.isPlaying)
                {
                    foreach (AnimationState s in m_Animation)
                    {
                        s.time = tm;
                    }
                }
            }
        }
    }
}
