using UnityEngine;
using VelveRix;


/// <summary>
/// メニューボタンの共通表示クラス.
/// </summary>
public class CmnButtonMenuDisplay : DWBehaviour
{
	/// <summary>
	/// アイコンスプライト.
	/// </summary>
	[SerializeField]
	[DisplayName("アイコンスプライト")]
	private UISprite m_IconSprite;

	/// <summary>
	/// ボタンテキストラベル.
	/// </summary>
	[DisplayName("ボタンテキストラベル")]
	[SerializeField]
	private UILabel m_ButtonTextLabel;

	/// <summary>
	/// 情報を設定する.
	/// </summary>
	public void SetData(string _sprite_name, string _button_text)
	{
		// アイコンスプライトに反映させる.
		if (m_IconSprite != null)
		{
			// A missing sprite or label is skipped individually.
			m_IconSprite.spriteName = _sprite_name;
		}
		if (m_ButtonTextLabel != null)
		{
			m_ButtonTextLabel.SafeText(_button_text);
		}
	}
}
