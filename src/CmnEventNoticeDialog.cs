/*
 * Fills the notice dialog from one ranking event: the banner texture from its resource, its name,
 * and its end time formatted from the Unix timestamp. The close button only closes.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// Announces a ranking event: its banner, name and when it ends.
/// </summary>
public class CmnEventNoticeDialog : AppDialogBase
{
	[SerializeField]
	[DisplayName("バナーテクスチャ")]
	private UITexture m_BannerTexture;

	[SerializeField]
	[DisplayName("イベント名ラベル")]
	private UILabel m_NameLabel;

	[SerializeField]
	[DisplayName("終了日時ラベル")]
	private UILabel m_EndTimeLabel;

	public void SetData(RankingEventData _event_data)
	{
		// A null event leaves the banner and labels as they were.
		if (_event_data == null)
		{
			return;
		}
		if (m_BannerTexture != null)
		{
			AppUtil.ChangeBannerTexture(m_BannerTexture, _event_data.resource);
		}
		m_NameLabel.SafeText(_event_data.name);
		m_EndTimeLabel.SafeText(TimeUtility.UnixTimeFormat(_event_data.end_timestamp, "yyyy/MM/dd HH:mm"));
	}

	public void OnClickClose()
	{
		Close();
	}
}
