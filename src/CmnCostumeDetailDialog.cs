/*
 * Shows one costume from an EquipMaster: a title containing the dress name, the full-body costume
 * texture, and a description. A button then toggles the description panel on and off.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// 衣装詳細ダイアログ
/// </summary>
public class CmnCostumeDetailDialog : AppDialogBase
{
	[SerializeField][DisplayName("タイトルラベル")]	private UILabel m_TitleLabel;
	[SerializeField][DisplayName("衣装表示テクスチャ")] private UITexture m_DressTexture;
	[SerializeField][DisplayName("ユニット説明オブジェクト")] private GameObject m_UnitDescriptionObj;
	[SerializeField][DisplayName("ユニット説明ラベル")]	private UILabel m_UnitDescriptionLabel;
	[SerializeField][DisplayName("ON/OFF説明ラベル")]	private UILabel m_DescriptionLabel;
	
	//////////////////////////////////////////////////////////////////////////////
	// メンバ変数
	EquipMaster m_EquipMaster;
	
	
	//////////////////////////////////////////////////////////////////////////////
	// メソッド
	
	/// 初期化
	public void SetData(EquipMaster _equip)
	{
		this.m_EquipMaster = _equip;
		// A null master still clears the stored field, but the labels and texture keep whatever
		// was shown before.
		if (this.m_EquipMaster == null)
		{
			return;
		}
		
		if (this.m_TitleLabel != null)
		{
			this.m_TitleLabel.SafeText( TextData.GetText(51703, TextData.DefaultAssetName, this.m_EquipMaster.dress_name) );
		}
		
		if (this.m_DressTexture != null)
		{
			AppUtil.ChangeUnitTexture(this.m_DressTexture, this.m_EquipMaster.dress_change_resource, UnitViewType.FULL, UnitExpressionType.OPEN_EYES);
		}
		
		if (this.m_UnitDescriptionLabel != null)
		{
			// 衣装説明文を優先する
			if ( !string.IsNullOrEmpty(this.m_EquipMaster.dress_description) )
			{
				this.m_UnitDescriptionLabel.SafeText(this.m_EquipMaster.dress_description);
			}
			else
			{
				// 衣装説明文が無ければユニット説明文を表示する
				var unitMaster = MasterDataManager.GetUnitMaster(m_EquipMaster.dress_change_unit_id);
				if (unitMaster != null)
				{
					this.m_UnitDescriptionLabel.SafeText(unitMaster.description);
				}
			}
		}
		
		if (this.m_UnitDescriptionObj != null)
		{
			// Each successful SetData starts with the description panel visible, so the first
			// OnButtonClick hides it.
			this.m_UnitDescriptionObj.SafeActive(true);
		}
		
		if (this.m_DescriptionLabel != null)
		{
			this.m_DescriptionLabel.SafeText( TextData.GetText(51708) );
		}
		

	} // SetData()

	/// <summary>
	/// ボタン押下
	/// </summary>
	public void OnButtonClick()
	{
		if (this.m_UnitDescriptionObj != null)
		{
			this.m_UnitDescriptionObj.SafeActive(!this.m_UnitDescriptionObj.activeSelf);
		}
	} // OnButtonClick()
	
} // class CmnCostumeDetailDialog
