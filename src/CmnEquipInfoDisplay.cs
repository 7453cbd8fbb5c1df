/*
 * Shows the summary block for one equipment item: icon, level text, experience gauge, slot name,
 * main-equip marker, name, resonance type, category sprite, costume name and rarity. SetData
 * stores the item and fills each assigned widget. The item icon and rarity icon arrive through
 * link-prefab creation callbacks. The icon callback re-applies the stored item, so the icon shows
 * it whether it is created before or after SetData.
 */
using System;
using UnityEngine;
using VelveRix;

public class CmnEquipInfoDisplay : DWBehaviour
{
	[DisplayName("アイテムアイコン")]
	[SerializeField]
	private CmnItemIcon m_ItemIcon;
	[SerializeField]
	[DisplayName("レベルラベル")]
	private UILabel m_LevelLabel;
	[SerializeField]
	[DisplayName("経験値ゲージ")]
	private CmnGaugeGroup m_ExpBar;
	[DisplayName("装備スロット名ラベル")]
	[SerializeField]
	private UILabel m_SlotNameLabel;
	[SerializeField]
	[DisplayName("メイン装備アイコン")]
	private UISprite m_MainEquipIcon;
	[SerializeField]
	[DisplayName("装備名ラベル")]
	private UILabel m_NameLabel;
	[DisplayName("タイプラベル")]
	[SerializeField]
	private UILabel m_TypeLabel;
	[SerializeField]
	[DisplayName("装備カテゴリアイコン")]
	private UISprite m_CategoryIcon;
	[SerializeField]
	[DisplayName("衣装名ラベル")]
	private UILabel m_DressNameLabel;

	private CmnRarityIcon m_EquipRarityIcon;

	private EquipData m_Data;

	public void SetData(EquipData _data, int _disp_equip_category, int _main_equip_category = 0)
	{
		m_Data = _data;

		if(m_ItemIcon != null)
		{
			m_ItemIcon.SetData(m_Data);
		}

		// レベル表示
		if(m_LevelLabel != null)
		{
			m_LevelLabel.SafeText(m_Data == null ? string.Empty : TextData.GetText(50301, m_Data.InventoryData.level, m_Data.Master.max_level));
		}

		// レベルゲージ表示
		if(m_ExpBar != null)
		{
			// Experience is shown within the current level. With exp_from 100, exp_to 250 and 130
			// exp, the gauge reads 30 of 150; at max level the maximum is 0. Unlike the level
			// label, this reads m_Data directly, so an assigned gauge needs a non-null item.
			int param = m_Data.InventoryData.exp - m_Data.LevelSetMaster.exp_from;
			int max = m_Data.Master.max_level > m_Data.InventoryData.level ? m_Data.LevelSetMaster.exp_to - m_Data.LevelSetMaster.exp_from : 0;
			m_ExpBar.SetValue(param, max);
		}

		// スロット情報
		if(m_SlotNameLabel != null)
		{
			m_SlotNameLabel.SafeText(AppUtil.GetEquipSlotName(_disp_equip_category));
		}

		if(m_MainEquipIcon != null)
		{
			if(m_Data != null)
			{
				// The marker shows when the displayed slot equals the main slot; with the default
				// argument that means slot category 0.
				m_MainEquipIcon.gameObject.SafeActive(_disp_equip_category == _main_equip_category);
			}
			else
			{
				m_MainEquipIcon.gameObject.SafeActive(false);
			}
		}

		// 装備種類とか
		if(m_NameLabel != null)
		{
			m_NameLabel.SafeText(TextData.GetText(50123, TextData.DefaultAssetName, m_Data == null ? string.Empty : m_Data.Master.name));
		}

		if(m_TypeLabel != null)
		{
			m_TypeLabel.SafeText(m_Data == null ? string.Empty : AppUtil.GetResonanceTypeName(m_Data.Master.resonance_type));
		}

		if(m_CategoryIcon != null)
		{
			AppUtil.ChangeEquipCategorySprite(m_CategoryIcon, m_Data.Master.equip_category);
		}

		if(m_DressNameLabel != null)
		{
			// A null or empty costume name falls back to a fixed text entry.
			string dress_name = !String.IsNullOrEmpty(m_Data.Master.dress_name) ? m_Data.Master.dress_name : TextData.GetText(51704);
			m_DressNameLabel.SafeText(TextData.GetText(50124, TextData.DefaultAssetName, dress_name));
		}

		if(m_EquipRarityIcon != null)
		{
			m_EquipRarityIcon.SetData(m_Data.Master.rarity);
		}
	}

	public void OnCreateaItemIcon(LinkPrefab linkPrefab, GameObject create)
	{
		// Disables the icon's collider so it takes no clicks, then applies whatever item SetData
		// stored.
		m_ItemIcon = create.GetComponent<CmnItemIcon>();

		if(m_ItemIcon != null)
		{
			m_ItemIcon.IconCollider.enabled = false;
		}

		if(m_ItemIcon != null)
		{
			m_ItemIcon.SetData(m_Data);
		}
	}

	public void OnCreateRarityIcon(LinkPrefab linkPrefab, GameObject create)
	{
		m_EquipRarityIcon = create.GetComponent<CmnRarityIcon>();
	}
}
