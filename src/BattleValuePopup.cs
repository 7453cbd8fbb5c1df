/*
 * Shows a number or text popup, restarting its animation each time it is set and optionally
 * tinting it. While animation control and hide-after-animation are both enabled, Update
 * deactivates the object once the animation stops, so each SetData call shows the popup for one
 * play.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// 数値ポップアップ
/// </summary>
public class BattleValuePopup : DWBehaviour
{
	[SerializeField, DisplayName("数値テキスト")] private UILabel m_Label;
	[SerializeField, DisplayName("UIChangeColorTint")] private UIChangeColorTint m_ChangeColor = null;
	[System.NonSerialized] public Animation anim = null;
	/// <summary>
	/// When false, the popup stays visible after its animation ends.
	/// </summary>
	[SerializeField, DisplayName("アニメ終了後非表示")] private bool m_AnimEndViewEnable = true;	// GameObject自体を非表示にするフラグの初期値
	[SerializeField, DisplayName("アニメ操作する")] private bool m_AnimCtrlEnable = true;			// Animationを持っていない場合はfalseで使用

	public void Awake()
	{
		anim = GetComponent<Animation>();
	}

	public void Start()
	{

	}
	/// <summary>
	/// 数値を設定
	/// </summary>
	public void SetData( int value )
	{
		m_Label.SafeText( value.ToString() );
		gameObject.SetActive( true );
		if( m_AnimCtrlEnable && anim != null ) {
			// Stopping first makes Play start from the beginning even if the previous play is
			// still running.
			anim.Stop();
			anim.Play();
		}
	}
	public void SetData( string text )
	{
		m_Label.SafeText( text );
		gameObject.SetActive( true );
		if( m_AnimCtrlEnable && anim != null ) {
			anim.Stop();
			anim.Play();
		}
	}

	/// <summary>
	/// 数値と色を設定
	/// </summary>
	public void SetData( int value, int colorNo )
	{
		m_Label.SafeText( value.ToString() );
		gameObject.SetActive( true );
		if( m_AnimCtrlEnable && anim != null ) {
			anim.Stop();
			anim.Play();
		}
		if( m_ChangeColor != null ) {
			// Colour is applied here by index; SetColor passes a rate instead.
			m_ChangeColor.ChangeColor( colorNo );
		}
	}
	public void SetData( string text, int colorNo )
	{
		m_Label.SafeText( text );
		gameObject.SetActive( true );
		if( m_AnimCtrlEnable && anim != null ) {
			anim.Stop();
			anim.Play();
		}
		if( m_ChangeColor != null ) {
			m_ChangeColor.ChangeColor( colorNo );
		}
	}

	/// <summary>
	/// 色だけを設定
	/// </summary>
	public void SetColor( float rate )
	{
		if( m_ChangeColor != null ) {
			m_ChangeColor.ChangeColorRate( rate );
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
		// Deactivating the object also stops Update from running until the next SetData shows it
		// again.
		if( m_AnimCtrlEnable && m_AnimEndViewEnable && anim != null && !anim.isPlaying ) {
			gameObject.SetActive( false );
		}
	}
}
