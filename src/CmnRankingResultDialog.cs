/*
 * Fills a ranking result dialog for one ranking entry. SetData sets the title and period headings
 * from text data, wraps the rank and person data in a RankingUserData for the own-rank element,
 * and formats the holding period from the rank's start and end timestamps. The own-rank reference
 * may come from the inspector or from OnCreateRankingMe, and SetData skips that element while the
 * reference is null.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// ランキングの情報をまとめたダイアログ
/// </summary>
public class CmnRankingResultDialog : AppDialogBase {

	// ダイアログのタイトル
	[SerializeField]
	[DisplayName("タイトル")]
	private UILabel	m_DialogTitle;

	// 自分の順位
	[DisplayName("自分の順位(link)")]
	[SerializeField]
	private CmnRankingUser	m_RankingMe;

	// 開催期間
	[BeginGroup("開催期間")]
	[SerializeField]
	[DisplayName("開催期間(タイトル)")]
	private UILabel	m_HoldingPeriodTitle;
	[EndGroup]
	[SerializeField]
	[DisplayName("開催期間(値)")]
	private UILabel	m_HoldingPeriodValue;

	/// <summary>
	/// 初期データの設定
	/// </summary>
	public void SetData(ShortRankingUser _rank, PersonDataGroup _person_data)
	{
		if(m_DialogTitle != null) {
			m_DialogTitle.SafeText(TextData.GetText(52100));
		}

		RankingUserData rudata = new RankingUserData(_rank, _person_data);
		if (m_RankingMe != null) {
			m_RankingMe.SetData(rudata, true);
		}

		if (m_HoldingPeriodTitle != null) {
			m_HoldingPeriodTitle.SafeText(TextData.GetText(52101));
		}
		// 開催期間
		if (m_HoldingPeriodValue != null) {
			// The period text comes from AppUtil.GetPeriodText with the start and end timestamps
			// and the HH:mm pattern, which gives 24-hour hours and minutes.
			m_HoldingPeriodValue.SafeText(AppUtil.GetPeriodText(_rank.start_timestamp, _rank.end_timestamp, "HH:mm"));
		}
	}
	public void OnClickCloseButton(){
		Close();
	}

	// Linkした要素を生成した際に呼ばれるコールバック - 閉じるボタン
	void OnCreateCloseButton(LinkPrefab linkPrefab, GameObject create)
	{
		CmnDialogButton button = create.GetComponent<CmnDialogButton>();
		// The created close button becomes a positive-category button with its own label and sound
		// effect name.
		button.Category = DialogButtonCategory.Positive;
		button.Label = TextData.GetText(52102);

		button.SEName = "SE_SE_0002";
	}

	// Linkした要素を生成した際に呼ばれるコールバック - 自分の順位
	void OnCreateRankingMe(LinkPrefab linkPrefab, GameObject create)
	{
		// Replaces any inspector-assigned reference with the created instance, so a SetData call
		// made after link creation fills this element.
		m_RankingMe = create.GetComponent<CmnRankingUser>();
	}
}
