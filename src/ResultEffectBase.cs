/// <summary>
/// IsPlaying is the only completion signal the result sequence gets. Every subclass must end with
/// base.Skip so that it goes false.
/// </summary>
public class ResultEffectBase : DWBehaviour
{
    protected bool m_IsPlaying = false; //!< 再生中か否か
    public bool IsPlaying { get { return m_IsPlaying; } } //!< 再生中か否か

    /// <summary>
    /// 初期処理
    /// </summary>
    public virtual void Init()
    {
        m_IsPlaying = false;
    }

    /// <summary>
    /// 演出を再生する
    /// </summary>
    public virtual void Play()
    {
        m_IsPlaying = true;
    }

    /// <summary>
    /// 演出を終了する
    /// </summary>
    public virtual void Skip()
    {
        m_IsPlaying = false;
    }
}
