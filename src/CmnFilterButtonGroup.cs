/*
 * Manages a fixed number of filter buttons created through link prefabs. Slot 0 is always an ALL
 * button of type 0. SetFilterButtonInfo places the given filters after ALL and hides unused slots;
 * SetValues and GetValues write and read the checked types. OnChange keeps the selection
 * consistent: checking ALL clears every other filter, checking another filter clears ALL, and
 * unchecking turns ALL back on when nothing else stays checked.
 */
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// フィルタボタングループ
/// </summary>
public class CmnFilterButtonGroup : DWBehaviour
{
	private const int FILTER_TYPE_ALL = 0;
	
	CmnFilterButton[] m_ButtonList;

	// インスペクタ用
	[SerializeField]
	[DisplayName("フィルタボタン数")]
	private int m_ButtonNum;

	/// <summary>
	/// フィルタ情報のセット
	/// </summary>
	public void SetFilterButtonInfo(CmnFilterButton.FilterButtonInfo[] _info_list)
	{
		// 0番目はALL固定とする
		List<CmnFilterButton.FilterButtonInfo> list = new List<CmnFilterButton.FilterButtonInfo>( _info_list );
		// 0番目に追加
		list.Insert( 0, new CmnFilterButton.FilterButtonInfo( FILTER_TYPE_ALL, string.Empty, TextData.GetText(50603) ) ); // "ALL"
		// Example: with 6 slots and 3 filters the array holds 4 entries, so slots 0–3 get data and
		// slots 4–5 are hidden. Entries beyond the slot count are ignored.
		_info_list = list.ToArray();

		// ボタン数分回す
		for ( int i = 0; i < m_ButtonNum; ++i )
		{
			// 要素数
			if ( i < _info_list.Length )
			{
				// フィルタ情報の個数分セット
				m_ButtonList[i].SetData( _info_list[i], OnChange );
			}
			else
			{
				// 無効は null
				m_ButtonList[i].SetData( null, null );
			}
		}
	}

	/// <summary>
	/// フィルタ状態のセット
	/// </summary>
	public void SetValues( int[] _filter )
	{
		foreach ( var button in m_ButtonList )
		{
			// A type is checked only if it appears in _filter; passing {0} checks just ALL.
			if ( button.IsActive )
				button.Checked = System.Array.Exists( _filter, x => x == button.Type );
			else
				button.Checked = false;
		}
	}

	/// <summary>
	/// フィルタ状態の取得
	/// </summary>
	public int[] GetValues()
	{
		List<int> list = new List<int>();
		// Types are returned in slot order, and 0 is included when ALL is checked.
		for ( int i = 0; i < m_ButtonNum; ++i )
		{
			if ( m_ButtonList[i].IsActive &&
				 m_ButtonList[i].Checked )
			{
				list.Add( m_ButtonList[i].Type );
			}
		}

		return list.ToArray();
	}

	/// <summary>
	/// フィルタ状態が変化したときの内部処理
	/// </summary>
	private void OnChange(int _type, bool _checked)
	{
		if ( _checked )
		{
			if( _type == FILTER_TYPE_ALL )
			{ //全て以外を解除
				foreach ( var button in m_ButtonList )
				{
					if( button.IsActive && 
						button.Type != FILTER_TYPE_ALL )
					{
						button.Checked = false;
					}
				}
			}
			else
			{ //全てを解除
				foreach ( var button in m_ButtonList )
				{
					if( button.IsActive && 
						button.Type == FILTER_TYPE_ALL )
					{
						button.Checked = false;
						break;
					}
				}
			}
		}
		else
		{
			// 1つもオンにならないなら、ALLをオンにする
			CmnFilterButton allTypeButton = null;
			bool is_empty = true;
			foreach ( var button in m_ButtonList )
			{
				if( !button.IsActive )
					continue;

				if( button.Type == FILTER_TYPE_ALL )
				{
					allTypeButton = button;
				}
				else
				if( button.Checked )
				{
					is_empty = false;
					break;
				}
			}

			// Example: unchecking the last checked filter turns ALL back on.
			if( is_empty && allTypeButton != null )
			{
				allTypeButton.Checked = true;
			}
		}
	}

	/// <summary>
	/// ボタンが生成されたタイミングで呼ばれるコールバック
	/// </summary>
	public void OnCreateFilterButton(LinkPrefab linkPrefab, GameObject create)
	{
		// 初回のみ
		if( m_ButtonList == null || 
			m_ButtonList.Length == 0 )
		{
			// The array is sized once from m_ButtonNum. Each created button is stored at its link
			// number, which must be below m_ButtonNum.
			m_ButtonList = new CmnFilterButton[m_ButtonNum];
		}

		// ボタン生成
		CmnFilterButton button = create.GetComponent<CmnFilterButton>();
		m_ButtonList[linkPrefab.Number] = button;
	}
}
