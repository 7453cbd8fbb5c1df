/*
 * Fills one ranking reward row from a RankingReward, showing the holding period, the rank, the
 * item name, the count and the item icon. Each label is written only if it is assigned.
 * OnCreateItemIcon replaces the serialized icon with the one on the created linked prefab.
 */
#pragma warning( disable : 108, 114, 219 )
using UnityEngine;
using VelveRix;


/// <summary>
/// ランキング報酬一覧アイテム
/// </summary>
public class CmnRankingRewardListItem : VelveRix.ListItemGeneric<RankingReward>
{
	#region SerializeField
	/// <summary>
	/// 開催期間ラベル
	/// </summary>
	[SerializeField, DisplayName("開催期間ラベル")]
	private UILabel m_HoldingPeriodLabel;

	/// <summary>
	/// 順位ラベル
	/// </summary>
	[SerializeField, DisplayName("順位ラベル")]
	private UILabel m_RankLabel;

	/// <summary>
	/// アイテム名ラベル
	/// </summary>
    [SerializeField, BeginGroup("報酬内容"), DisplayName("アイテム名")]
	private UILabel m_ItemNameLabel;

	/// <summary>
	/// アイテム数ラベル
	/// </summary>
    [SerializeField, DisplayName("個数")]
    private UILabel m_ItemNumLabel;

	/// <summary>
	/// アイテムアイコン(link)
	/// </summary>
	[SerializeField, EndGroup, DisplayName("アイテムアイコン(link)")]
	private CmnItemIcon m_ItemIcon;
	#endregion

	#region PRIVATE
	protected override void OnItemShow(int index, RankingReward _reward)
	{
		if (m_HoldingPeriodLabel != null)
		{
			// Builds the period text from the start and end timestamps, passing the "HH:mm" format
			// to GetPeriodText.
			m_HoldingPeriodLabel.SafeText(AppUtil.GetPeriodText(_reward.start_timestamp, _reward.end_timestamp, "HH:mm"));
		}
		if (m_RankLabel != null)
		{
			m_RankLabel.SafeText(TextData.GetText(52204, _reward.rank));
		}
		if (m_ItemNameLabel != null)
		{
			m_ItemNameLabel.SafeText(_reward.name);
		}
		if (m_ItemNumLabel != null)
		{
			m_ItemNumLabel.SafeText(TextData.GetText(50200, _reward.num));
		}
		if (m_ItemIcon != null)
		{
			m_ItemIcon.SetData(_reward);
		}
	}

	protected override void OnItemHide(int index, RankingReward item)
	{
		//何もしない
	}

	protected override void OnItemRelease(int index, RankingReward item)
	{
		//何もしない
	}

	/// <summary>
	/// プレハブクリエイト
	/// </summary>
	private void OnCreateItemIcon(VelveRix.LinkPrefab linkPrefab, GameObject create)
	{
		// Replaces the serialized icon reference, and may set it to null if the created object has
		// no CmnItemIcon.
		m_ItemIcon = create.GetComponent<CmnItemIcon>();
	}
	#endregion
}
