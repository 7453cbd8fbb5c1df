/*
 * Shows ranking reward information. SetData fills the title, body and caption from fixed text
 * entries and hands the reward array to a list adapter, which builds the reward list. Each UI
 * reference is checked for null first, so an unassigned label is skipped rather than causing a
 * failure. The close-button link callback configures the created button as positive, with its own
 * label and sound.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// ランキングの報酬の情報をまとめたダイアログ
/// </summary>
public class CmnRankingResultRewardDialog : AppDialogBase {

	// ダイアログのタイトル
	[SerializeField]
	[DisplayName("タイトル")]
	private UILabel	m_DialogTitle;

	// 本文
	[SerializeField]
	[DisplayName("本文")]
	private UILabel	m_BodyText;

	// キャプション
	[SerializeField]
	[DisplayName("キャプション")]
	private UILabel	m_CaptionText;

	// 報酬
	[SerializeField]
	[DisplayName("報酬リストアダプタ")]
	private ListItemAdapter	m_RewardAdapter;

	/// <summary>
	/// 初期データの設定
	/// </summary>
	public void SetData(RankingReward[] _reward_list)
	{
		if(m_DialogTitle != null) {
			m_DialogTitle.SafeText(TextData.GetText(52200));
		}
		// 本文
		if (m_BodyText != null) {
			m_BodyText.SafeText(TextData.GetText(52201));
		}
		// キャプション
		if (m_CaptionText != null) {
			m_CaptionText.SafeText(TextData.GetText(52202));
		}
		// 報酬
		if (m_RewardAdapter != null) {
			// No check on _reward_list is made here, so the array reaches the adapter exactly as
			// the caller passed it.
			m_RewardAdapter.Create<RankingReward>(_reward_list);
		}
	}
	public void OnClickCloseButton(){
		Close();
	}

	// Linkした要素を生成した際に呼ばれるコールバック - 閉じるボタン
	void OnCreateCloseButton(LinkPrefab linkPrefab, GameObject create)
	{
		CmnDialogButton button = create.GetComponent<CmnDialogButton>();
		button.Category = DialogButtonCategory.Positive;
		button.Label = TextData.GetText(52203);

		button.SEName = "SE_SE_0003";
	}
}
