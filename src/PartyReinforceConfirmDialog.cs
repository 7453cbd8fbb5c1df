/*
 * Confirms reinforcing one base equipment with a list of material equipment, and sends the
 * request. SetData fills the labels, the before and after parameters, and the money before and
 * after the cost, and enables the yes button only when money covers the cost. The yes button
 * starts a coroutine that sends the reinforce request; on success it snapshots the old base into
 * PartyScene.Param.before_equip, updates the base, removes the materials, stores the server's
 * money, recalculates, closes and opens the reinforce movie. The button references are cached by
 * the OnCreate callbacks, which must have run before SetData sets the yes button state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VelveRix;

//装備強化の確認ダイアログ
public class PartyReinforceConfirmDialog : AppDialogBase 
{

	[SerializeField]
	[DisplayName("タイトルラベル")]	private UILabel m_TitleLabel;
	[SerializeField]
	[DisplayName("説明ラベル")]	private UILabel m_MessageLabel;

	// 装備
	[SerializeField]
	[DisplayName("装備強化情報表示")] private PartyReinforceInfoDisplay m_ReinforceInfo;

	// 所持パラメータ
	[SerializeField]
	[DisplayName("パラメータ表示(before)")] private CmnParamDisplay m_ParamBefore;
	[SerializeField]
	[DisplayName("パラメータ表示(after)")] private CmnParamDisplay m_ParamAfter;
	
	// 所持金
	[SerializeField]
	[DisplayName("所持金ラベル")]	private UILabel m_GameMoneyLabel;

	//補足表示ラベル
	[SerializeField]
	[DisplayName("注意文ラベル")]	private UILabel m_AttentionLabel;

	/// <summary>
	/// Assigned by the OnCreate callbacks when the linked button prefabs are created, not
	/// serialized.
	/// </summary>
	private CmnDialogButton m_YesButton;
	private CmnDialogButton m_NoButton;

	private EquipData	m_BaseEquip;
	private EquipData[]	m_MaterialEquipList;
	private bool		m_IsRequesting;	//強化リクエスト送信中

	public void SetData(EquipData _base, EquipData[] _material_list)
	{
		m_BaseEquip			= _base;
		m_MaterialEquipList	= _material_list;

		if (m_TitleLabel != null){ m_TitleLabel.SafeText( TextData.GetText(81000)); }
		if (m_MessageLabel != null){ m_MessageLabel.SafeText( TextData.GetText(81001)); }

		if (m_ReinforceInfo != null) { m_ReinforceInfo.SetData( this.m_BaseEquip, this.m_MaterialEquipList );}

		if (m_ParamBefore != null) {m_ParamBefore.SetData( m_BaseEquip.Param ); }
		// The after values are read from the preview equipment that m_ReinforceInfo built from the
		// base and materials in its SetData call above.
		if (m_ParamAfter != null) { m_ParamAfter.SetData( m_BaseEquip.Param, m_ReinforceInfo.TmpEquipData.Param, CmnParamDisplay.ViewType.Replace ); }

		// 所持金
		if (m_GameMoneyLabel != null)
		{
			int  current_money = RuntimeData.GameMoney;
			// E.g. 5000 money with a cost of 1200 shows 5000 and 3800; a cost above the money
			// gives a negative result, which the check below handles.
			int  result_money  = RuntimeData.GameMoney - m_ReinforceInfo.Cost;
			m_GameMoneyLabel.SafeText( TextData.GetText(81007, current_money, result_money ));
		}

		//注意文系
		if(m_AttentionLabel  != null)
		{
			// The 3 formatted into the text matches the rarity threshold in the check below, so
			// the two should stay in step.
			m_AttentionLabel.SafeText(TextData.GetText(81004, 3));

			//素材の中に３つ星以上の装備があるかどうか
			m_AttentionLabel.gameObject.SafeActive(m_ReinforceInfo.MaxRarity >= 3);
		}

		// Not enough money replaces the rarity warning with text 81005, forces the label visible
		// and disables yes; money equal to the cost still allows it.
		if(m_ReinforceInfo.Cost > RuntimeData.GameMoney)
		{
			m_AttentionLabel.SafeText(TextData.GetText(81005));
			m_AttentionLabel.gameObject.SafeActive(true);

			SetYesButtonStatu(false);
		}else
		{
			SetYesButtonStatu(true);
		}
	}


	// はいボタンの見た目設定
	private void OnCreateYesButton(LinkPrefab linkPrefab, GameObject create)
	{
		// The component is cached on the first creation, while the label and category are
		// reapplied on each call.
		if (m_YesButton == null)
		{
			m_YesButton = create.GetComponent<CmnDialogButton>();
		}
		
		m_YesButton.Label = TextData.GetText(81002);
		m_YesButton.Category = DialogButtonCategory.Positive;
	}

	//はいボタン押下可否
	private void SetYesButtonStatu(bool _enable)
	{
		// The button is blocked by switching its category to Disable instead of deactivating it.
		m_YesButton.Category = (_enable)?DialogButtonCategory.Positive:DialogButtonCategory.Disable;
	}

	// はいボタン押下
	public void OnClickYesButton()
	{
		// A second tap is ignored while a request is in flight.
		if (m_IsRequesting) { return; }
		m_IsRequesting = true;
		StartCoroutine(RequestEquipReinforce());
	}

	// 強化リクエスト
	private IEnumerator RequestEquipReinforce()
	{
		List<int> tmp_list = new List<int>();
		// The server identifies the materials and the base by inventory slot_no, not by the
		// EquipData objects.
		foreach (EquipData _equip in this.m_MaterialEquipList) { tmp_list.Add(_equip.InventoryData.slot_no);}

		RequestData_EquipReinforce req = new RequestData_EquipReinforce();
		req.equip_slot_no = m_BaseEquip.InventoryData.slot_no;
		req.material_slot_no_list = tmp_list.ToArray();
	
		// The before_equip snapshot is taken before m_BaseEquip is overwritten; reversing the
		// order would make the movie and result compare the new data with itself.
		yield return AppHttpRequest.Send<ResponseData_EquipReinforce>(APINames.EQUIP_REINFORCE, req, (ResponseData_EquipReinforce response) =>
		{
			// 成功時の処理
					PartyScene.Param.before_equip = new EquipData( this.m_BaseEquip.InventoryData );

					// With a null equip_inventory the base keeps its old data and only a warning
					// is logged; the rest of the success steps still run.
					if (response.equip_inventory != null)
					{
						// data
						m_BaseEquip.SetData(response.equip_inventory);
						
					}
					else
					{
						DWDebug.LogWarning("ResponseData_EquipReinforce.equip_inventory : null");
					}
					
					// Money is set to the server's current_money instead of subtracting the cost
					// locally.
					PartyScene.Param.DeleteEquipList(this.m_MaterialEquipList);
					RuntimeData.GameMoney = response.current_money;
					
					// クラス再計算
					PartyScene.Param.CalcParamsAll();

					// 確認ダイアログ閉じる
					Close();

					// 演出
					AppSceneBase.OpenMenu( (int)PartyScene.MenuType.EquipReinforceMovie, true, true);


		                                                              },null, null);
		// Cleared only after the Send yield has finished, so yes taps during the request are
		// ignored.
		m_IsRequesting = false;
	}

	// やめるボタン見た目設定
	private void OnCreateNoButton(LinkPrefab linkPrefab, GameObject create)
	{
		if (m_NoButton == null)
		{
			m_NoButton = create.GetComponent<CmnDialogButton>();
		}
		
		m_NoButton.Label = TextData.GetText(81003);
		m_NoButton.Category = DialogButtonCategory.Negative;
	}

	// やめるボタン押下
	public void OnClickNoButton()
	{
		Close();
	}

}
