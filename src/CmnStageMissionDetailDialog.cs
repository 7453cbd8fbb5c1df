/*
 * Shows one stage mission's condition and reward. SetData writes the fixed headings, then, for a
 * non-null mission, builds the mission title and condition text from the mission type and
 * condition value. It also shows the first reward in a purchase list item, whose reference comes
 * from the inspector or from OnCreateListItem.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// ステージミッション詳細ダイアログ
/// </summary>
public class CmnStageMissionDetailDialog : AppDialogBase {

	/// <summary> タイトルラベル </summary>
	[SerializeField]
	[DisplayName("タイトル(条件)ラベル")]
	private UILabel	m_TitleLabel;
	/// <summary> ミッション名 </summary>
	[SerializeField]
	[DisplayName("ミッションタイトル")]
	private UILabel	m_MissionTitleLabel;
	/// <summary> ミッション内容 </summary>
	[SerializeField]
	[DisplayName("条件ラベル")]
	private UILabel	m_MissionConditionLabel;
	/// <summary> 報酬名表示 </summary>
	[SerializeField]
	[DisplayName("タイトル(報酬)ラベル")]
	private UILabel	m_RewardTitleLabel;
	/// <summary> 報酬表示 </summary>
	[SerializeField]
	[DisplayName("報酬表示(Link)")]
	private CmnPurchaseListItem	m_PurchaseListItem;

	/// <summary>
	/// ステージミッション詳細のセットアップ
	/// </summary>
	public void SetData(MissionData _mission)
	{
		if(m_TitleLabel != null) {
			m_TitleLabel.SafeText(TextData.GetText(40400));
		}

		// 以下、SetUp
		if(_mission == null) {
			return;
		}

		int type = _mission.Master.mission_type;
		// The condition value is a float and is passed together with the mission type to
		// AppUtil.GetMissionConditionText.
		float condition_value = _mission.ConditionMaster.value;

		// ミッション名
		if(m_MissionTitleLabel != null) {
			m_MissionTitleLabel.SafeText(AppUtil.GetMissionTitleText(type));
		}
		// ミッション内容
		if(m_MissionConditionLabel != null) {
			m_MissionConditionLabel.SafeText(AppUtil.GetMissionConditionText(type, condition_value));
		}

		if(m_RewardTitleLabel != null) {
			m_RewardTitleLabel.SafeText(TextData.GetText(40401));
		}
		// 報酬表示
		if(m_PurchaseListItem != null) {
			CmnPurchaseListItem.Data data = new CmnPurchaseListItem.Data();
			// Only the first entry of RewardList is shown, and any further rewards are not
			// displayed.
			data.data = _mission.RewardList[0];
			m_PurchaseListItem.SetData(data);
		}
	}

	// オブジェクトを生成した際に呼ばれるコールバック-報酬
	public void OnCreateListItem(LinkPrefab linkPrefab, GameObject create)
	{
		m_PurchaseListItem = create.GetComponent<CmnPurchaseListItem>();
	}
}
