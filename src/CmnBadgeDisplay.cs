using UnityEngine;
using VelveRix;


/// <summary>
/// バッジ表示クラス.
/// </summary>
public class CmnBadgeDisplay : DWBehaviour
{
	/// <summary>
	/// ラベル.
	/// </summary>
	[DisplayName("ラベル")]
	[SerializeField]
	private UILabel	m_NumLabel;

	/// <summary>
	/// データを設定する.
	/// </summary>
	/// <param name="_num">数字.</param>
	/// <param name="_is_auto_disable">0以下の場合勝手にガッシュをオフにするかどうか.</param>
	public void SetData(int _num, bool _is_auto_disable = true)
	{
		// The label is updated even when the badge ends up hidden. Zero or negative counts hide it
		// only if auto-disable is on.
		gameObject.SafeActive(true);
		// ラベルに反映する.
		if (m_NumLabel != null)
		{
			m_NumLabel.SafeText(_num.ToString());
		}

		if (_is_auto_disable == true)
		{
			if (_num <= 0)
			{
				gameObject.SafeActive(false);
			}
		}
	}
	
	/// <summary>
	/// データを設定する.
	/// </summary>
	/// <param name="_text">テキスト.</param>
	/// <param name="_is_auto_disable">勝手にガッシュをオフにするかどうか.</param>
	public void SetData(string _text, bool _is_auto_disable = true)
	{
		gameObject.SafeActive(true);
		// ラベルに反映する.
		if (m_NumLabel != null)
		{
			m_NumLabel.SafeText(_text);
		}

		if (_is_auto_disable == true)
		{
			// In this overload, auto-disable hides the badge whatever the text is.
			gameObject.SafeActive(false);
		}
	}
}
