/*
 * Shows the outcome after the reinforce or evolve movie, then hands over to the matching result
 * dialog. SetData shows the after-equipment icon, name and parameters, plays an experience gauge
 * from the before values to the after values, and picks the skill level text and level-up effect
 * by comparing skill levels. Update ends the screen on a click or tap unless input is locked;
 * Finish skips the gauge and opens the result dialog for the menu type. m_IsFinish lets Finish act
 * only once per SetData.
 */
using UnityEngine;
using VelveRix;

public class PartyReinforceEvolveMovieResultController : AppMenuBase 
{
	[SerializeField]
	[DisplayName("強化後アイコン(Link)")]
	private CmnItemIcon m_ResultIconNum;

	[SerializeField]
	[DisplayName("装備名ラベル")]
	private UILabel m_NameLabel;

	[SerializeField]
	[DisplayName("経験値増加ゲージ")]
	private CmnExpUp m_ExpUpGauge;
	
	[SerializeField]
	[DisplayName("パラメータ表示")]
	private CmnParamDisplay m_ParamDisp;
	
	[SerializeField]
	[DisplayName("スキル情報")] 
	private CmnSkillInfoDisplay m_SkillDisp;

	[SerializeField]
	[DisplayName("スキルレベル")]
	private UILabel m_SkillLv;

	[SerializeField]
	[DisplayName("スキルLvUpオブジェクト")] private GameObject m_SkillLvUpObject;
	[SerializeField]
	[DisplayName("スキルLvUpAnimation")]	private Animation m_SkillLvUpAnim;

	[SerializeField]
	[DisplayName("noticeラベル")]
	private UILabel m_NoticeLabel;

	private bool			m_IsFinish;
	private PartyScene.MenuType	m_MenuType;
	
	private EquipData		m_BeforeEquip;
	private EquipData		m_AfterEquip;
	
	public void SetData(PartyScene.MenuType _type, EquipData _before, EquipData _after)
	{
		// Reset here so that a reused controller can finish again after new data is set.
		this.m_IsFinish = false;
		this.m_MenuType = _type;

		this.m_BeforeEquip	= _before;
		this.m_AfterEquip	= _after;
		
		if (m_ResultIconNum != null) { m_ResultIconNum.SetData((ItemMaster)m_AfterEquip.Master); }
		if (m_NameLabel != null) { m_NameLabel.SafeText(m_AfterEquip.Master.name); }

		//経験値ゲージ
		if (m_ExpUpGauge != null) 
		{
			// The gauge starts from the before item's exp and level and is given the after exp and
			// the after master max_level.
			m_ExpUpGauge.SetData(m_BeforeEquip.Master.item_id, m_BeforeEquip.InventoryData.exp, m_BeforeEquip.InventoryData.level, m_AfterEquip.InventoryData.exp, m_AfterEquip.Master.max_level);
			m_ExpUpGauge.Play();
		}
		
		//各ゲージ
		if (m_ParamDisp != null) { m_ParamDisp.SetData(m_AfterEquip.Param); }
		

		//スキル
		if (m_SkillDisp != null) { m_SkillDisp.SetData(m_AfterEquip); }
		

		//スキルLv UPかどうか
		if (m_BeforeEquip.NormalSkillData.Level < m_AfterEquip.NormalSkillData.Level) 
		{

			// E.g. a skill going from level 2 to 3 uses text 81306 with both levels and turns on
			// the level-up object and animation; an unchanged level uses 81305 with the current
			// level only.
			if (m_SkillLv != null) { m_SkillLv.SafeText(TextData.GetText(81306, m_BeforeEquip.NormalSkillData.Level, m_AfterEquip.NormalSkillData.Level)); }

			// アップ
			if (this.m_SkillLvUpObject != null) { this.m_SkillLvUpObject.SafeActive(true); }
			if (this.m_SkillLvUpAnim != null) { this.m_SkillLvUpAnim.playAutomatically = true;}
		}else 
		{
			if (m_SkillLv != null) { m_SkillLv.SafeText(TextData.GetText(81305, m_AfterEquip.NormalSkillData.Level)); }
			
			// 変わらず
			if (m_SkillLvUpObject != null) { this.m_SkillLvUpObject.SafeActive(false); }
		}
	

		if (this.m_NoticeLabel != null) { this.m_NoticeLabel.gameObject.SafeActive(false);}
		
	}
	
	public void Update()
	{
		// A mouse button 0 press, checked each frame, ends the screen; later clicks do nothing
		// because Finish returns once m_IsFinish is set.
		if( DWInput.IsInputLock == false && Input.GetMouseButtonDown(0))
		{
			this.Finish();
		}

	}
	
	private void Finish()
	{
		if (this.m_IsFinish) { return; }
		
		// Skip is called before the result dialog opens.
		if (this.m_ExpUpGauge != null) { this.m_ExpUpGauge.Skip();}
		
		this.m_IsFinish = true;
		
		// The movie-result type is mapped to its result dialog: evolve to EquipEvolveResult,
		// reinforce to EquipReinforceResult; any other type opens nothing.
		if (this.m_MenuType == PartyScene.MenuType.EquipEvolveMovieResult) { AppSceneBase.OpenDialog((int)PartyScene.MenuType.EquipEvolveResult); }
		if (this.m_MenuType == PartyScene.MenuType.EquipReinforceMovieResult) { AppSceneBase.OpenDialog((int)PartyScene.MenuType.EquipReinforceResult); }

		AppSceneBase.IsAndroidBackButton = true;

	}

	public void OnCreateaItemIcon(LinkPrefab linkPrefab, GameObject create)
	{
		// The icon reference is taken from the created linked prefab, replacing the serialized
		// field.
		m_ResultIconNum = create.GetComponent<CmnItemIcon>();
	}



}
