/*
 * Fills an equipment detail panel from one EquipData. It sets fixed type and category labels, the
 * shared info block, the parameter and skill widgets, and whether the costume detail button can be
 * used. Any widget left unassigned is skipped. The three-argument SetData first runs the
 * single-item path for the new item, then replaces the parameter and skill widgets with a
 * before/after comparison.
 */
using System;
using UnityEngine;
using VelveRix;

public class CmnEquipDetailDisplay : DWBehaviour
{
	[BeginGroup("装備表示")]
	[SerializeField]
	[DisplayName("装備詳細オブジェクト")]
	private GameObject m_EquipBaseObj;
	[SerializeField]
	[DisplayName("汎用装備情報")]
	private CmnEquipInfoDisplay m_EquipInfoDisplay;
	[SerializeField]
	[DisplayName("パラメータ")]
	private CmnParamDisplay m_ParamDisp;
	[SerializeField]
	[DisplayName("スキル情報")]
	private CmnSkillInfoDisplay m_SkillDisp;
	[SerializeField]
	[DisplayName("タイプラベル")]
	private UILabel m_TypeLabel;
	[SerializeField]
	[DisplayName("カテゴリラベル")]
	private UILabel m_CategoryLabel;
	[SerializeField]
	[DisplayName("衣装詳細ボタン(link)")]
	[EndGroup]
	private CmnDialogButton m_DressDetailButton;

	private EquipData m_Data;

	public void SetData(EquipData _before_equip, EquipData _after_equip, CmnParamDisplay.ViewType _param_view_type)
	{
		// Runs first so that the Replace-mode parameter view and single-item skill view it sets up
		// get overwritten by the comparison below. Both arguments are dereferenced there, so
		// neither may be null while those widgets are assigned.
		this.SetData(_after_equip);

		// パラメータ表示
		if(m_ParamDisp != null)
		{
			m_ParamDisp.SetData(_before_equip.Param, _after_equip.Param, _param_view_type);
		}

		// スキル情報
		if(m_SkillDisp != null)
		{
			m_SkillDisp.SetData(_before_equip, _after_equip);
		}
	}

	public void SetData(EquipData _data)
	{
		m_Data = _data;

		// A null item leaves m_Data null and every widget still showing its previous contents.
		if(m_Data == null)
		{
			return;
		}

		if(m_TypeLabel != null)
		{
			m_TypeLabel.SafeText(TextData.GetText(51701));
		}

		if(m_CategoryLabel != null)
		{
			m_CategoryLabel.SafeText(TextData.GetText(51702));
		}

		if(m_EquipInfoDisplay != null)
		{
			m_EquipInfoDisplay.SetData(m_Data, m_Data.Master.category);
		}

		// パラメータ表示
		if(m_ParamDisp != null)
		{
			m_ParamDisp.SetData(m_Data.BaseParam, m_Data.Param, CmnParamDisplay.ViewType.Replace);
		}

		// スキル情報
		if(m_SkillDisp != null)
		{
			m_SkillDisp.SetData(m_Data);
		}

		// A nonzero costume unit id enables the button. The button is only updated if it already
		// exists, so one created later keeps its own category until SetData runs again.
		if(m_Data.Master.dress_change_unit_id != 0) //!! (装備でtype AWAKEが増えるかもしれないので、flagだと危ない
		{
			if(m_DressDetailButton != null)
			{
				m_DressDetailButton.Category = DialogButtonCategory.Positive;
			}
		}
		else
		{
			if(m_DressDetailButton != null)
			{
				m_DressDetailButton.Category = DialogButtonCategory.Disable;
			}
		}
	}

	public void OnClickDressDetail()
	{
		// Needs a prior SetData with a non-null item, since it reads m_Data.Master.
		AppSceneBase.CommonMenuManager.OpenCostumeDetailDialog(m_Data.Master);
	}

	public void OnCreateDressDetailButton(LinkPrefab linkPrefab, GameObject create)
	{
		m_DressDetailButton = create.GetComponent<CmnDialogButton>();
		if(m_DressDetailButton != null)
		{
			m_DressDetailButton.Label = TextData.GetText(51705);
		}
	}
}
