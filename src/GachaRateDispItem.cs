/*
 * Fills one row of the gacha rate list, showing the group's rarity icon, its percentage text and
 * how many prize kinds it holds. A null group hides the row.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// ガチャ確率表示リストの項目クラスです.
/// </summary>
public class GachaRateDispItem : DWBehaviour
{
	[DisplayName("レアリティアイコン(Link)")]
	[SerializeField]
	private CmnRarityIcon m_RarityIcon;

	[DisplayName("確率表示ラベル")]
	[SerializeField]
	private UILabel m_PercentageLabel;

	[DisplayName("種類数表示ラベル")]
	[SerializeField]
	private UILabel m_KindNumLabel;

	/** 確率情報 */
	private GachaRateInfoGroup m_RateInfo;

	/// <summary>
	/// 確率情報を設定
	/// </summary>
	public void SetData(GachaRateInfoGroup _rate_info)
	{
		m_RateInfo = _rate_info;

		if(m_RateInfo == null) 
		{
			gameObject.SafeActive(false);
			return;
		}
		gameObject.SafeActive(true);

		if(m_RarityIcon != null) 
		{
			m_RarityIcon.SetData(m_RateInfo.rarity);
		}

		if(m_PercentageLabel != null) 
		{
			m_PercentageLabel.SafeText(VelveRix.TextData.GetText(90400 ,new object[]{ m_RateInfo.percentage }));
		}

		if(m_KindNumLabel != null) 
		{
			// A null prize list counts as zero kinds. A group with 5 prizes formats text 90401
			// with 5.
			int _num = (m_RateInfo.prize_list == null) ? 0 : m_RateInfo.prize_list.Length;
			m_KindNumLabel.SafeText(VelveRix.TextData.GetText(90401 , _num));
		}
	}
	
	#region リンク関数
	/// <summary>
	/// レアリティアイコンアイコンの作成
	/// </summary>
	public void OnCreateRarityIcon(LinkPrefab linkPrefab, GameObject create)
	{
		// The linked instance replaces any serialized icon.
		m_RarityIcon = create.GetComponent<CmnRarityIcon>();
	}
	#endregion
}
