/*
 * Bank icon button whose IsMax shows the max-points marker and also switches the inherited notify
 * animation on or off.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// トップ：貯金箱ボタン
/// </summary>
public class HomeTopBankButton : HomeTopIconButton
{
    [DisplayName("ポイントMAX表示オブジェクト")]
    [SerializeField] private GameObject m_ObjMax = null;

    /// MAXか
    public bool IsMax 
    {
        get { return null != m_ObjMax && m_ObjMax.activeSelf; }
        set {
            m_ObjMax.SafeActive(value);
            m_EnableNotifyAnimation = value;
        }
    }
}
