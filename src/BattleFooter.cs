/*
 * Runs the battle footer: the party HP gauge pair, the unit list, four drop counters and a scroll
 * toggle button. SetData builds the unit array for BattleUnitDisplayGroup, appending the friend
 * unit when there is one, and hands it the per-unit click, press and release callbacks. SetHp
 * stores the HP rate that SetActiveGauge reads to swap between the normal and low-HP progress
 * bars. The scroll button keeps its own pressed flag, which OnPressScrollButton flips before
 * running the callback assigned through PressScrollButtonFunc.
 */
using UnityEngine;
using System;
using VelveRix;

public class BattleFooter : DWBehaviour
{
	// ゲージ1本目
	[DisplayName("HPゲージ")] [SerializeField] private CmnGaugeGroup m_HpGauge;
	// ゲージ2本目
	[SerializeField, DisplayName("HPゲージ(ピンチ)")] private CmnGaugeGroup m_HpGauge2;
	// ユニット表示
	[SerializeField, DisplayName("ユニットリスト")] private BattleUnitDisplayGroup m_UnitDispGroup;
	// ゲーム内マネー数表示
	[SerializeField, DisplayName("ゲーム内マネー数表示")] private BattleDropItemDisplay m_MoneyDisp;
	// 進化素材個数
	[SerializeField, DisplayName("進化素材数表示")] private BattleDropItemDisplay m_ItemDisp;
	// イベント個数
	[SerializeField, DisplayName("イベントポイント数表示")] private BattleDropItemDisplay m_EventItemDisp;
	// イベント個数(30分ランキング)
	[SerializeField, DisplayName("イベント(30分ランキング)数表示")] private BattleDropItemDisplay m_EventShortDisp;
	// スクロール用コライダー
	[SerializeField, DisplayName("スクロールコライダー")] private BoxCollider m_ColliderScroll; 
	// スクロールボタンON
	[SerializeField, DisplayName("スクロールON")] private GameObject m_ObjScrollOn;
	// スクロールボタンOFF
	[SerializeField, DisplayName("スクロールOFF")] private GameObject m_ObjScrollOff;

	//-----------------------------------------------
	// 変数定義
	//-----------------------------------------------

	// ゲージ演出を開始するHP割合
	[SerializeField, DisplayName("HP割合以下でエフェクト(0.0f～1.0f)")]
	private float		m_TargetHpRate = 0.2f;
	// 現状のHG割合
	private float		m_GaugeRate = 1.0f;

	// スクロールボタンが押されているか
	private bool m_IsPressScrollButton = false;
	// スクロールボタンが押された時のコールバック
	private System.Action m_PressScrollButtonFunc = null;
	// スクロールボタンが離された時のコールバック
	private System.Action m_ReleaseScrollButtonFunc = null;


	//-----------------------------------------------
	// GetterSetter
	//-----------------------------------------------
	
	public BattleUnitDisplayGroup UnitDispGroup { get { return m_UnitDispGroup; } }
	/// <summary>
	/// The drop counters are exposed directly so callers can set or read their values, icons and
	/// colours.
	/// </summary>
	public BattleDropItemDisplay MoneyDisp { get { return m_MoneyDisp; } }
	public BattleDropItemDisplay ItemDisp { get { return m_ItemDisp; } }
	public BattleDropItemDisplay EventItemDisp { get { return m_EventItemDisp; } }
	public BattleDropItemDisplay EventShortDisp { get { return m_EventShortDisp; } }
	public bool IsPressScrollButton { get { return m_IsPressScrollButton; } }

	public System.Action PressScrollButtonFunc { get { return m_PressScrollButtonFunc; } set { m_PressScrollButtonFunc = value; } }
	public System.Action ReleaseScrollButtonFunc { get { return m_ReleaseScrollButtonFunc; } set { m_ReleaseScrollButtonFunc = value; } }


	//-----------------------------------------------
	// メソッド
	//-----------------------------------------------

	public void SetData(UnitData[] _unit_list,UnitData _friend_unit, System.Action<int> _func_click,System.Action<int> _func_press, System.Action<int> _func_release)
	{
		UnitData[] unitDataList = null;
		
		// With a friend, the list gets one extra slot and the friend is placed last; for example,
		// four party units give a five-element array with the friend at index 4. Without a friend,
		// the caller's array is passed on as it is.
		if (_friend_unit != null) {
			unitDataList = new UnitData[_unit_list.Length + 1 ];
			for (int i = 0; i < _unit_list.Length; i++) {
				unitDataList[i] = _unit_list[i];
			}
			unitDataList[_unit_list.Length] = _friend_unit;
		} else {
			unitDataList = _unit_list;
		}
		
		// ユニットのデータ
		m_UnitDispGroup.SetData(unitDataList,_func_click,_func_press,_func_release);
	}

	/// <summary>
	/// 体力をセット
	/// </summary>
	public void SetHp( int _hp , int _hpMax , float _sec = 1.0f )
	{
		// Casting both operands to float keeps the rate from becoming an integer division; 30 of
		// 200 HP gives 0.15 here, not 0.
		m_GaugeRate = (float)_hp / (float)_hpMax;

		// 体力ゲージ
		if( m_HpGauge != null ) {
			// A duration of exactly zero sets the gauge at once with SetValue; any other duration
			// goes through SetTarget with that time.
			if( _sec == 0.0f ) {
				m_HpGauge.SetValue( _hp, _hpMax );
			}
			else {
				m_HpGauge.SetTarget( _hp, _hpMax, _sec );
			}
		}
		// 体力ゲージ(ピンチ)
		if( m_HpGauge2 != null ){
			if( _sec == 0.0f ) {
				m_HpGauge2.SetValue( _hp, _hpMax );
			}
			else {
				m_HpGauge2.SetTarget( _hp, _hpMax, _sec );
			}
		}

		SetActiveGauge(true);
	}
	
	/// <summary>
	/// スキルデータを更新
	/// </summary>
	public void SetSkillData(int _index, int value, int valueMax)
	{
		// Looks up the unit display by _index through the unit group and passes it the current and
		// maximum skill values.
		BattleUnitDisplay unitDisp = m_UnitDispGroup.GetUnitDisp(_index);
		unitDisp.SetSkillData(value, valueMax);
	}

	/// <summary>
	/// ユニットのレイヤー変更
	/// </summary>
	public void SetUnitLayer(int layerNo)
	{
		m_UnitDispGroup.gameObject.SetLayer(layerNo);
	}

	/// <summary>
	/// HPゲージの表示状態を変更
	/// </summary>
	public void SetActiveGauge(bool enable)
	{
		if( enable ){
			// The rule matches the enemy gauge controller: a rate strictly below m_TargetHpRate
			// shows only the low-HP bar, otherwise only the normal bar shows, and disabling hides
			// both.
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

	/// <summary>
	/// スクロールボタン:ボタンの押せる状態を変更
	/// </summary>
	public void SetScrollButtonEnable(bool value)
	{
		if( m_ColliderScroll != null )
		{
			// Turning the collider off stops the scroll button from receiving touches without
			// hiding it.
			m_ColliderScroll.enabled = value;
		}
	}

	/// <summary>
	/// スクロールボタン:押された状態を変更
	/// </summary>
	public void SetPressScrollButton(bool value)
	{
		// Stores the flag and shows exactly one of the ON and OFF objects to match it.
		m_IsPressScrollButton = value;

		if( m_IsPressScrollButton )
		{
			m_ObjScrollOn.SafeActive( true );
			m_ObjScrollOff.SafeActive( false );
		}
		else
		{
			m_ObjScrollOn.SafeActive( false );
			m_ObjScrollOff.SafeActive( true );
		}
	}

	//-----------------------------------------------
	// ボタンコールバック・デリゲートコール
	//-----------------------------------------------

	/// <summary>
	/// スクロールボタン
	/// </summary>
	public void OnPressScrollButton()
	{
		// Each press toggles the state, so the first press turns scrolling on and the next turns
		// it off. The callback runs after the flag changes, so it sees the new IsPressScrollButton
		// value.
		bool flg = m_IsPressScrollButton ? false : true;
		SetPressScrollButton( flg );

		if( m_PressScrollButtonFunc != null )
		{
			m_PressScrollButtonFunc();
		}
	}


	/// <summary>
	/// スクロールボタンを離した時
	/// </summary>
	public void OnReleaseScrollButton()
	{
		// Releasing does not change the pressed flag or the ON/OFF objects; it only notifies the
		// assigned callback.
		if( m_ReleaseScrollButtonFunc != null )
		{
			m_ReleaseScrollButtonFunc();
		}
	}
}
