/*
 * A list item that shows one of four pages for a unit, chosen by its Data's type. OnItemShow keeps
 * the Data, turns on only the matching page object and the requested buttons, and fills only that
 * page's labels. The Data also carries the callbacks the two buttons call with the unit. Hide and
 * release do nothing, so labels keep their text until the item is shown again.
 */
using System;
using UnityEngine;
using VelveRix;

/// <summary>
/// One page of the character info dialog: the unit's parameters, its equipment, its skills or
/// its description, as the page's ViewType says. The two buttons pass the unit on.
/// </summary>
public class CmnCharaInfoListItem : ListItemGeneric<CmnCharaInfoListItem.Data>
{
	public enum ViewType
	{
		PARAM,
		EQUIP,
		SKILL,
		DESCRIPTION,
	}

	[SerializeField][DisplayName("パラメータページ")] private GameObject m_ParamObj;
	[SerializeField][DisplayName("装備ページ")] private GameObject m_EquipObj;
	[SerializeField][DisplayName("スキルページ")] private GameObject m_SkillObj;
	[SerializeField][DisplayName("説明ページ")] private GameObject m_DescriptionObj;
	[SerializeField][DisplayName("レベルラベル")] private UILabel m_LevelLabel;
	[SerializeField][DisplayName("パラメータ名ラベル(HP,攻撃,防御,素早さ,賢さ,運)")] private UILabel[] m_ParamNameLabels = new UILabel[0];
	[SerializeField][DisplayName("パラメータ値ラベル(HP,攻撃,防御,素早さ,賢さ,運)")] private UILabel[] m_ParamValueLabels = new UILabel[0];
	[SerializeField][DisplayName("装備表示(武器,防具,装飾品)")] private CmnEquipInfoDisplay[] m_EquipDisplays = new CmnEquipInfoDisplay[0];
	[SerializeField][DisplayName("リーダースキル名ラベル")] private UILabel m_LeaderSkillNameLabel;
	[SerializeField][DisplayName("リーダースキル説明ラベル")] private UILabel m_LeaderSkillDescriptionLabel;
	[SerializeField][DisplayName("スキル名ラベル")] private UILabel m_NormalSkillNameLabel;
	[SerializeField][DisplayName("スキル説明ラベル")] private UILabel m_NormalSkillDescriptionLabel;
	[SerializeField][DisplayName("説明ラベル")] private UILabel m_DescriptionLabel;
	[SerializeField][DisplayName("左ボタン")] private GameObject m_LeftButton;
	[SerializeField][DisplayName("右ボタン")] private GameObject m_RightButton;

	private Data m_Data;

	protected override void OnItemShow(int index, Data item)
	{
		m_Data = item;
		UnitData unit = item.unit;
		// For each enum value exactly one page is active; a type outside the enum would leave all
		// four off and the switch below would fill nothing.
		m_ParamObj.SafeActive(item.type == ViewType.PARAM);
		m_EquipObj.SafeActive(item.type == ViewType.EQUIP);
		m_SkillObj.SafeActive(item.type == ViewType.SKILL);
		m_DescriptionObj.SafeActive(item.type == ViewType.DESCRIPTION);
		m_LeftButton.SafeActive(item.is_left_button_visible);
		m_RightButton.SafeActive(item.is_right_button_visible);

		switch (item.type)
		{
		case ViewType.PARAM:
			m_LevelLabel.SafeText(AppUtil.GetLevelText(unit.Level, unit.LevelMax));
			// The order must match the label arrays and the ids given to GetParamName, which are i
			// + 1, so HP is 1 and luck is 6.
			int[] values = { unit.Hp, unit.Attack, unit.Defense, unit.Speed, unit.Intelligence, unit.Luck };
			for (int i = 0; i < values.Length; i++)
			{
				// Each label array is checked against its own length, so with fewer than six
				// labels the later values go unshown instead of throwing.
				if (i < m_ParamNameLabels.Length) m_ParamNameLabels[i].SafeText(AppUtil.GetParamName(i + 1));
				if (i < m_ParamValueLabels.Length) m_ParamValueLabels[i].SafeText(values[i].ToString());
			}
			break;
		case ViewType.EQUIP:
			EquipData[] equips = unit.DispEquipList;
			// The loop stops at the shorter of the display slots and the equip list; slots past
			// the list's end are not touched and keep their previous visibility.
			for (int i = 0; i < m_EquipDisplays.Length && i < equips.Length; i++)
			{
				// Categories 501 to 503 follow the list's order: weapon, protector, accessory.
				m_EquipDisplays[i].gameObject.SafeActive(equips[i] != null);
				if (equips[i] != null)
				{
					m_EquipDisplays[i].SetData(equips[i], 501 + i, unit.MainEquipCategory);
				}
			}
			break;
		case ViewType.SKILL:
			SetSkill(unit.LeaderSkillData, m_LeaderSkillNameLabel, m_LeaderSkillDescriptionLabel);
			SetSkill(unit.NormalSkillData, m_NormalSkillNameLabel, m_NormalSkillDescriptionLabel);
			break;
		case ViewType.DESCRIPTION:
			m_DescriptionLabel.SafeText(unit.Description);
			break;
		}
	}

	protected override void OnItemHide(int index, Data item)
	{
	}

	protected override void OnItemRelease(int index, Data item)
	{
	}

	/// <summary>
	/// A skill with no Master shows a blank name and description; a Master without a LevelMaster
	/// shows the name with a blank description.
	/// </summary>
	private static void SetSkill(SkillData skill, UILabel name_label, UILabel description_label)
	{
		bool has_skill = (skill != null && skill.Master != null);
		name_label.SafeText(has_skill ? skill.Master.name : string.Empty);
		description_label.SafeText(has_skill && skill.LevelMaster != null ? skill.LevelMaster.description : string.Empty);
	}

	/// <summary>
	/// m_Data is checked because a click can come before OnItemShow has stored any Data.
	/// </summary>
	public void OnClickLeftButton()
	{
		if (m_Data != null && m_Data.left_button_func != null)
		{
			m_Data.left_button_func(m_Data.unit);
		}
	}

	public void OnClickRightButton()
	{
		if (m_Data != null && m_Data.right_button_func != null)
		{
			m_Data.right_button_func(m_Data.unit);
		}
	}

	public class Data
	{
		public ViewType type;
		public UnitData unit;
		public Action<UnitData> left_button_func;
		public Action<UnitData> right_button_func;
		public bool is_left_button_visible;
		public bool is_right_button_visible;
	}
}
