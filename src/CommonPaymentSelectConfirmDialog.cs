/*
 * Asks the player to confirm spending a currency. It shows a title, a message, the amount before
 * and after with a currency icon, and Yes/No or OK buttons. The button handles arrive through the
 * link-prefab creation callbacks, which must run before SetData for the buttons to get labels.
 * SetDataByShopCategory builds the title and message from a shop category and the amount spent,
 * then calls the main SetData. The game-money overload also hides the icons. Pressing a button
 * passes its result to the stored callback and then closes the dialog.
 */
using UnityEngine;
using VelveRix;


/// <summary>
/// 課金石のダイアログ.
/// </summary>
public class CommonPaymentSelectConfirmDialog : AppDialogBase
{
    /// <summary>
    /// 通常ボタンのコールバック用デリゲート
    /// </summary>
    public delegate void OnClickDelegate(DialogResult result);

    /// <summary>
    /// タイトルラベル
    /// </summary>
    [SerializeField, DisplayName("タイトルラベル"), DrawSeparator(false)]
    private UILabel m_LabelTitle;

    /// <summary>
    /// 本文ラベル
    /// </summary>
    [SerializeField, DisplayName("本文ラベル")]
    private UILabel m_LabelMessage;

    /// <summary>
    /// 基になる数のラベル
    /// </summary>
    [SerializeField, DisplayName("ラベル"), BeginGroup("現在数")]
    private UILabel m_LabelCurrentNum;
    /// <summary>
    /// 基になる数のスプライト
    /// </summary>
    [SerializeField, DisplayName("スプライト"), EndGroup]
    private UISprite m_SpriteCurrentNum;

    /// <summary>
    /// アフターの数のラベル
    /// </summary>
    [SerializeField, DisplayName("ラベル"), BeginGroup("変化後")]
    private UILabel m_LabelAfterNum;
    /// <summary>
    /// アフターの数のスプライト
    /// </summary>
    [SerializeField, DisplayName("スプライト"), EndGroup]
    private UISprite m_SpriteAfterNum;

    /// <summary>
    /// ゲームマネーのアイコンのスプライト名
    /// </summary>
    [SerializeField, DisplayName("ゲームマネー"), BeginGroup("アイコンスプライト名"), DrawSpriteNames("m_SpriteCurrentNum")]
    private string m_GameMoneySpriteName;
    /// <summary>
    /// 課金石のアイコンのスプライト名
    /// </summary>
    [SerializeField, DisplayName("課金石"), DrawSpriteNames("m_SpriteCurrentNum")]
    private string m_ChargeVMoneySpriteName;
    /// <summary>
    /// 無課金石のアイコンのスプライト名
    /// </summary>
    [SerializeField, DisplayName("無課金石"), DrawSpriteNames("m_SpriteCurrentNum"), EndGroup]
    private string m_FreeVMoneySpriteName;

    /// <summary>
    /// ボタンのグリッド.
    /// </summary>
    [SerializeField, DisplayName("ボタンUIGrid")]
    private UIGrid m_GridButtons;

    /// <summary>
    /// 共通ダイアログボタンインスタンスハンドル（肯定）.
    /// </summary>
    private CmnDialogButton m_ButtonYes = null;
    /// <summary>
    /// 共通ダイアログボタンインスタンスハンドル（否定）.
    /// </summary>
    private CmnDialogButton m_ButtonNo = null;

    /// <summary>
    /// 通常ボタンのコールバック
    /// </summary>
    private OnClickDelegate m_ClickDelegate = null;

    /// <summary>
    /// 肯定ボタン生成時のコールバック関数.
    /// </summary>
    private void OnCreateLinkButtonYes(LinkPrefab linkPrefab, GameObject create)
    {
        // ダイアログ共通プレハブ.
        m_ButtonYes = create.GetComponent<CmnDialogButton>();
    }

    /// <summary>
    /// 否定ボタン生成時のコールバック関数.
    /// </summary>
    private void OnCreateLinkButtonNo(LinkPrefab linkPrefab, GameObject create)
    {
        // ダイアログ共通プレハブ.
        m_ButtonNo = create.GetComponent<CmnDialogButton>();
    }

    /// <summary>
    /// ダイアログの情報を設定.
    /// </summary>
    /// <param name="title">タイトル.</param>
    /// <param name="message">本文.</param>
    /// <param name="style">ボタンの種類.</param>
    /// <param name="after">アフターの数.</param>
    /// <param name="callback">ボタンのコールバック.</param>
    public void SetData(string title, string message, DialogButtonStyle style, CurrencyType type, int before, int after, OnClickDelegate callback)
    {
        // ボタンの設定
        switch (style)
        {
            // Yes/No shows both buttons with texts 20000 and 20001.
            case DialogButtonStyle.YesNo:
                if (null != m_ButtonYes)
                {
                    m_ButtonYes.Label = TextData.GetText(20000);
                    m_ButtonYes.gameObject.SetActive(true);
                }
                if (null != m_ButtonNo)
                {
                    m_ButtonNo.Label = TextData.GetText(20001);
                    m_ButtonNo.gameObject.SetActive(true);
                }
                break;
            // OK reuses the Yes button with text 20002 and hides No, so pressing it calls back
            // with DialogResult.OK.
            case DialogButtonStyle.OK:
                if (null != m_ButtonYes)
                {
                    // テキストをOKに変更する.
                    m_ButtonYes.Label = TextData.GetText(20002);
                    m_ButtonYes.gameObject.SetActive(true);
                }
                if (null != m_ButtonNo)
                {
                    m_ButtonNo.gameObject.SetActive(false);
                }
                break;

            // Any other style only logs a warning and leaves the buttons as they were.
            default:
                DWDebug.LogWarning(
                    string.Format("{0}はボタンスタイル[{1}]には対応していません。", typeof(CommonPaymentSelectConfirmDialog).Name, style)
                );
                break;
        }

        // The currency name is the format argument of the default message 30004. For any other
        // currency it stays empty.
        string consumption_add_txt = string.Empty;
        // 本文.
        switch (type)
        {
            case CurrencyType.GameMoney: consumption_add_txt = TextData.GetText(50400); break;
            case CurrencyType.FreeVMoney: consumption_add_txt = TextData.GetText(50401); break;
            case CurrencyType.ChargeVMoney: consumption_add_txt = TextData.GetText(50402); break;
        }

        // タイトル、本文、値
        m_LabelTitle.SafeText(title ?? TextData.GetText(30003));
        // Only null falls back to a default. An empty string is shown as it is.
        m_LabelMessage.SafeText(message ?? TextData.GetText(30004, consumption_add_txt));
        // The amounts are shown exactly as passed. The difference between them is not calculated
        // here.
        m_LabelCurrentNum.SafeText(before.ToString());
        m_LabelAfterNum.SafeText(after.ToString());

        
        // For any other currency type the sprite names are left unchanged.
        switch (type)
        {
            case CurrencyType.GameMoney: 
                m_SpriteCurrentNum.spriteName = m_GameMoneySpriteName;
                m_SpriteAfterNum.spriteName = m_GameMoneySpriteName;
                break;
            case CurrencyType.FreeVMoney: 
                m_SpriteCurrentNum.spriteName = m_FreeVMoneySpriteName;
                m_SpriteAfterNum.spriteName = m_FreeVMoneySpriteName;
                break;
            case CurrencyType.ChargeVMoney: 
                m_SpriteCurrentNum.spriteName = m_ChargeVMoneySpriteName;
                m_SpriteAfterNum.spriteName = m_ChargeVMoneySpriteName;
                break;
        }

        // 引数に渡されたものを控えておく
        m_ClickDelegate = callback;

        // ボタン数の反映.
        if (null != m_GridButtons)
        {
            // Makes the grid lay out again, because the Yes/No switch above may have hidden or
            // shown a button.
            m_GridButtons.repositionNow = true;
        }
    }

    /// <summary>
    /// ダイアログの情報を設定　ショップカテゴリー用.
    /// </summary>
    public void SetDataByShopCategory(int shop_category, DialogButtonStyle style, CurrencyType type, int before, int after, OnClickDelegate callback)
    {
        // タイトル、本文
        string title = null;
        // A title or message left null here falls back to the defaults in SetData.
        string message = null;

        // 消費文章
        string consumption_txt = string.Empty;
        string consumption_add_txt = string.Empty;
        string consumption_txt2 = string.Empty;

        // 消費数量文章作り
        int num = before - after;
        // The spent amount is before minus after, for example 100 - 70 = 30. The spending line is
        // only built when this is positive. Game money uses text 30007 with the amount first,
        // while the other currencies use 30008 with the name first.
        if (num > 0)
        {
            switch (type)
            {
                case CurrencyType.GameMoney:
                    consumption_txt = TextData.GetText(50400);
                    consumption_add_txt = TextData.GetText(30007, num, consumption_txt);
                    break;

                case CurrencyType.FreeVMoney:
                    consumption_txt = TextData.GetText(50401);
                    consumption_add_txt = TextData.GetText(30008, consumption_txt, num);
                    break;

                case CurrencyType.ChargeVMoney:
                    consumption_txt = TextData.GetText(50402);
                    consumption_add_txt = TextData.GetText(30008, consumption_txt, num);
                    break;
            }
        }

        // Category 0 sets no text and logs nothing. Category 5 and any unlisted value log a
        // warning. Either way the title stays null and the default is used.
        switch (shop_category)
        {
            case 0:                             // 友情ポイント交換.
                break;
            case 1:                             // 進化素材交換.
                title = TextData.GetText(51011);
                consumption_txt2 = TextData.GetText(51012);
                break;
            case 2:                             // イリュージョン交換.
                title = TextData.GetText(51007);
                consumption_txt2 = TextData.GetText(51008);
                break;
            case 3:                             // 進化ポイント交換.
                title = TextData.GetText(51018);
                consumption_txt2 = TextData.GetText(51019);
                break;
            case 4:                             // ガチャ購入（クリアポイント）.
                title = TextData.GetText(90500);
                consumption_txt2 = TextData.GetText(90501);
                break;
            case 6:                             // ユベル召喚
                title = TextData.GetText(100910);
                consumption_txt2 = TextData.GetText(100911);
                break;
            case 7:                             // 個数の最大値を適応したものの交換.
                title = TextData.GetText(51060);
                consumption_txt2 = TextData.GetText(51061);
                break;

            default:
                DWDebug.LogWarning(
                    string.Format("{0}はショップカテゴリ[{1}]には対応していません。", typeof(CommonPaymentSelectConfirmDialog).Name, shop_category)
                );
                break;
        }

        // The two lines are joined only when both exist. Otherwise the message stays null and
        // SetData uses its default, as it always does for category 0 or when nothing is spent.
        if(!string.IsNullOrEmpty(consumption_add_txt) && !string.IsNullOrEmpty(consumption_txt2))
            message = consumption_add_txt + "\n" + consumption_txt2;

        SetData(title, message, style, type, before, after, callback);
    }



    /// <summary>
    /// ダイアログの情報を設定　ゲームマネー専用.
    /// </summary>
    public void SetData(string title, string message, DialogButtonStyle style, int before, int after, OnClickDelegate callback)
    {
        // The main SetData sets the game-money sprite names first, and then both icons are hidden.
        SetData(title, message, style, CurrencyType.GameMoney, before, after, callback);
        m_SpriteCurrentNum.gameObject.SafeActive(false);
        m_SpriteAfterNum.gameObject.SafeActive(false);
    }


    /// <summary>
    /// はいボタンリリース
    /// </summary>
    public void OnButtonClickYes()
    {
        // 通知
        if (null != m_ClickDelegate)
        {
            // The callback runs before Close, so it still sees the dialog open.
            m_ClickDelegate(DialogResult.OK);
        }
        // ダイアログを閉じる
        Close();
    }

    /// <summary>
    /// いいえボタンリリース
    /// </summary>
    public void OnButtonClickNo()
    {
        // 通知
        if (null != m_ClickDelegate)
        {
            // Cancel is reported before the dialog closes, the same way as for Yes.
            m_ClickDelegate(DialogResult.Cancel);
        }
        // ダイアログを閉じる
        Close();
    }
}
