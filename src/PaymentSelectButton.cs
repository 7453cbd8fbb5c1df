/*
 * Price button for one currency. SetData picks the icon for the currency, enables the button when
 * the player holds enough, and fills the label from a text entry formatted with the price.
 * SetEnable switches the collider and the background sprite together.
 */
using UnityEngine;
using VelveRix;

public class PaymentSelectButton : DWBehaviour {
	/// <summary>ラベル</summary>
	[DrawSeparator(false)]
	[SerializeField, DisplayName("ラベル")]
	private UILabel	m_Label;
	/// <summary>アイコンスプライト</summary>
	[SerializeField, DisplayName("アイコンスプライト")]
	private UISprite m_SpriteIcon;
	[SerializeField, DisplayName("ゲームマネー"), DrawSpriteNames("m_SpriteIcon", true), BeginGroup("アイコンスプライト名")]
	private string m_GameMoneySpriteName;
	[SerializeField, DisplayName("課金石"), DrawSpriteNames("m_SpriteIcon", true)]
	private string m_ChargeVMoneySpriteName;
	[SerializeField, DisplayName("無課金石"), DrawSpriteNames("m_SpriteIcon", true), EndGroup]
	private string m_FreeVMoneySpriteName;
	/// <summary>ボタン背景スプライト</summary>
	[SerializeField, DisplayName("ボタン背景スプライト"), DrawSeparator(false)]
	private UISprite m_SpriteButtonBG;
	[SerializeField, DisplayName("デフォルト"), DrawSpriteNames("m_SpriteButtonBG", true), BeginGroup("ボタン背景スプライト名")]
	private string m_DefaultBGSpriteName;
	[SerializeField, DisplayName("非アクティブ"), DrawSpriteNames("m_SpriteButtonBG", true), EndGroup]
	private string m_DisableBGSpriteName;
	/// <summary>ボタンコライダー</summary>
	[SerializeField, DisplayName("ボタンコライダー")]
	private Collider m_ButtonCollider;

	/// <summary>データ登録処理</summary>
	public void SetData(CurrencyType type, int value, int textID = 0)
	{
		int	have_value	= 0;
		string	image_name	= string.Empty;
		bool	enough		= false;
		// For ChargeVMoney the button is enabled whatever the balance. An unlisted type leaves the
		// icon unchanged and disables the button.
		switch (type) {
			case CurrencyType.GameMoney:
				have_value	= RuntimeData.GameMoney;
				image_name	= m_GameMoneySpriteName;
				// Example: holding 500 with a value of 300 enables the button; a value of 600
				// disables it.
				enough		= (have_value >= value);
				break;
			case CurrencyType.ChargeVMoney:
				have_value	= RuntimeData.ChargeVMoney;
				image_name	= m_ChargeVMoneySpriteName;
				enough		= true;
				break;
			case CurrencyType.FreeVMoney:
				have_value	= RuntimeData.FreeVMoney;
				image_name	= m_FreeVMoneySpriteName;
				enough		= (have_value >= value);
				break;
		}
		if (!string.IsNullOrEmpty(image_name) && null != m_SpriteIcon) m_SpriteIcon.spriteName = image_name;
		SetEnable(enough);
		// A zero or negative textID falls back to text 30002, which is formatted with value.
		if (0 >= textID) textID = 30002;
		m_Label.SafeText(TextData.GetText(textID, value));
	}

	public void SetEnable(bool enable) {
		if (null != m_ButtonCollider) m_ButtonCollider.enabled = enable;
		// A null collider or sprite is skipped on its own, so either can be left unassigned.
		if (null != m_SpriteButtonBG) m_SpriteButtonBG.spriteName = enable ? m_DefaultBGSpriteName : m_DisableBGSpriteName;
	}
}
