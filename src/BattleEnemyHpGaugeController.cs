/*
 * Drives an enemy HP bar that has a normal gauge, a separate low-HP gauge and an attribute icon.
 * SetData and SetHp both store hp / max in m_GaugeRate before updating the gauges. SetActiveGauge
 * then uses that stored rate to choose which of the two progress bars is visible.
 */
using UnityEngine;

public class BattleEnemyHpGaugeController : DWBehaviour
{
	// ゲージ1本目
	[DisplayName("体力ゲージ")] public CmnGaugeGroup m_HpGauge;
	// ゲージ2本目
	[DisplayName("体力ゲージ(ピンチ)")] public CmnGaugeGroup m_HpGauge2;
	// 属性
	[DisplayName("属性")] public UISprite m_SpriteAttribute;

	//-----------------------------------------------
	// 変数定義
	//-----------------------------------------------

	// ゲージ演出を開始するHP割合
	[SerializeField, DisplayName("HP割合以下でエフェクト(0.0f～1.0f)")]
	private float		m_TargetHpRate = 0.2f;
	// 現状のHG割合
	private float		m_GaugeRate = 1.0f;
	
	//-----------------------------------------------
	// メソッド
	//-----------------------------------------------
	
	/// <summary>
	/// データをセットする
	/// </summary>
	public void SetData(float _hp, float _hpMax, int attribute, float posY)
	{
		// SetData fills the gauges immediately with SetValue, while SetHp gives them a target and
		// a duration through SetTarget.
		m_GaugeRate = _hp / _hpMax;
		
		// 体力ゲージ
		if( m_HpGauge != null ){
			m_HpGauge.SetValue( _hp, _hpMax );
		}
		// 体力ゲージ(ピンチ)
		if( m_HpGauge2 != null ){
			m_HpGauge2.SetValue( _hp, _hpMax );
		}
		
		SetActiveGauge(true);
		m_SpriteAttribute.spriteName = AppUtil.GetAttributeIconSpriteName(attribute);
		
		// Only the vertical position comes from the caller; x and z are reset to zero relative to
		// the parent.
		this.transform.localPosition = new Vector3( 0, posY, 0 );
	}
	
	/// <summary>
	/// 体力をセット
	/// </summary>
	public void SetHp( float _hp, float _hpMax , float _sec )
	{
		m_GaugeRate = _hp / _hpMax;
		
		// 体力ゲージ
		if( m_HpGauge != null ){
			m_HpGauge.SetTarget( _hp, _hpMax, _sec );
		}
		// 体力ゲージ(ピンチ)
		if( m_HpGauge2 != null ){
			m_HpGauge2.SetTarget( _hp, _hpMax, _sec );
		}
		
		SetActiveGauge(true);
	}
	
	/// <summary>
	/// HPゲージの表示状態を変更
	/// </summary>
	public void SetActiveGauge(bool enable)
	{
		if( enable ){
			// The comparison is strict. With the default 0.2 threshold, 15 of 100 HP (0.15) shows
			// the low-HP bar, while exactly 20 of 100 (0.2) still shows the normal one.
			if( m_GaugeRate < m_TargetHpRate ){
				if(m_HpGauge != null){
					// HP割合が規定値以下の時、非表示にする
					m_HpGauge.SetActiveProgressBar(false);
				}
				if(m_HpGauge2 != null){
					// HP割合が規定値以下の時、表示にする
					m_HpGauge2.SetActiveProgressBar(true);
				}
			}else{
				if(m_HpGauge != null){
					// HP割合が規定値以上かつ、非表示中の場合、表示にする
					m_HpGauge.SetActiveProgressBar(true);
				}
				if(m_HpGauge2 != null){
					// HP割合が規定値以上の時、非表示にする
					m_HpGauge2.SetActiveProgressBar(false);
				}
			}
		}
		else{
			if(m_HpGauge != null){
				m_HpGauge.SetActiveProgressBar(false);
			}
			if(m_HpGauge2 != null){
				m_HpGauge2.SetActiveProgressBar(false);
			}
		}
	}
}
