/*
 * Shows the experience gained on the result screen by counting a number display from 0 up to
 * get_exp. Skip is registered as the display's CountFinishFunc. The same method therefore ends the
 * effect whether the count finishes or the player skips, clearing IsPlaying and writing the final
 * value.
 */
using UnityEngine;
using VelveRix;

public class ResultEffectGetExp : ResultEffectBase
{
    [SerializeField] [DisplayName("タイトル")]
    private UILabel m_TitleLabel;       //!< タイトルラベル
    [SerializeField] [DisplayName("セパレータ")]
    private UILabel m_SepLabel;         //!< セパレータ
    [DisplayName("数値表示")]
    [SerializeField] private CmnNumberDisplay m_NumDisp;    //!< 経験値表示用オブジェクト


    public override void Init()
    {
        base.Init();
        
        // タイトル設定
        if(m_TitleLabel != null)
        {
            m_TitleLabel.SafeText(VelveRix.TextData.GetText(70010));
        }

        // セパレータ設定
        if(m_SepLabel != null)
        {
            m_SepLabel.SafeText(VelveRix.TextData.GetText(70011));
        }

        // 数値招来
        if(m_NumDisp != null)
        {
            m_NumDisp.SetValue(0);
            m_NumDisp.CountFinishFunc = Skip;
        }
    }

    public override void Play()
    {
        base.Play();
        
        // With no result data the count targets 0.
        var get_exp = ResultScene.Param.result_data == null ? 0 : ResultScene.Param.result_data.get_exp;


        if(m_NumDisp != null)
        {
            m_NumDisp.SetTarget(get_exp, 1.0f);
        }
    }

    public override void Skip()
    {
        base.Skip();

        // 数値反映
        if(m_NumDisp != null && ResultScene.Param.result_data != null)
        {
            // Writing the final value makes a mid-count skip land on the exact total.
            m_NumDisp.SetValue(ResultScene.Param.result_data.get_exp);
        }
    }
}
