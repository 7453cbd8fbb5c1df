/*
 * Shows a yes/no confirmation before a sortie, listing action points and bank points before and
 * after the quest.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// クエスト選択画面の一部
/// </summary>
public class QuestSortieConfirmDialog : CommonDialog
{
#pragma warning disable 649
    [DisplayNameAttribute("行動ポイントテキスト")]
    [SerializeField] UILabel m_ActionPointLabel;                // 行動ポイント
    [DisplayNameAttribute("行動ポイント変化ラベル")]
    [SerializeField] UILabel m_ActionPointChangeLabel;          // 行動ポイント変化
    [DisplayNameAttribute("獲得貯金ポイントテキスト")]
    [SerializeField] UILabel m_BankLabel;                       // 貯金ポイント
    [DisplayNameAttribute("獲得貯金ポイント変化ラベル")]
    [SerializeField] UILabel m_BankChangeLabel;                 // 貯金ポイント変化
#pragma warning restore 649


    #region 表示設定
    /// <summary>
    /// ダイアログにデータをセットする
    /// </summary>
    public void SetData(int consume_stamina, int bank_before, int bank_after, OnButtonClickDelegate callback)
    {
        // The base SetData applies two texts, no third value, YesNo buttons and the click callback
        // before the four labels are filled.
        SetData(TextData.GetText(40611), TextData.GetText(40610), null, DialogButtonStyle.YesNo, callback);

        m_ActionPointLabel.SafeText(TextData.GetText(40612));   // 行動ポイント
        // Shows current stamina and the value after spending consume_stamina; with 50 current and
        // 10 consumed it shows 50 and 40.
        m_ActionPointChangeLabel.SafeText(TextData.GetText(40613, RuntimeData.CurrentStamina, RuntimeData.CurrentStamina - consume_stamina));

        m_BankLabel.SafeText(TextData.GetText(40614));          // 貯金ポイント
        m_BankChangeLabel.SafeText(TextData.GetText(40615, bank_before, bank_after));
    }

    #endregion 表示設定
}
