/*
 * Shows which weapon and armor categories a unit can equip as rows of icons. SetData sets the
 * three titles, splits the unit's category masters into weapons and armor by category number, and
 * fills each icon slot in list order. Slots beyond the available entries get category 0.
 */
using UnityEngine;
using System.Collections.Generic;
using VelveRix;

/// <summary>
/// 装備カテゴリーダイアログ
/// </summary>
public class CmnEquipCategoryDialog : AppDialogBase
{
	[SerializeField][DisplayName("ダイアログタイトル")]	private UILabel m_DialogTitleLabel;
	[SerializeField][DisplayName("武器タイトル")]	private UILabel m_WeaponTitleLabel;
	[SerializeField][DisplayName("武器アイコンリスト")] private UISprite[] m_WeaponIconList;
	[SerializeField][DisplayName("防具タイトル")]	private UILabel m_ProtectTitleLabel;
	[SerializeField][DisplayName("防具アイコンリスト")] private UISprite[] m_ProtectIconList;
	
	//////////////////////////////////////////////////////////////////////////////
	// メソッド
	
	/// 初期化
	public void SetData(UnitData _unit)
	{
		this.m_DialogTitleLabel.SafeText( TextData.GetText(50700) );
		this.m_WeaponTitleLabel.SafeText( TextData.GetText(50701) );
		this.m_ProtectTitleLabel.SafeText( TextData.GetText(50702) );

		// 装備カテゴリマスターは、カテゴリ番号の昇順でソートされている
		if (_unit == null)
		{
			return;
		}

		List<UnitEquipCategoryMaster> weaponList = new List<UnitEquipCategoryMaster>();
		List<UnitEquipCategoryMaster> protectList = new List<UnitEquipCategoryMaster>();
		
		foreach (UnitEquipCategoryMaster equipCategoryMaster in _unit.EquipCategoryMaster)
		{
			// 武器 
			if ( (equipCategoryMaster.equip_category >= 101) && (equipCategoryMaster.equip_category <201) )
			{
				weaponList.Add(equipCategoryMaster);
			}
			// 防具
			else if ( (equipCategoryMaster.equip_category >= 201) && (equipCategoryMaster.equip_category <301) )
			{
				protectList.Add(equipCategoryMaster);
			}
		}
		
		for (int i = 0; i < this.m_WeaponIconList.Length; i++)
		{
			// For example, with two weapon categories and four icons, icons 0 and 1 show those
			// categories and icons 2 and 3 get category 0.
			int category_num = ( i >= weaponList.Count ) ? 0 : weaponList[i].equip_category;
			AppUtil.ChangeEquipCategorySprite(m_WeaponIconList[i], category_num);
		}
		for (int i = 0; i < this.m_ProtectIconList.Length; i++)
		{
			int category_num = ( i >= protectList.Count ) ? 0 : protectList[i].equip_category;
			AppUtil.ChangeEquipCategorySprite(m_ProtectIconList[i], category_num);
		}

	} // SetData()

} // class CmnEquipCategoryDialog
