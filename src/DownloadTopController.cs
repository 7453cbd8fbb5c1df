using UnityEngine;
using VelveRix;

/// <summary>
/// The first-download screen: the progress bar, percent and file count of DownloadScene's
/// progress, updated each frame, over a list of tips that a tap moves on.
/// </summary>
public class DownloadTopController : AppMenuBase
{
	[SerializeField][DisplayName("進捗バー")] private UIProgressBar m_ProgressBar;
	[SerializeField][DisplayName("進捗率ラベル")] private UILabel m_PercentLabel;
	[SerializeField][DisplayName("ファイル数ラベル")] private UILabel m_CountLabel;
	[SerializeField][DisplayName("Tipsアダプタ")] private ListItemAdapter m_TipsAdapter;
	[SerializeField][DisplayName("Tipsテクスチャリスト")] private DownloadTipsTextureList m_TipsTextureList;

	private void Start()
	{
		if (m_TipsAdapter != null && m_TipsTextureList != null && m_TipsTextureList.tipsTextureList != null)
		{
			m_TipsAdapter.Create(m_TipsTextureList.tipsTextureList);
		}
	}

	private void Update()
	{
		DownloadScene.DownloadSceneParam param = DownloadScene.Param;
		if (param == null)
		{
			return;
		}
		float progress = Mathf.Clamp01(param.currentProgress);
		if (m_ProgressBar != null)
		{
			m_ProgressBar.value = progress;
		}
		m_PercentLabel.SafeText(Mathf.FloorToInt(progress * 100f) + "%");
		m_CountLabel.SafeText((param.currentPhase == DownloadScene.Phase.Download && 0 < param.totalDownloadNum) ? param.currentDownloadNum + "/" + param.totalDownloadNum : string.Empty);
	}

	/// <summary>
	/// A tapped tip (DownloadTipsListItem sends this up) moves the list to the next one, round to
	/// the first after the last.
	/// </summary>
	private void OnTipsListItemClick()
	{
		if (m_TipsAdapter == null || m_TipsAdapter.ItemCount <= 0)
		{
			return;
		}
		m_TipsAdapter.SmoothScroll((m_TipsAdapter.Index + 1) % m_TipsAdapter.ItemCount);
	}
}
