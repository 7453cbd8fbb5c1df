/*
 * Wraps one battle drop counter made of an icon sprite and a CmnNumberDisplay, passing sprite
 * names, values and text colour on to them. The setters check each reference for null and do
 * nothing when it is missing. Value and TextColor read the number display directly.
 */
using UnityEngine;
using VelveRix;

public class BattleDropItemDisplay : DWBehaviour
{
	// スプライト:アイテム
	[SerializeField, DisplayName("アイテムのアイコン")] private UISprite m_ItemSprite = null;
	// スプライト:アイテム数
	[SerializeField, DisplayName("アイテム数")] private CmnNumberDisplay m_ItemNum = null;

	//-----------------------------------------------
	//
	// GetterSetter
	//
	//-----------------------------------------------

	public int Value { get { return m_ItemNum.Value; } }
	public string TextColor { get { return m_ItemNum.TextColor; } set { m_ItemNum.TextColor = value; } }

	//-----------------------------------------------
	//
	// メソッド
	//
	//-----------------------------------------------

	/// <summary>
	/// アイテムのスプライトをセット
	/// </summary>
	public void SetIconSprite(string _spritename)
	{
		if (m_ItemSprite != null) {
			m_ItemSprite.spriteName = _spritename;
		}
	}

	/// <summary>
	/// アイテムのスプライトを取得
	/// </summary>
	public string GetIconSprite()
	{
		if (m_ItemSprite != null) {
			return m_ItemSprite.spriteName;
		}
		return null;
	}

	/// <summary>
	/// アイテム数をセット
	/// </summary>
	public void SetItemNum(int _num)
	{
		if (m_ItemNum != null) {
			m_ItemNum.SetValue(_num);
		}
	}

	/// <summary>
	/// アイテム数を加算
	/// </summary>
	public void AddItemNum(int _add_num)
	{
		if (m_ItemNum != null) {
			// Adds to the value shown now; for example, a display at 12 given 3 is set to 15.
			m_ItemNum.SetValue(m_ItemNum.Value + _add_num);
		}
	}

	/// <summary>
	/// アイテム数を変化
	/// </summary>
	public void SetTargetItemNum(int _num, float _sec = 1.0f)
	{
		if (m_ItemNum != null) {
			// Hands the target and the duration in seconds (default 1.0) to
			// CmnNumberDisplay.SetTarget instead of setting the value at once.
			m_ItemNum.SetTarget(_num, _sec);
		}
	}

	/// <summary>
	/// アイテム数を変化
	/// </summary>
	public void AddTargetItemNum(int _add_num, float _sec = 1.0f)
	{
		if (m_ItemNum != null) {
			// The target is taken relative to the value shown at the moment of the call.
			m_ItemNum.SetTarget(m_ItemNum.Value + _add_num , _sec);
		}
	}

	/// <summary>
	/// 表示状態を変更
	/// </summary>
	public void SetVisible(bool _visible)
	{
		this.gameObject.SafeActive(_visible);
	}
}
