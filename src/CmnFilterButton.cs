/*
 * One toggle in a filter group. SetData gives it a type and either an icon sprite or a text label,
 * or hides it when given null. Toggle changes are forwarded to the owner's callback along with the
 * type and checked state. The UIToggle arrives through a link-prefab callback that must run before
 * SetData, because SetData writes Checked.
 */
using UnityEngine;
using System;
using VelveRix;

/// <summary>
///  フィルタボタン
/// </summary>
public class CmnFilterButton : DWBehaviour
{
	// フィルタータイプ定義
	public class FilterButtonInfo
	{
		public int type;
		public string sprite_name; // NOTE:Sprite名とTextは排他的
		public string text;

		public FilterButtonInfo(int _type, string _sprite, string _text = "")
		{
			type = _type;
			sprite_name = _sprite;
			text = _text;
		}
	}

	// インスペクタ用
	[DisplayName("アイコン")]
	[SerializeField]
	private UISprite m_IconSprite;
	[SerializeField]
	[DisplayName("ALL用ラベル")]
	private UILabel m_AllLabel;
	[DisplayName("トグル(Link)")]
	[SerializeField]
	private UIToggle m_Toggle;

	FilterButtonInfo m_ButtonInfo;
	System.Action<int, bool> m_OnClickFunc;

	public int Type
	{
		get
		{
			return m_ButtonInfo.type;
		}
	}

	public bool Checked
	{
		get
		{
			return m_Toggle.value;
		}
		set
		{
			m_Toggle.value = value;
		}
	}

	// 有効ボタンかチェック
	public bool IsActive
	{
		get
		{
			// A null info marks an unused slot. Type dereferences the info, so read it only when
			// this is true.
			return m_ButtonInfo == null ? false : true;
		}
	}

	public void SetData(
		FilterButtonInfo _info
		, System.Action<int, bool> _click_funf
	)
	{
		m_ButtonInfo = _info;
		m_OnClickFunc = _click_funf;
		Checked = false;

		if( m_ButtonInfo == null )
		{
			// アクティブにしない
			gameObject.SafeActive( false );
		}
		else
		{
			// リソース名から表示関連のデータを取得
			m_IconSprite.gameObject.SafeActive( false );
			m_AllLabel.gameObject.SafeActive( false );
			// Only an exact empty string selects the text label; a null sprite name still takes
			// the icon branch.
			if( m_ButtonInfo.sprite_name != string.Empty )
			{
				m_IconSprite.spriteName = m_ButtonInfo.sprite_name;
				// アクティブに
				m_IconSprite.gameObject.SafeActive( true );
			}
			else
			{
				m_AllLabel.SafeText( m_ButtonInfo.text );
				m_AllLabel.gameObject.SafeActive( true );
			}
		}
	}


	void OnChange()
	{ // トグルが反応したときに呼ぶ関数
		if ( m_OnClickFunc != null )
		{
			m_OnClickFunc( Type, Checked );
		}
	}

	// Toggleが生成された時に呼ばれる
	public void OnCreateToggle( LinkPrefab linkPrefab, GameObject create )
	{
		m_Toggle = create.GetComponent<UIToggle>();
		// Group 0 keeps this toggle out of NGUI radio grouping, so several filters can be checked
		// at once.
		m_Toggle.group = 0;
		m_Toggle.value = false;
		EventDelegate.Add( m_Toggle.onChange, new EventDelegate( OnChange ) );
	}
}
