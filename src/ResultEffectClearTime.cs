/*
 * Plays the clear-time part of the result screen. Init resets the labels and number and hands
 * PlayEffect to the number display as CountFinishFunc. Play counts toward the cleared time.
 * PlayEffect reveals the new-record icon and waits for its animation before clearing IsPlaying. A
 * missing or non-positive time shows a text label and ends at once, and Skip jumps straight to the
 * final state.
 */
using System.Collections;
using UnityEngine;
using VelveRix;

public class ResultEffectClearTime : ResultEffectBase
{
    [DisplayName("タイトル")]
    [SerializeField] private UILabel m_TitleLabel;      //!< タイトルラベル
    [DisplayName("セパレータ")]
    [SerializeField] private UILabel m_SepLabel;        //!< セパレータ
    [DisplayName("数値表示")]
    [SerializeField] private CmnFloatNumberDisplay m_NumDisp;   //!< クリアタイム表示用オブジェクト
    [DisplayName("新記録アイコンオブジェクト")]
    [SerializeField] private GameObject m_NewRecodeObj;  //!< 新記録表示オブジェクト

    private Animation m_Anim = null;

    public override void Init()
    {
        base.Init();
        
        // タイトル設定
        if(m_TitleLabel != null)
        {
            m_TitleLabel.SafeText(VelveRix.TextData.GetText(70000));
        }

        // セパレータ設定
        if(m_SepLabel != null)
        {
            m_SepLabel.SafeText(VelveRix.TextData.GetText(70001));
        }

        // 数値招来
        if(m_NumDisp != null)
        {
            m_NumDisp.SetValue(0.0f);
            m_NumDisp.CountFinishFunc = PlayEffect;
        }

        // 新記録アイコン
        if(m_NewRecodeObj != null)
        {
            // The Animation is looked up once here and reused by PlayEffect and the wait
            // coroutine; it stays null when the icon has none.
            m_Anim = m_NewRecodeObj.GetComponent<Animation>();
            m_NewRecodeObj.SafeActive(false);
        }
    }

    public override void Play()
    {
        base.Play();

        var time = ResultScene.Param.result_data == null ? 0.0f : ResultScene.Param.result_data.clear_time;
        if(time <= 0.0f)
        {
            if(m_NumDisp != null)
            {
                m_NumDisp.SetLabel(VelveRix.TextData.GetText(70002));
            }

            // Only base.Skip is called, which clears IsPlaying without writing clear_time. Calling
            // Skip would overwrite the text label set just above with the numeric value.
            base.Skip();
            return;
        }


        if(m_NumDisp != null)
        {
            // Counting starts from the 0 that Init wrote, toward the cleared time.
            m_NumDisp.SetTarget(time, 1.0f);
        }
    }

    #region private method
    /// <summary>
    /// 演出再生
    /// </summary>
    private void PlayEffect()
    {
        if(m_NumDisp != null && ResultScene.Param.result_data != null)
        {
            // 数値反映
            if(m_NewRecodeObj != null)
            {
                m_NewRecodeObj.SafeActive(ResultScene.Param.result_data.is_new_recode);

                // The animation and its sound run only for a new record. Otherwise the icon is
                // simply hidden, and the wait coroutine ends as soon as the animation is not
                // playing.
                if(ResultScene.Param.result_data.is_new_recode && m_Anim != null)
                {
                    m_Anim.Play();

                    VelveRix.SEPlayer.Play("SE_SE_0050");
                }
            }

            m_NumDisp.SetValue(ResultScene.Param.result_data.clear_time);
        }

        // 終了側にコルーチンで制御
        StartCoroutine(this.yieldWaitEffect());

    }

    /// <summary>
    /// 演出のスキップ
    /// </summary>
    public override void Skip()
    {
        // 演出用コルーチン停止
        StopAllCoroutines();

        // Stopping coroutines first keeps yieldWaitEffect from clearing IsPlaying later. On this
        // path the new-record icon is shown without its animation or sound.
        if(m_NumDisp != null && ResultScene.Param.result_data != null)
        {
            if(m_NewRecodeObj != null)
            {
                m_NewRecodeObj.SafeActive(ResultScene.Param.result_data.is_new_recode);
            }

            m_NumDisp.SetValue(ResultScene.Param.result_data.clear_time);
        }
        
        base.Skip();
    }
    private IEnumerator yieldWaitEffect()
    {
        if(m_Anim == null)
        {
            // Without an Animation there is nothing to wait for, so the effect finishes at once.
            base.Skip();
            yield break;
        }

        while(m_Anim.isPlaying)
        {
            yield return null;
        }
        
        // base.Skip is used rather than Skip, so ending the wait neither stops coroutines nor
        // rewrites the displayed value.
        base.Skip();
    }

    #endregion
}
