/*
 * Shows a treasure chest for one obtained item. SetData picks the closed and open chest sprites by
 * rarity, shows the closed chest, fades out the open chest and the effect, and fills the item icon
 * while keeping it hidden. Play starts the opening animation, and ShowItem reveals the icon. If
 * the icon prefab is created after SetData, OnCreateItemIcon fills it from the stored data and
 * hides it again.
 */
using UnityEngine;
using VelveRix;

public class CmnGetItemDisplay : DWBehaviour {

	[SerializeField]
	[DisplayName( "開封アニメーション" )]
	private Animation m_OpenAnim;
	
	[DisplayName( "アイテムアイコン(Link)" )]
	[SerializeField]
	private CmnItemListDisplayListItem m_ItemIcon;

	[SerializeField]
	[DisplayName( "宝箱(閉)" )]
	private UISprite m_CloseSprite;
	[SerializeField]
	[DisplayName( "宝箱(開)" )]
	private UISprite m_OpenSprite;
	
	[SerializeField]
	[DisplayName( "エフェクト" )]
	private UISprite m_EffectSprite;

	private ItemData m_Data;
	
	/// <summary>
	/// 内包アイテムアイコン参照
	/// </summary>
	public CmnItemListDisplayListItem ItemIcon {
		get {
			return m_ItemIcon;
		}
	}

	/// <summary>
	/// 再生中
	/// </summary>
	public bool IsPlaying {
		get {
			// m_OpenAnim has no null check here, unlike in Play, so it must be assigned before
			// IsPlaying is read.
			return m_OpenAnim.isPlaying;
		}
	}
	
	/// <summary>
	/// 有効化判定
	/// </summary>
	public bool IsEnable {
		get {
			return m_Data != null;
		}
	}
	
	/// <summary>
	/// アイテムデータ設定
	/// </summary>
	/// <param name="_item_data"></param>
	public void SetData(ItemData _item_data) {
		m_Data = _item_data;
		// Null data deactivates the whole object and makes IsEnable false.
		gameObject.SafeActive(m_Data != null);
		if(m_Data == null) return;// エラー
		
		AppUtil.ChangeTreasureCloseIconSprite( m_CloseSprite, m_Data.rarity );
		AppUtil.ChangeTreasureOpenIconSprite( m_OpenSprite, m_Data.rarity );
		
		if(m_CloseSprite != null) {
			m_CloseSprite.alpha = 1.0f;
		}
		if(m_OpenSprite != null) {
			m_OpenSprite.alpha = 0.01f;
		}
		if(m_EffectSprite != null) {
			m_EffectSprite.alpha = 0.01f;
		}
		
		if(m_ItemIcon != null) {
			// The icon is activated while its data is set, then hidden until ShowItem is called.
			m_ItemIcon.gameObject.SafeActive(true);
			var tmpData = new CmnItemListDisplayListItem.Data(
				m_Data,
				CmnItemListDisplayListItem.ViewType.eItem,
				null,
				null
				);
			m_ItemIcon.SetData(tmpData);
			m_ItemIcon.gameObject.SafeActive(false);
		}
	}
	
	/// <summary>
	/// 再生スタート
	/// </summary>
	public void Play() {
		if(m_OpenAnim != null) {
			m_OpenAnim.Play();
		}
	}
	
	/// <summary>
	/// アイテム表示
	/// </summary>
	public void ShowItem() {
		if(m_ItemIcon != null) {
			m_ItemIcon.gameObject.SafeActive(true);
		}
	}

	/// <summary>
	/// アイテムアイコンのコライダー有効設定
	/// </summary>
	public void SetColliderEnable(bool flag) {
		if(m_ItemIcon != null) m_ItemIcon.IconCollider.enabled = flag;
	}

	/// <summary>
	/// アイテムアイコンのプレハブがDLできた時
	/// </summary>
	/// <param name="linkPrefab"></param>
	/// <param name="create"></param>
	public void OnCreateItemIcon( LinkPrefab linkPrefab, GameObject create )
	{
		m_ItemIcon = create.GetComponent<CmnItemListDisplayListItem>();
		if(m_ItemIcon != null) {
			if(m_Data != null) {
				m_ItemIcon.gameObject.SafeActive(true);
				m_ItemIcon.SetData(new CmnItemListDisplayListItem.Data(
					m_Data,
					CmnItemListDisplayListItem.ViewType.eItem,
					null,
					null
					));
			}
			// The new icon is hidden even when no data has been stored yet.
			m_ItemIcon.gameObject.SafeActive(false);
		}
	}
}
