/*
 * Shows one counted amount on the result screen, chosen by m_EffectType: money gained, ranking
 * points or event points. Init works out the amount from the result data and activates the object
 * only when that type applies. Play counts the display up to the amount, and a coroutine calls
 * Skip once counting stops. Skip writes the final amount and, for money above 0, plays a sound.
 */
using System.Collections;
using UnityEngine;
using VelveRix;

public class ResultEffectItemNum : ResultEffectBase
{
    public enum EffectNumType
    {
        Money           = 0,        //!< お金
        RankingPoint    = 1,        //!< ランキングポイント
        EventPoint      = 2,        //!< イベントポイント
    }

    [DisplayName("数値表示")]   [SerializeField] private CmnNumberDisplay m_NumDisp = null;
    [DisplayName("獲得アイテム表示(Link)")] [SerializeField] private CmnItemIcon m_ItemIcon = null;
    [DisplayName("獲得アイテムスプライト")] [SerializeField] private UISprite m_ItemSprite = null;
    [DisplayName("アイテム数演出タイプ")]   [SerializeField] private EffectNumType m_EffectType = EffectNumType.Money;

    private int m_Amount = 0;

    public override void Init()
    {
        base.Init();

        if (m_ItemIcon != null)
        {
            m_ItemIcon.SetData((ItemData)null);
        }

        if(m_NumDisp != null)
        {
            m_NumDisp.SetValue(0);
        }

        // The object starts hidden, and each case below turns it on only when it applies; Play
        // then ends any effect left hidden at once.
        gameObject.SafeActive(false);

        switch (m_EffectType)
        {
        case EffectNumType.Money:
            {
                gameObject.SafeActive(true);

                // 獲得通貨の計算
                var rewardData = ResultScene.Param.result_data.clear_reward;
                if (rewardData != null)
                {
                    foreach(var reward in rewardData)
                    {
                        var itemMaster = reward.ConvertToItemMaster();
                        // Only rewards in the two GMONEY categories count as money. For example,
                        // rewards of 100 GMONEY_FREE, 50 GMONEY_CHARGE and one other item, plus a
                        // pickup_money of 30, give 180.
                        if(itemMaster.category == ItemCategory.GMONEY_CHARGE ||
                            itemMaster.category == ItemCategory.GMONEY_FREE)
                        {
                            m_Amount += reward.num;
                        }

                    }
                }

                if (ResultScene.Param.result_data.pickup_money > 0)
                {
                    m_Amount += ResultScene.Param.result_data.pickup_money;
                }
            }
            break;

        case EffectNumType.RankingPoint:
            {
	            // Ranking points show only when there is no rank-event change, and event points
	            // only when there is one. At most one of the two point effects is therefore
	            // visible for a given result.
	            if(ResultScene.Param.result_data.rankevent_ranking_change == null
	            && ResultScene.Param.result_data.short_ranking_change != null)
                {
	                m_Amount = ResultScene.Param.result_data.short_ranking_change.add_point;
                    gameObject.SafeActive(true);
                    if (m_ItemSprite != null)
                    {
                        AppUtil.ChangeRankingPointIconSprite(m_ItemSprite, ResultScene.Param.result_data.point_icon_id);
                    }
                }
            }
            break;

        case EffectNumType.EventPoint:
            {
	            if(ResultScene.Param.result_data.rankevent_ranking_change != null)
                {
	                m_Amount = ResultScene.Param.result_data.rankevent_ranking_change.add_point;
                    gameObject.SafeActive(true);
                    if (m_ItemSprite != null)
                    {
                        AppUtil.ChangeRankingPointIconSprite(m_ItemSprite, ResultScene.Param.result_data.point_icon_id);
                    }
                }
            }
            break;
        }
    }

    public override void Play()
    {
        base.Play();

        // 存在していないオブジェクトの演出は再生しない
        if(this.gameObject.activeSelf == false)
        {
            // A hidden effect ends through Skip, which still writes m_Amount to the display if one
            // is assigned.
            this.Skip();
            return;
        }

        if(m_NumDisp != null)
        {
	        m_NumDisp.SetTarget(m_Amount, 1.0f);
        }

        // 終了側にコルーチンで制御
        StartCoroutine(this.yieldWaitEffect());
    }

    private IEnumerator yieldWaitEffect()
    {
        if(m_NumDisp == null)
        {
            this.Skip();
            yield break;
        }

        // Polling IsPlaying each frame lets the display's own count decide when the effect ends;
        // without a display, Skip runs at once.
        while(m_NumDisp.IsPlaying)
        {
            yield return null;
        }

        this.Skip();
    }

    public override void Skip()
    {
        base.Skip();

        // 数値反映
        if(m_NumDisp != null)
        {
	        m_NumDisp.SetValue(m_Amount);
        }

        // The sound is tied to money only and is skipped when no money was gained.
        if (m_EffectType == EffectNumType.Money && m_Amount > 0)
        {
            VelveRix.SEPlayer.Play("SE_SE_0053");
        }
    }

    public void OnCreateItemDisp(VelveRix.LinkPrefab linkPrefab, GameObject create)
    {
        // The icon from the linked prefab replaces whatever m_ItemIcon held before, including the
        // one Init cleared.
        m_ItemIcon = create.GetComponent<CmnItemIcon>();
    }
}
