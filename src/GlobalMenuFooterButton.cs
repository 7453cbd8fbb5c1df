/*
 * Footer button tied to a scene name that shows two timed decorations from a ButtonEffect: an
 * effect object and the Fukidashi object with its label. SetButtonEffect turns each one on only
 * while its valid-to time is later than RuntimeData.CurrentTimestamp, and Update hides each one
 * once that time has passed.
 */
using VelveRix;
using UnityEngine;

public class GlobalMenuFooterButton : DWBehaviour {
	#region インスペクタ設定項目

	/// <summary>シーン名</summary>
	[SerializeField, DisplayName("対応シーン名"), DrawSceneNames]
	private string		m_SceneName;
	/// <summary>選択中オブジェクト</summary>
	[SerializeField, DisplayName("選択中オブジェクト")]
	private GameObject	m_EffectObj;
	/// <summary>効果エフェクトオブジェクト</summary>
	[SerializeField, DisplayName("効果エフェクト")]
	private GameObject	m_ActiveEffectObj;
	/// <summary>吹き出しオブジェクト</summary>
	[SerializeField, DisplayName("吹き出しオブジェクト(Link)")]
	private GameObject	m_FukidashiObj;
	/// <summary>吹き出しラベル</summary>
	private UILabel		m_FukidashiLabel;
	
	/// <summary>エフェクト設定状態</summary>
	private ButtonEffect	m_EffectData;
	#endregion

	#region アクセサ

	public string SceneName     { get { return m_SceneName; } }
	public bool Selected {
		get { return (null != m_EffectObj && m_EffectObj.activeSelf); }
		set { }
	}

	#endregion

	#region GameObjectイベント

	private void Awake()
	{
	}

	private void Update()
	{
		// Without data there is nothing to expire; Update only hides objects and never reactivates
		// them.
		if (null == m_EffectData) return;
		if (null != m_ActiveEffectObj && m_ActiveEffectObj.activeSelf && m_EffectData.effect_valid_to < RuntimeData.CurrentTimestamp) {
			//時間が切れてたら無効にする
			m_ActiveEffectObj.SafeActive(false);
		}
		if (null != m_FukidashiObj && m_FukidashiObj.activeSelf && m_EffectData.text_valid_to < RuntimeData.CurrentTimestamp) {
			//時間が切れてたら無効にする
			m_FukidashiObj.SafeActive(false);
		}
	}
	
	#endregion

	#region リンクイベント
	
	private void OnCreateLinkFukidashi(LinkPrefab linkPrefab, GameObject create) {
		m_FukidashiObj = create;
		if(null != m_FukidashiObj) {
			// The label is cached from the created instance; without one, SetButtonEffect cannot
			// show the Fukidashi.
			m_FukidashiLabel = m_FukidashiObj.GetComponentInChildren<UILabel>();
			// Starts hidden until SetButtonEffect supplies text with a future expiry.
			m_FukidashiObj.SafeActive(false);
		}
	}

	#endregion

	#region パブリックメソッド
	
	/// <summary>ボタン上に表示する吹き出し情報を設定</summary>
	/// <param name="_effect">吹き出しエフェクトデータ</param>
	public void SetButtonEffect(ButtonEffect _effect)
	{
		m_EffectData = _effect;
		// Null data hides both decorations.
		if (null == m_EffectData) {
			//情報が無ければ無効にする
			if(null != m_ActiveEffectObj) m_ActiveEffectObj.SafeActive(false);
			if(null != m_FukidashiObj) m_FukidashiObj.SafeActive(false);
			return;
		}
		if (null != m_ActiveEffectObj) {
			//アタッチされていたら効果が有るかどうかを調べて設定
			if (m_EffectData.effect && m_EffectData.effect_valid_to > RuntimeData.CurrentTimestamp){
				m_ActiveEffectObj.SafeActive(true);
			} else {
				m_ActiveEffectObj.SafeActive(false);
			}
		}
		if (null != m_FukidashiObj) {
			if (!string.IsNullOrEmpty(m_EffectData.text) && m_EffectData.text_valid_to > RuntimeData.CurrentTimestamp) {
				// Text is written before activation; when the label is missing, the Fukidashi
				// keeps its previous state.
				if (null != m_FukidashiLabel) {
					m_FukidashiLabel.SafeText(m_EffectData.text);
					
					m_FukidashiObj.SafeActive(true);
				}
			} else {
				m_FukidashiObj.SafeActive(false);
			}
		}
	}
	
	#endregion
}
