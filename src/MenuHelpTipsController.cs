/*
 * Help dialog that pages through tip images. Awake loads a downloadable prefab and feeds its
 * texture list to the adapter, and each tap on an image scrolls forward one page.
 */
using UnityEngine;
using VelveRix;

public class MenuHelpTipsController : CommonDialog
{
	[SerializeField]
	[DisplayName("Tipsアダプタ")]
	private ListItemAdapter m_TipsAdapter = null;

	protected override void Awake()
	{
		base.Awake();

		if (null != m_TipsAdapter)
		{
			string listPrefabPath = AppUtil.GetDownloadPrefabPath("Download_TipsTextures_01");
			// Loads asynchronously; the list is filled only if the loaded object carries a
			// DownloadTipsTextureList.
			DWResources.Load<GameObject>(listPrefabPath, (_path, go) =>
			{
				DownloadTipsTextureList tipsTexList = go.GetComponent<DownloadTipsTextureList>();
				if (null != tipsTexList)
				{
					m_TipsAdapter.Create<Texture2D>(tipsTexList.tipsTextureList);
				}
			});
		}
	}

	/// <summary>
	/// tipsをまとめたScrollViewの画像をクリックしたとき
	/// </summary>
	void OnTipsListItemClick()
	{
		// 次の画像へ移動
		if (null != m_TipsAdapter)
		{
			// Moves one page forward.
			m_TipsAdapter.MoveScrollByPage(1);
		}
	}

	/// <summary>
	/// 画面外タップ
	/// 抽象クラスで呼ばれるが記載しないと呼ばれない
	/// </summary>
	void OnClickScroll()
	{
	}
}
