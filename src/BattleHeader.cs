/*
 * Holds the battle header widgets (the time display, a dedicated time Animation, and the enemy HP
 * gauge, name and attribute icon) and relays pause button clicks. SetData only stores the pause
 * callback. OnClickPauseButton logs and then invokes that callback when one is set.
 */
using UnityEngine;
using System;
using VelveRix;

public class BattleHeader : DWBehaviour
{
	// 時間表示
	[DisplayName("時間表示")] [SerializeField] private BattleTimeDisplay m_TimeDisp;
	// 時間アニメ専用(アニメーション)
	[DisplayName("時間アニメ(特殊)")] [SerializeField] private Animation m_TimeAnimation;
	
	// 敵ゲージ
	[SerializeField, DisplayName("敵のHPゲージ")] private CmnGaugeGroup m_EnemyHpGauge;
	// 敵の名前
	[SerializeField, DisplayName("敵の名前")] private UILabel m_EnemyName;
	// 敵の属性
	[DisplayName("敵の属性")] [SerializeField] private UISprite m_SpriteAttribute;

	// ポーズボタンを押した時のコールバック
	private System.Action m_ClickPauseButtonFunc = null;

	//-----------------------------------------------
	// GetterSetter
	//-----------------------------------------------
	
	public BattleTimeDisplay TimeDisp	{ get { return m_TimeDisp; } }
	public Animation timeAnimation	{ get { return m_TimeAnimation; } }
	public CmnGaugeGroup EnemyHpGauge { get { return m_EnemyHpGauge; } }

	public System.Action ClickPauseButtonFunc { get { return m_ClickPauseButtonFunc; } set { m_ClickPauseButtonFunc = value; } }

	//-----------------------------------------------
	// メソッド
	//-----------------------------------------------

	public void SetData(System.Action _func_click)
	{
		// Replaces any earlier pause callback; passing null leaves the pause button with no
		// action.
		ClickPauseButtonFunc = _func_click;
	}

	/// <summary>
	/// 敵の名前をセットする
	/// </summary>
	public void SetEnemyName(string enemyName, int attribute)
	{
		m_EnemyName.SafeText(enemyName);
		// The attribute number becomes a sprite name through AppUtil, so the name and the icon
		// change together for each enemy.
		m_SpriteAttribute.spriteName = AppUtil.GetAttributeIconSpriteName(attribute);
	}

	/// <summary>
	/// ポーズボタンを押した時
	/// </summary>
	public void OnClickPauseButton()
	{
		DWDebug.Log("OnClickPauseButton");
		if( m_ClickPauseButtonFunc != null )
		{
			m_ClickPauseButtonFunc();
		}
	}
}
