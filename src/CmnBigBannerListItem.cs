using UnityEngine;
using VelveRix;

/// <summary>
/// バナーリストアイテム
/// </summary>
public class CmnBigBannerListItem : ListItemGeneric<CmnBigBannerPoster.Data>
{
	#region Variables ///////////////////////////////////////////////////////////

	/// <summary>
	/// 本体
	/// </summary>
	[DisplayName("本体")]
	[SerializeField]
	private CmnBigBannerPoster	m_Body;
		
	/// <summary>
	/// バナーデータ.
	/// </summary>
	private CmnBigBannerPoster.Data m_Data;

	#endregion ///////////////////////////////////////////////////////////////

	#region Methods /////////////////////////////////////////////////////////

	/// <summary>
	/// アイテムを表示したときの処理を記述します.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="item">Item.</param>
	protected override void OnItemShow(int index, CmnBigBannerPoster.Data item)
	{
		// 個別にパラメータをセットする処理を記述する
		m_Data = item;
		// Click behaviour travels inside the data, so the poster needs nothing else.
		m_Body.SetData(m_Data);
	}

	/// <summary>
	/// 非表示になったときの処理.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="item">Item.</param>
	protected override void OnItemHide(int index, CmnBigBannerPoster.Data item)
	{
	}

	/// <summary>
	/// アイテムを破棄したときの処理を記述します.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="item">Item.</param>
	protected override void OnItemRelease(int index, CmnBigBannerPoster.Data item)
	{
	}

	#endregion ///////////////////////////////////////////////////////////////
}
