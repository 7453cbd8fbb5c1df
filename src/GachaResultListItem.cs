/*
 * Fills one row of the gacha result list. The generic list calls OnItemShow, which feeds SetData,
 * whenever the row shows an item. SetData draws the equipment icon, name and new mark, plus a
 * character block when the prize carries a Unit. A long press opens the reward detail dialog for
 * the stored prize through the current GachaScene.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// ガシャ結果一覧の項目クラスです.
/// </summary>
public class GachaResultListItem : ListItemGeneric<GachaPrizeData>
{
	[DisplayName("アイコン(Link)")]
	[SerializeField]
	private CmnItemIcon m_Icon;

	[DisplayName("アイテム名ラベル")]
	[SerializeField]
	private UILabel m_ItemNameLabel;

	[DisplayName("Newアイコンスプライト")]
	[SerializeField]
	private UISprite m_NewIconSprite;

	[BeginGroup("キャラ")]
	[DisplayName("オブジェクト")]
	[SerializeField]
	private GameObject m_CharaObj;

	[DisplayName("テクスチャ")]
	[SerializeField]
	private UITexture m_CharaTexture;

	[DisplayName("Newアイコンスプライト")]
	[SerializeField]
	private UISprite m_CharaNewIcon;

	[EndGroup]
	[DisplayName("名前ラベル")]
	[SerializeField]
	private UILabel m_CharaNameLabel;

	/** 取得報酬情報 */
	private GachaPrizeData m_PrizeData;

	/// <summary>
	/// 取得報酬情報を設定
	/// </summary>
	public void SetData(GachaPrizeData _prize)
	{
		m_PrizeData = _prize;

		// A null prize clears m_PrizeData but leaves the widgets showing whatever they showed
		// before.
		if(_prize == null) 
		{
			return;
		}

		// アイテムアイコン
		if(m_Icon != null)
		{
			m_Icon.SetData(m_PrizeData.Equip, 0, false);

		}

		// アイテム名ラベル
		if(m_ItemNameLabel != null) 
		{
			m_ItemNameLabel.SafeText(m_PrizeData.Master.name);	
		}

		// Newアイコン
		if(m_NewIconSprite != null) 
		{
			// The item's new mark follows the equipment's first-get flag, while the character's
			// new mark follows BonusFirstget.
			m_NewIconSprite.gameObject.SafeActive(m_PrizeData.Equip.InventoryData.is_firstget);
		}

		// キャラ情報
		if(m_CharaObj != null) 
		{
			if(m_PrizeData.Unit != null) 
			{
				if(m_CharaTexture != null) 
				{
					AppUtil.ChangeUnitTexture(m_CharaTexture , m_PrizeData.Unit.ResourceName , UnitViewType.SUPER_DEFORMED , UnitExpressionType.OPEN_EYES);
				}

				// キャラ名
				if(m_CharaNameLabel != null) 
		 	 	{
		  	  		m_CharaNameLabel.SafeText(m_PrizeData.Unit.Master.name);	
		  	  	}

				// Newアイコン
				if(m_CharaNewIcon != null) 
		 	 	{
		  	  		m_CharaNewIcon.gameObject.SafeActive(m_PrizeData.BonusFirstget);
		  		}

				// The character block is shown only when the prize has a Unit and is hidden
				// otherwise.
				m_CharaObj.SafeActive(true);
			}
			else 
			{
				m_CharaObj.SafeActive(false);
			}

		}
	}

	/// <summary>
	/// アイテム表示リスナー
	/// </summary>
    protected override void OnItemShow(int index, GachaPrizeData item)
    {
		// Rows are refreshed on every show, so SetData must fully redraw them.
		SetData(item);
    }

	/// <summary>
	/// アイテム非表示リスナー
	/// </summary>
    protected override void OnItemHide(int index, GachaPrizeData item)
    {

	}

	/// <summary>
	/// アイテム開放リスナー
	/// </summary>
    protected override void OnItemRelease(int index, GachaPrizeData item)
    {
	}
	
	#region リンク関数
	/// <summary>
	/// アイコン押下時の処理
	/// </summary>
	public void OnClickIcon()
	{

	}

	/// <summary>
	/// アイコン長押し時の処理
	/// </summary>
	public void OnLongPressIcon()
	{
		GachaScene _scene = VelveRix.SceneManager.CurrentScene as GachaScene;
		// Opens the detail dialog with text 90100 as its title and text 50104 for its member
		// dialog, then plays a sound effect.
		_scene.MenuManager.OpenRewardDetailDialog(
			TextData.GetText(90100),
			m_PrizeData,
			TextData.GetText(50104),
			true
		);

		SEPlayer.Play("SE_SE_0001");
	}

	/// <summary>
	/// アイコンの作成
	/// </summary>
	public void OnCreateIcon(LinkPrefab linkPrefab, GameObject create)
	{
		// Link callback that replaces the serialized icon with the created instance.
		m_Icon = create.GetComponent<CmnItemIcon>();
	}
	#endregion
}
