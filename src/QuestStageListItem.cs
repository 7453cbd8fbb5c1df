/*
 * Drives one stage entry in a center-focus list, switching it between an unfocused look and a
 * focused look. The adapter calls OnItemShow to bind a Data and snap the entry to its unfocused
 * state. It then calls OnItemFoces and OnItemUnFoces as the entry enters and leaves focus, and
 * these hand off to Focus and UnFocus, which start NGUI alpha and scale tweens. The tweens are
 * kept in fields so the next OnItemShow can stop them before writing values directly. OnClickFunc
 * passes the bound StageData to the caller's click callback.
 */
using UnityEngine;
using VelveRix;

public class QuestStageListItem : DWBehaviour, ICenterFocusListItem
{
    /// <summary>フォーカス時のアルファ</summary>
    [BeginGroup("アルファ設定")]
    [DisplayName("フォーカス時")]
    [SerializeField] private float m_FocusAlpha;
    /// <summary>アンフォーカス時のアルファ</summary>
    [EndGroup]
    [DisplayName("アンフォーカス時")]
    [SerializeField] private float m_UnFocusAlpha = 0.5f;

    /// <summary>フォーカス時のスケール</summary>
    [BeginGroup("スケール設定")]
    [DisplayName("フォーカス時")]
    [SerializeField] private float m_FocusScale = 1.0f;
    /// <summary>アンフォーカス時のスケール</summary>
    [EndGroup]
    [DisplayName("アンフォーカス時")]
    [SerializeField] private float m_UnFocusScale = 0.7f;

    /// <summary>フォーカス時の切替にかかる時間</summary>
    [BeginGroup("変化スピード設定")]
    [DisplayName("フォーカス時")]
    [SerializeField] private float m_FocusSpeed = 0.2f;
    /// <summary>アンフォーカス時の切替にかかる時間</summary>
    [EndGroup]
    [DisplayName("アンフォーカス時")]
    [SerializeField] private float m_UnFocusSpeed = 0.2f;
    
    /// <summary>光のフォーカス時の切替にかかる時間</summary>
    [BeginGroup("光のスピード設定")]
    [DisplayName("フォーカス時")]
    [SerializeField] private float m_OverlaySpeed = 1.0f;
    /// <summary>光のアンフォーカス時の切替にかかる時間</summary>
    [EndGroup]
    [DisplayName("アンフォーカス時")]
    [SerializeField] private float m_UnOverlaySpeed = 0.2f;

    /// <summary>解放済みのベースオブジェクト</summary>
    [BeginGroup("解放済み")]
    [DisplayName("ベース")]
    [SerializeField] private GameObject m_EnableObj;
    /// <summary>解放済みのアンフォーカス時背景</summary>
    [DisplayName("カバー")]
    [SerializeField] private UISprite m_UnFocusSprite;
    /// <summary>解放済みのアンフォーカス時背景(クリア)</summary>
    [DisplayName("カバー(クリアアイコン)")]
    [SerializeField] private UISprite m_UnFocusClearSprite;
    /// <summary>解放済みのアンフォーカス時背景(Newアイコン)</summary>
    [DisplayName("カバー(Newアイコン)")]
    [SerializeField] private UISprite m_UnFocusNewSprite;
    /// <summary>解放済みのオーバーレイ画像</summary>
    [DisplayName("光")]
    [SerializeField] private UISprite m_OverlaySprite;
    /// <summary>new表示</summary>
    [DisplayName("Newアイコン")]
    [SerializeField] private GameObject m_NewObj;
    /// <summary>クリアアイコン(金)</summary>
    [DisplayName("クリアアイコン(金)")]
    [SerializeField] private GameObject m_ClearGoldObj;
    /// <summary>クリアアイコン(銀)</summary>
    [DisplayName("クリアアイコン(銀)")]
    [SerializeField] private GameObject m_ClearSilverObj;
    /// <summary>解放済みのラベル</summary>
    [DisplayName("ステージ番号(縁)")]
    [SerializeField] private UILabel m_NoOutlineLabel;
    /// <summary>解放済みのラベル</summary>
    [DisplayName("ステージ番号(影)")]
    [SerializeField] private UILabel m_NoShadowLabel;
    /// <summary>消費スタミナ</summary>
    [DisplayName("消費(値)")]
    [EndGroup]
    [SerializeField] private UILabel m_ConsumeLabel;

    /// <summary>未解放のベースオブジェクト</summary>
    [BeginGroup("未開放")]
    [DisplayName("ベース")]
    [EndGroup]
    [SerializeField] private GameObject m_DisableObj;

    /// <summary>コライダ</summary>
    [DisplayName("コライダ")]
    [SerializeField] private BoxCollider m_Colloder;

    /// <summary>フォーカス時のアニメーション</summary>
    [DisplayName("フォーカスアニメーション")]
    [SerializeField] private Animation m_FocusAnim;

    // 内部データ
    private Data m_Data;
    // アルファ変更用の内部変数
    private TweenAlpha m_UnFocusTweenAlpha;
    /// <summary>
    /// These tween fields stay null until the first Focus or UnFocus call assigns them from
    /// TweenAlpha.Begin or TweenScale.Begin, which is why OnItemShow checks each for null before
    /// disabling it.
    /// </summary>
    private TweenAlpha m_UnFocusClearTweenAlpha;
    private TweenAlpha m_UnFocusNewTweenAlpha;
    private TweenAlpha m_OverlayTweenAlpha;
    // スケール変更用の内部変数
    private TweenScale m_BaseTweenScale;

    /// <summary>
    /// 内部データ定義
    /// </summary>
    public class Data
    {
        /// <summary>
        /// A Data arrives as the untyped item object from the adapter. OnItemShow returns early
        /// when stage_data is null, and when a callback is null the matching event is not passed
        /// on.
        /// </summary>
        public StageData            stage_data; //!< ステージデータ
        public System.Action<StageData> click_func; //!< クリック時の処理
        public System.Action<StageData> focus_func; //!< フォーカス時の処理
    }
    
    /// <summary>
    /// クリック時の処理
    /// </summary>
    public void OnClickFunc()
    {
        // Nothing is invoked until OnItemShow or OnItemFoces has bound a Data, or when no
        // click_func was supplied.
        if(m_Data != null && m_Data.click_func != null)
        {
            m_Data.click_func.Invoke(m_Data.stage_data);
        }
    }

    /// <summary>
    /// アイテム表示処理
    /// </summary>
    /// <param name="index">自身のインデックス</param>
    /// <param name="item">内部データ</param>
    /// <param name="adapter">親コンポーネント</param>
    public void OnItemShow(int index, object item, CenterFocusListItemAdapter adapter)
    {
        // m_Data is overwritten on every show, so Focus and UnFocus read the stage bound most
        // recently. An item that is not a Data leaves m_Data null, and the method returns before
        // any visuals change.
        m_Data = item as Data;
        if(m_Data == null || m_Data.stage_data == null)
        {
            return;
        }

        var stage = m_Data.stage_data;

        // アンロックされているか
        if(m_EnableObj != null)
        {
            // When both are assigned, m_EnableObj and m_DisableObj are toggled as a pair, so
            // exactly one of them is active.
            m_EnableObj.SetActive(stage.IsUnLock);
        }

        if(m_DisableObj != null)
        {
            m_DisableObj.SetActive(!stage.IsUnLock);
        }

        // Icons and labels are refreshed only for unlocked stages; for a locked stage they keep
        // the values they last had.
        if(stage.IsUnLock)
        {
            // NEWフラグ
            var is_new = stage.IsNew;
            // クリアフラグ
            var is_clear = stage.IsClear;
            // 全クリアフラグ
            var is_complete = stage.IsComplete;

            if(m_NewObj != null)
            {
                m_NewObj.SetActive(is_new);
            }

            if(m_ClearGoldObj != null)
            {
                // A new stage shows only the New icon. Otherwise a cleared stage shows gold when
                // IsComplete and silver when not, and an uncleared stage shows neither. For
                // example, is_new=false, is_clear=true and is_complete=false gives silver.
                m_ClearGoldObj.SetActive(!is_new && is_clear && is_complete);
            }

            if(m_ClearSilverObj != null)
            {
                m_ClearSilverObj.SetActive(!is_new && is_clear && !is_complete);
            }

            // ステージ番号
            var stage_no = (index+1).ToString();
            // Stage numbers are one-based, taken from the list index, so index 0 displays "1".
            if(m_NoOutlineLabel != null)
            {
                m_NoOutlineLabel.SafeText(stage_no);
            }
            if(m_NoShadowLabel != null)
            {
                m_NoShadowLabel.SafeText(stage_no);
            }
            if(m_ConsumeLabel != null)
            {
                m_ConsumeLabel.SafeText(stage.Master.consume_stamina.ToString());
            }
        }

        // TweenスケールがInvokeRepeatingになるため、仕方ないので無効化で対処
        if(m_BaseTweenScale != null)
        {
            // Disabling the cached tweens matters because an enabled NGUI tween keeps writing its
            // value every frame and would override the alpha and scale set directly below.
            m_BaseTweenScale.enabled = false;
        }
        if(m_UnFocusTweenAlpha != null)
        {
            m_UnFocusTweenAlpha.enabled = false;
        }
        if(m_UnFocusClearTweenAlpha != null)
        {
            m_UnFocusClearTweenAlpha.enabled = false;
        }
        if(m_UnFocusNewTweenAlpha != null)
        {
            m_UnFocusNewTweenAlpha.enabled = false;
        }
        if(m_OverlayTweenAlpha != null)
        {
            m_OverlayTweenAlpha.enabled = false;
        }

        // アルファ設定
        if(m_UnFocusSprite != null)
        {
            // All covers start at the unfocused alpha and the overlay at 0. This matches the end
            // state that UnFocus tweens toward, so a freshly shown entry looks the same as one
            // that has finished unfocusing.
            m_UnFocusSprite.alpha = m_UnFocusAlpha;
        }
        if(m_UnFocusClearSprite != null)
        {
            m_UnFocusClearSprite.alpha = m_UnFocusAlpha;
        }     
        if(m_UnFocusNewSprite != null)
        {
            m_UnFocusNewSprite.alpha = m_UnFocusAlpha;
        }

        if(m_OverlaySprite != null)
        {
            m_OverlaySprite.alpha = 0.0f;
        }
 
        // コライダ設定
        if(m_Colloder != null)
        {
            // The collider starts off and is switched on only by Focus, so only the focused entry
            // has an active collider.
            m_Colloder.enabled = false;
        }        
        // スケール設定
        gameObject.transform.localScale = new Vector3(m_UnFocusScale, m_UnFocusScale, 1.0f);

        // クリアアイコンの配置
        if(m_UnFocusClearSprite != null)
        {
            // Cover visibility uses the raw IsClear and IsNew flags. The gold and silver icons
            // above differ: they also depend on IsNew and IsComplete.
            m_UnFocusClearSprite.gameObject.SetActive(stage.IsClear);
        }
        // Newアイコンの配置
        if(m_UnFocusNewSprite != null)
        {
            m_UnFocusNewSprite.gameObject.SetActive(stage.IsNew);
        }
    }

    /// <summary>
    /// アイテムの非表示時処理
    /// </summary>
    /// <param name="index">自身のインデックス</param>
    /// <param name="item">内部データ</param>
    /// <param name="adapter">親コンポーネント</param>
    public void OnItemHide(int index, object item, CenterFocusListItemAdapter adapter)
    {
    }

    /// <summary>
    /// アイテム解放時の処理(OverRider処理)
    /// </summary>
    /// <param name="index">自身のインデックス</param>
    /// <param name="item">内部データ</param>
    /// <param name="adapter">親コンポーネント</param>
    public void OnItemRelease(int index, object item, CenterFocusListItemAdapter adapter)
    {
    }
    
    /// <summary>
    /// フォーカス時の処理
    /// </summary>
    /// <param name="index">自身のインデックス</param>
    /// <param name="item">内部データ</param>
    /// <param name="adapter">親コンポーネント</param>
    public void OnItemFoces(int index, object item, CenterFocusListItemAdapter adapter)
    {
        // The item is rebound here too, so Focus reads the stage passed with this call. focus_func
        // runs before any tween starts.
        m_Data = item as Data;
        if(m_Data != null && m_Data.focus_func != null)
        {
            m_Data.focus_func.Invoke(m_Data.stage_data);
        }

        // Focus dereferences m_Data.stage_data, so a valid Data with a stage must already be bound
        // when this is reached.
        Focus();
    }

    /// <summary>
    /// アンフォーカス時の処理
    /// </summary>
    /// <param name="index">自身のインデックス</param>
    /// <param name="item">内部データ</param>
    /// <param name="adapter">親コンポーネント</param>
    public void OnItemUnFoces(int index, object item, CenterFocusListItemAdapter adapter)
    {
        // This call does not rebind the item, so UnFocus reads the m_Data left by the last
        // OnItemShow or OnItemFoces.
        UnFocus();
    }

    /// <summary>
    /// フォーカス時の処理
    /// </summary>
    private void Focus()
    {
        // クリアアイコンの配置
        if(m_UnFocusClearSprite != null)
        {
            // Cover visibility is reapplied on every focus change from the current flags. A change
            // to IsClear or IsNew after the entry was shown therefore appears on the next Focus or
            // UnFocus.
            m_UnFocusClearSprite.gameObject.SetActive(m_Data.stage_data.IsClear);
        }
        // Newアイコンの配置
        if(m_UnFocusNewSprite != null)
        {
            m_UnFocusNewSprite.gameObject.SetActive(m_Data.stage_data.IsNew);
        }

        // 背景アルファ
        if(m_UnFocusSprite != null)
        {
            // TweenAlpha.Begin returns the tween it runs on that object; it is stored so
            // OnItemShow can disable it later.
            m_UnFocusTweenAlpha = TweenAlpha.Begin(m_UnFocusSprite.gameObject, m_FocusSpeed, m_FocusAlpha);
        }
        // The clear and New covers are tweened only when their flag is set; a hidden cover gets no
        // tween and keeps its current alpha.
        if(m_UnFocusClearSprite != null && m_Data.stage_data.IsClear)
        {
            m_UnFocusClearTweenAlpha = TweenAlpha.Begin(m_UnFocusClearSprite.gameObject, m_FocusSpeed, m_FocusAlpha);
        }
        if(m_UnFocusNewSprite != null && m_Data.stage_data.IsNew)
        {
            m_UnFocusNewTweenAlpha = TweenAlpha.Begin(m_UnFocusNewSprite.gameObject, m_FocusSpeed, m_FocusAlpha);
        }

        // オーバーレイアルファ
        if(m_OverlaySprite != null)
        {
            // The overlay fades to full opacity over m_OverlaySpeed, which is separate from
            // m_FocusSpeed, so the light can finish after the background and scale.
            m_OverlayTweenAlpha = TweenAlpha.Begin(m_OverlaySprite.gameObject, m_OverlaySpeed, 1.0f);
        }

        // コライダ設定
        if(m_Colloder != null)
        {
            // Only an unlocked stage gets its collider enabled on focus; a locked one keeps it off
            // even while centered.
            m_Colloder.enabled = m_Data.stage_data.IsUnLock;
        }

        // スケール変更
        m_BaseTweenScale = TweenScale.Begin(base.gameObject, m_FocusSpeed, new Vector3(m_FocusScale, m_FocusScale, 1.0f));

        // The focus animation plays only while focused; UnFocus stops it.
        if(m_FocusAnim != null)
        {
            m_FocusAnim.Play();
        }
    }
    
    /// <summary>
    /// アンフォーカス時の処理
    /// </summary>
    private void UnFocus()
    {
        // クリアアイコンの配置
        if(m_UnFocusClearSprite != null)
        {
            m_UnFocusClearSprite.gameObject.SetActive(m_Data.stage_data.IsClear);
        }
        // Newアイコンの配置
        if(m_UnFocusNewSprite != null)
        {
            m_UnFocusNewSprite.gameObject.SetActive(m_Data.stage_data.IsNew);
        }

        // 背景アルファ
        if(m_UnFocusSprite != null)
        {
            m_UnFocusTweenAlpha = TweenAlpha.Begin(m_UnFocusSprite.gameObject, m_UnFocusSpeed, m_UnFocusAlpha);
        }
        if(m_UnFocusClearSprite != null && m_Data.stage_data.IsClear)
        {
            m_UnFocusClearTweenAlpha = TweenAlpha.Begin(m_UnFocusClearSprite.gameObject, m_UnFocusSpeed, m_UnFocusAlpha);
        }
        if(m_UnFocusNewSprite != null && m_Data.stage_data.IsNew)
        {
            m_UnFocusNewTweenAlpha = TweenAlpha.Begin(m_UnFocusNewSprite.gameObject, m_UnFocusSpeed, m_UnFocusAlpha);
        }
        
        // オーバーレイアルファ
        if(m_OverlaySprite != null)
        {
            // Unfocusing fades the overlay out over m_UnOverlaySpeed while the covers use
            // m_UnFocusSpeed, so the two can finish at different times.
            m_OverlayTweenAlpha = TweenAlpha.Begin(m_OverlaySprite.gameObject, m_UnOverlaySpeed, 0.0f);
        }

        // コライダ設定
        if(m_Colloder != null)
        {
            m_Colloder.enabled = false;
        }

        // スケール変更
        m_BaseTweenScale = TweenScale.Begin(base.gameObject, m_UnFocusSpeed, new Vector3(m_UnFocusScale, m_UnFocusScale, 1.0f));

        // アニメーション停止
        if(m_FocusAnim != null)
        {
            m_FocusAnim.Stop();
        }
    }
}
