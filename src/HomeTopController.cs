/*
 * Controls the home top page: it fills the leader character, speech balloon, banner, target and
 * bank labels, short ranking rank and timer, and badge counts from the home-init response. Icon
 * buttons arrive through link-prefab creation callbacks and are stored in m_Buttons by link
 * number, which must match ButtonType. The present and news buttons also subscribe to runtime
 * value changes so their badges follow later updates, and OnDestroy removes those subscriptions.
 * The click handlers change to the Menu scene or open the News dialog.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// ホームトップメニュー
/// </summary>
public class HomeTopController : AppMenuBase
{
    // ボタン種類
    private enum ButtonType
    {
        Bank,
        Present,
        News,

        /// <summary>
        /// NUM is the button count and sizes m_Buttons; link numbers 0, 1 and 2 map to Bank,
        /// Present and News.
        /// </summary>
        NUM
    }

    //--------------------------------------------------------------
    // メンバー変数
    //--------------------------------------------------------------
    [DisplayName("キャラプレハブ")]
    [SerializeField] BustUpCharacterLinkPrefab m_LinkCharecter;

    [DisplayName("キャラふきだし")]
    [SerializeField] HomeTopCharacterBalloon m_CharaBalloon;

    [DisplayName("目標ラベル")]
    [SerializeField] UILabel m_LabelTarget;

    [DisplayName("バナー")]
    [SerializeField] CmnBanner m_Banner;

    [DisplayName("貯金箱ポイントラベル")]
    [SerializeField] UILabel m_BankPointLabel = null;

    [DisplayName("30分ランキング順位ラベル")]
    [SerializeField] UILabel m_ShortRankingRankLabel = null;

    [DisplayName("30分ランキング残り時間")]
    [SerializeField] CmnTimerText m_ShortRankingTimerText = null;

    /// <summary>
    /// Each slot stays null until its link prefab is created, so every use checks for null first.
    /// </summary>
    private HomeTopIconButton[] m_Buttons = new HomeTopIconButton[(int)ButtonType.NUM];

    //--------------------------------------------------------------
    // メソッド
    //--------------------------------------------------------------
    private void OnDestroy()
    {
        // Unsubscribes only where a button exists, which matches the cases where
        // OnCreateLinkIconButton subscribed.
        if (null != m_Buttons[(int)ButtonType.Present])
        {
            RuntimeValue.RemoveChanged((int)RuntimeValueKind.ePresentBoxBadgeNum, OnPresentBoxNumChanged);
        }
        if (null != m_Buttons[(int)ButtonType.News])
        {
            RuntimeValue.RemoveChanged((int)RuntimeValueKind.eNewsBadgeNum, OnNewsNumChanged);
        }
    }

    // リンク生成通知
    private void OnCreateLinkIconButton( LinkPrefab linkPrefab, GameObject create )
    {
        int linkNumber = linkPrefab.Number;
        // Numbers outside 0 to 2 are ignored: they are neither stored nor subscribed.
        if( 0 <= linkNumber && linkNumber < (int)ButtonType.NUM )
        {
            this.m_Buttons[ linkNumber ] = create.GetComponent< HomeTopIconButton >();
        } else {
            return;
        }
        switch( linkNumber )
        {
            // The case labels 1 and 2 equal ButtonType.Present and ButtonType.News; Bank (0) needs
            // no subscription.
            case 1:// プレゼントBOX
                RuntimeValue.AddChanged( (int)RuntimeValueKind.ePresentBoxBadgeNum, OnPresentBoxNumChanged );
                break;
            case 2:// お知らせ
                RuntimeValue.AddChanged( (int)RuntimeValueKind.eNewsBadgeNum, OnNewsNumChanged );
                break;
        }
    }

    // ゲームデータの設定
    public void SetData(ResponseData_HomeInit data)
    {
        if( data != null )
        {
            // リーダーキャラのカレと情報表示
            if (data.person_data != null)
            {
                // ConvertLeaderUnitData must run before LeaderUnit is read for its resource name
                // and item id.
                data.person_data.ConvertLeaderUnitData();

                // リーダーキャラをロードし直す
                if (m_LinkCharecter != null)
                {
                    m_LinkCharecter.Load(data.person_data.LeaderUnit.ResourceName);
                }

                // セリフ
                if (m_CharaBalloon != null)
                {
                    // The balloon gets the leader's item id so it can look up voices for that
                    // character.
                    m_CharaBalloon.SetData(data.person_data.LeaderUnit.InventoryData.item_id, data.serif_list);
                }

                // ローディングキャラを先行ロード
                RuntimeData.LoadingCharaResource = data.person_data.LeaderUnit.ResourceName;
            }

            // バナー
            if (m_Banner != null)
            {
                m_Banner.SetData(data.banner_list);
            }

            // 貯金箱
            if (null != m_Buttons[(int)ButtonType.Bank])
            {
                // The bank badge shows bank_prize_num. The max marker is set when bank_point
                // reaches or exceeds bank_point_max, so 500 of 500 shows it and 499 of 500 does
                // not.
                m_Buttons[(int)ButtonType.Bank].SetData(data.bank_prize_num);
                ((HomeTopBankButton)m_Buttons[(int)ButtonType.Bank]).IsMax = (data.bank_point >= data.bank_point_max);
            }

            // お知らせ
            RuntimeData.NewsBadgeNum = data.news_num;
            // The handler is called directly, which pushes the new count to the button right away.
            OnNewsNumChanged();

            // プレゼント
            RuntimeData.PresentBoxBadgeNum = data.present_num;
            OnPresentBoxNumChanged();

            // 目標テキスト
            m_LabelTarget.SafeText(data.game_target_text);

            // 貯金箱
            m_BankPointLabel.SafeText(TextData.GetText(100901, data.bank_point));

            // When short_ranking_current is null, the rank and timer are left as they were.
            if( data.short_ranking_current != null )
            {
                AppUtil.SetRankingRankText( data.short_ranking_current.rank, m_ShortRankingRankLabel );
                if( m_ShortRankingTimerText != null )
                {
                    // end_timestamp is passed to the timer together with text 110112.
                    m_ShortRankingTimerText.SetData( data.short_ranking_current.end_timestamp, TextData.GetText( 110112 ) ) ;
                }
            }
        }
    }

    // プレゼントBOX数が変わった
    private void OnPresentBoxNumChanged()
    {
        if (null != m_Buttons[(int)ButtonType.Present])
        {
            m_Buttons[(int)ButtonType.Present].SetData(RuntimeData.PresentBoxBadgeNum);
        }
    }

    // お知らせの数が変わった
    private void OnNewsNumChanged()
    {
        if (null != m_Buttons[(int)ButtonType.News])
        {
            m_Buttons[(int)ButtonType.News].SetData(RuntimeData.NewsBadgeNum);
        }
    }

    //--------------------------------------------------------------
    // UI設定
    //--------------------------------------------------------------
    // 貯金箱ページへ
    public void OnButtonClickBank()
    {
        AppSceneBase.ChangeScene("Menu", true, 7);
    }
    // プレゼントページへ
    public void OnButtonClickPresentBox()
    {
        AppSceneBase.ChangeScene("Menu", true, 0);
    }

    // お知らせダイアログを開く
    public void OnButtonClickNews()
    {
        // Opens News through the scene's OpenDialog, which reaches HomeScene.OpenDialogCore and
        // the information dialog.
        AppSceneBase.OpenDialog((int)HomeScene.MenuType.News);
    }

    // 30分ランンキングページを開く
    public void OnButtonClickShortRanking()
    {
        // Uses MenuScene.MenuType.ShortRanking as the menu ID, unlike the literal IDs in the two
        // handlers above.
        AppSceneBase.ChangeScene("Menu", true, (int)MenuScene.MenuType.ShortRanking);
    }
}
