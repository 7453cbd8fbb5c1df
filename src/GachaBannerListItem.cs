/*
 * Fills a list item from a gacha group's master with its banner texture, group name and end time,
 * and passes the group to the item's callback when the banner is clicked. OnItemShow stores the
 * shown item so that OnClickBanner can reach it.
 */
using System;
using UnityEngine;
using VelveRix;

/// <summary>
/// A gacha group's banner in the gacha top list; a click opens the group.
/// </summary>
public class GachaBannerListItem : ListItemGeneric<GachaBannerListItem.Data>
{
	[SerializeField]
	[DisplayName("バナーテクスチャ")]
	private UITexture m_BannerTexture;

	[SerializeField]
	[DisplayName("ガチャ名ラベル")]
	private UILabel m_NameLabel;

	[SerializeField]
	[DisplayName("終了日時ラベル")]
	private UILabel m_EndTimeLabel;

	/// <summary>
	/// Replaced on each show. Before the first show it is null, and a click does nothing.
	/// </summary>
	private Data m_Data;

	protected override void OnItemShow(int index, Data item)
	{
		m_Data = item;
		GachaGroupMaster master = item.gacha_group_data.GroupMaster;
		if (m_BannerTexture != null)
		{
			AppUtil.ChangeBannerTexture(m_BannerTexture, master.button_resource);
		}
		m_NameLabel.SafeText(master.gacha_group_name);
		// A group with no end time (0) shows none.
		m_EndTimeLabel.SafeText(0 < master.valid_to ? TimeUtility.UnixTimeFormat(master.valid_to, "MM/dd HH:mm") : string.Empty);
	}

	protected override void OnItemHide(int index, Data item)
	{
	}

	protected override void OnItemRelease(int index, Data item)
	{
	}

	public void OnClickBanner()
	{
		if (m_Data != null && m_Data.click_func != null)
		{
			m_Data.click_func(m_Data.gacha_group_data);
		}
	}

	public class Data
	{
		public GachaGroupData gacha_group_data;
		/// <summary>
		/// May be null, in which case the click is ignored.
		/// </summary>
		public Action<GachaGroupData> click_func;
	}
}
