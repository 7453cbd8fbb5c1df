/*
 * Shows one unit slot in battle: a unit icon, a skill gauge, and markers for a ready skill or for
 * no skill. The icon and gauge references arrive through OnCreateCharaIcon and OnCreateSkillGauge
 * when their linked prefabs are built, so SetData affects those parts only after those callbacks
 * have run. SetData binds a unit and three callbacks. The icon's long press, release and click
 * events are passed to those callbacks with this slot's zero-based Index. A long press sets a flag
 * that blocks clicks until a release clears it.
 */
using UnityEngine;
using System;
using VelveRix;

/// <summary>
/// バトルで使用するキャラアイコンのセット
/// </summary>
public class BattleUnitDisplay : DWBehaviour
{
	[DisplayName("キャラアイコン")] private CmnUnitIcon m_UnitIcon;
	[DisplayName("スキルゲージ")] private CmnGaugeGroup m_SkillGauge;
	[DisplayName("スキル情報表示")] private CmnSkillInfoDisplay m_SkillInfo;
	[SerializeField, DisplayName("スキル発動可能表示")] private GameObject m_SkillReady;
	[SerializeField, DisplayName("スキルなし表示")] private GameObject m_SkillEmpty;

	private int							m_Number;
	private System.Action<int>			m_ClickUnitButtonFunc;
	private System.Action<int>			m_ClickUnitPressFunc;
	private System.Action<int>			m_ClickUnitReleaseFunc;
	/// <summary>
	/// True between a forwarded long press and the matching release.
	/// </summary>
	private bool						m_IsLongPress;

	public int Number{
		get{ return m_Number; }
		set{ m_Number = value; }
	}

	public int Index{
		// Number is one-based, so Number 1 gives Index 0.
		get{ return m_Number - 1; }
	}

	/// <summary>
	/// キャラアイコン生成完了
	/// </summary>
	public void OnCreateCharaIcon( LinkPrefab linkPrefab, UnityEngine.GameObject create )
	{
		m_UnitIcon = create.GetComponent<CmnUnitIcon>();
	}

	/// <summary>
	/// スキル情報生成完了
	/// </summary>
	public void OnCreateSkillGauge( LinkPrefab linkPrefab, UnityEngine.GameObject create )
	{
		m_SkillGauge = create.GetComponent<CmnGaugeGroup>();
		m_SkillInfo = create.GetComponent<CmnSkillInfoDisplay>();
	}

	/// <summary>
	/// 表示するキャラ情報位を設定
	/// </summary>
	public void SetData( UnitData _unit, Action<int> _func, Action<int> _funcPress, Action<int> _funcRelease )
	{
		//---------------------------------------------------------------------------------------------------
		// キャラアイコン
		if( _unit != null && _unit.IsEmpty == false ) {	// 紐付きデータあり
			if( m_UnitIcon != null ) {
				m_UnitIcon.SetData( _unit, UnitViewType.ICON, false );

				m_UnitIcon.OnLongPressFunc = OnLongPressFunc;
				m_UnitIcon.OnReleaseFunc   = OnReleaseFunc;
				m_UnitIcon.OnClickFunc     = OnClickFunc;
			}

			// スキルゲージ
			if( m_SkillGauge != null ) {
				m_SkillGauge.gameObject.SetActive( true );
				// The gauge starts empty; SetSkillData fills it later.
				m_SkillGauge.SetValue( 0, 0 );
				
				if( m_SkillInfo != null ) {
					m_SkillInfo.SetData( _unit );
				}
			}

			m_SkillEmpty.SafeActive( false );
		} else {						// 紐付きデータなし
			if( m_UnitIcon != null ) {
				m_UnitIcon.SetData( null, UnitViewType.ICON, false );
			}
			if( m_SkillGauge != null ) {
				m_SkillGauge.gameObject.SetActive( false );
			}
			m_SkillEmpty.SafeActive( true );
		}
		
		// The ready marker is cleared whenever new data is bound.
		SetSkillReady( false );

		m_ClickUnitButtonFunc  = _func;
		m_ClickUnitPressFunc   = _funcPress;
		m_ClickUnitReleaseFunc = _funcRelease;
		m_IsLongPress = false;
	}
	
	/// <summary>
	/// スキル発動可能表示
	/// </summary>
	public void SetSkillReady( bool enable )
	{
		// The animation restarts only when the marker goes from hidden to shown, so repeated calls
		// with true do not restart it.
		if( enable && !m_SkillReady.activeInHierarchy ) {
			var animation = m_SkillReady.GetComponent<Animation>();
			if( animation != null ) {
				animation.Stop();
				animation.Play();
			}
		}

		m_SkillReady.SafeActive( enable );
	}

	/// <summary>
	/// スキルゲージ設定
	/// </summary>
	public void SetSkillData( int value, int valueMax )
	{
		// A non-positive maximum means no skill: for example, (0, 0) hides the gauge and shows the
		// no-skill marker.
		if( valueMax <= 0 ) {
			SetSkillReady ( false );
			if( m_SkillGauge != null ) {
				m_SkillGauge.gameObject.SafeActive( false );
			}
			m_SkillEmpty.SafeActive( true );
			return;
		}

		bool isReady = false;
		// Example: 100 of 100 marks the skill ready; 99 of 100 does not.
		if( value >= valueMax ) {
			isReady = true;
		}
		SetSkillReady( isReady );


		if( m_SkillGauge != null ) {
			m_SkillGauge.SetValue( value, valueMax );
		}

		m_SkillEmpty.SafeActive( false );
	}

	/// <summary>
	/// 長押し開始
	/// </summary>
	private void OnLongPressFunc( UnitData _unit )
	{
		if( m_ClickUnitPressFunc != null ) {
			m_ClickUnitPressFunc( Index );

			// The flag is set only when a press callback exists, so without one, clicks are not
			// blocked.
			m_IsLongPress = true;
		}
	}
	private void OnPressFunc( UnitData _unit )
	{
		if( m_ClickUnitPressFunc != null ) {
			m_ClickUnitPressFunc( Index );
		}
	}

	/// <summary>
	/// 長押し終了
	/// </summary>
	private void OnReleaseFunc( UnitData _unit )
	{
		if( m_ClickUnitReleaseFunc != null ) {
			m_ClickUnitReleaseFunc( Index );

			// The flag is cleared only when a release callback exists.
			m_IsLongPress = false;
		}
	}

	/// <summary>
	/// クリック
	/// </summary>
	private void OnClickFunc( UnitData _unit )
	{
		if( m_ClickUnitButtonFunc != null && !m_IsLongPress ) {
			m_ClickUnitButtonFunc( Index );
		}
	}
}
