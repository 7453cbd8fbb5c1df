/*
 * Displays a titled reward list through a list adapter and keeps the passed array in m_RewardList.
 */
using UnityEngine;
using VelveRix;

public class CmnRewardListDialog : CommonDialog {
	/// <summary> アダプター </summary>
	[SerializeField]
	[DisplayName("アダプター")]
	private ListItemAdapter	m_Adapter;

	// 表示用のデータ一覧
	private CmnRewardListItem.Data[] m_RewardList;

	#region GUI呼び出しメソッド
	// 初期化
	public void SetData(string _title, CmnRewardListItem.Data[] _data_list)
	{
		m_LabelTitle.SafeText(_title);

		m_RewardList = _data_list;

		// A null or empty list returns after the title is set, so the adapter is not touched and
		// keeps whatever it showed before.
		if(m_RewardList == null || m_RewardList.Length == 0){
			return;
		}

		if(m_Adapter != null) {
			m_Adapter.Create(m_RewardList);
		}
	}
	#endregion
}
