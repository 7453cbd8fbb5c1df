/*
 * Configures a shared dialog button: its label text, a background sprite chosen by button
 * category, whether its collider accepts input, and an optional sound effect played on click. The
 * four sprite names come from the inspector. Setting Category swaps the sprite and collider state
 * together.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// Common dialog button.
/// </summary>
public class CmnDialogButton : DWBehaviour
{
	//-------------------------------------------------------------
	// Inspector References
	//-------------------------------------------------------------
	[SerializeField][DrawSeparator(false), DisplayName("ボタンラベル")] private UILabel m_Label;
	[SerializeField][DisplayName("BGスプライト")]					private UISprite m_Sprite;
	[SerializeField][DisplayName("ボタンコライダー")]				private Collider m_Collider;
	
	[SerializeField]
	[BeginGroup("スプライト名")]
	[DrawSpriteNames("m_Sprite", true)][DisplayName("ポジティブ")]		private string m_PositiveSpriteName;
	[SerializeField][DrawSpriteNames("m_Sprite", true)][DisplayName("ネガティブ")]		private string m_NegativeSpriteName;
	[SerializeField][DrawSpriteNames("m_Sprite", true)][DisplayName("ニュートラル")]	private string m_NeutralSpriteName;
	[SerializeField][DrawSpriteNames("m_Sprite", true)][DisplayName("非アクティブ")][EndGroup]	private string m_DisableSpriteName;
	
	[SerializeField][DisplayName("再生するサウンド名")]	[DrawSENames] private string m_SEName = null;
	
	public string SEName
	{
		get { return this.m_SEName == null ? null : this.m_SEName; }
		set { this.m_SEName = value; }
	}
	
	/// ボタンテキスト
	public string Label
	{
		set { m_Label.SafeText(value); }
		// Reading returns null when no label is assigned.
		get { return m_Label ? m_Label.text : null; }
	} // Label()
	
	/// ボタン種別
	public DialogButtonCategory Category
	{
		set
		{
			// Only Disable turns the collider off; any other category turns it back on. A value
			// outside the four cases leaves the sprite name null with the collider enabled.
			bool use_collider = true;
			string sprite_name = null;
			switch(value)
			{
			case DialogButtonCategory.Positive:
				sprite_name = m_PositiveSpriteName;
				break;
			case DialogButtonCategory.Negative:
				sprite_name = m_NegativeSpriteName;
				break;
			case DialogButtonCategory.Neutral:
				sprite_name = m_NeutralSpriteName;
				break;
			case DialogButtonCategory.Disable:
				sprite_name = m_DisableSpriteName;
				use_collider = false;
				break;
			}
			
			if (m_Sprite)
			{
				m_Sprite.spriteName = sprite_name;
			}
			if (m_Collider)
			{
				m_Collider.enabled = use_collider;
			}
		}
	} // Category()
	
	
	/// <summary>
	/// Plays the configured sound effect at full volume; when the name is null, the click is
	/// silent.
	/// </summary>
	private void OnButtonClick()
	{
		if (this.m_SEName != null)
		{
			SEPlayer.Play(this.m_SEName, 1.0f, 1.0f, null);
		}
	} // OnButtonClick()
} // class CmnDialogButton
