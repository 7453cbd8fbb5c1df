/*
 * Writes leader-skill and normal-skill labels for a unit, an equipment item, a before/after
 * equipment pair, or raw skill ids. Every overload funnels into the SkillData version, which
 * null-guards each label. When data is missing, that version falls back to placeholder text
 * entries.
 */
using UnityEngine;
using VelveRix;

/// <summary>
/// スキル情報の表示.
/// </summary>
public class CmnSkillInfoDisplay : DWBehaviour {

	[BeginGroup("リーダースキル")]
	[SerializeField]
	[DisplayName("リーダースキルタイトル")]
	UILabel m_LeaderSkillTitleLabel;

	[SerializeField]
	[DisplayName("リーダースキル名")]
	UILabel m_LeaderSkillNameLabel;

	[SerializeField]
	[DisplayName("リーダースキル説明")]
	[EndGroup]
	UILabel m_LeaderSkillTextLabel;

	[BeginGroup("スキル")]
	[SerializeField]
	[DisplayName("スキルタイトル")]
	UILabel m_SkillTitleLabel;

	[SerializeField]
	[DisplayName("スキル名")]
	UILabel m_SkillNameLabel;

	[SerializeField]
	[DisplayName("スキルレベル")]
	UILabel m_SkillLevelLabel;

	[SerializeField]
	[DisplayName("発動ポイント")]
	UILabel m_SkillPointLabel;

	[SerializeField]
	[DisplayName("スキルタイプアイコン")]
	UISprite m_SkillTypeIcon;

	[SerializeField]
	[DisplayName("スキルタイプ名")]
	UILabel m_SkillTypeNameLabel;

	[SerializeField]
	[DisplayName("スキル説明")]
	[EndGroup]
	UILabel m_SkillTextLabel;

	/// <summary>
	/// Both skills are optional. A null skill, or one without master rows, shows text 50152 as its
	/// name and empty text as its description.
	/// </summary>
	public void SetData( SkillData leader_skill = null, SkillData normal_skill = null, bool is_skill_level_up = false, bool is_point_reduce = false ) {

		if( m_LeaderSkillTitleLabel != null ) {
			m_LeaderSkillTitleLabel.SafeText( TextData.GetText( 50130 ) );
		}

		if( m_LeaderSkillNameLabel != null ) {
			m_LeaderSkillNameLabel.SafeText( leader_skill != null && leader_skill.Master != null ? leader_skill.Master.name : TextData.GetText( 50152 ) );
		}

		if( m_LeaderSkillTextLabel != null ) {
			m_LeaderSkillTextLabel.SafeText( leader_skill != null && leader_skill.LevelMaster != null ? leader_skill.LevelMaster.description : string.Empty );
		}

		if( m_SkillTitleLabel != null ) {
			m_SkillTitleLabel.SafeText( TextData.GetText( 50131 ) );
		}

		if( m_SkillNameLabel != null ) {
			m_SkillNameLabel.SafeText( normal_skill != null && normal_skill.Master != null ? normal_skill.Master.name : TextData.GetText( 50152 ) );
		}

		if( m_SkillLevelLabel != null ) {
			// The level appears only when the skill has a level master and a non-zero skill_id;
			// otherwise it shows text 53000. When is_skill_level_up is set, a markup prefix is
			// placed before the number.
			m_SkillLevelLabel.SafeText( normal_skill != null && normal_skill.LevelMaster != null && normal_skill.Master.skill_id != 0 ? ( is_skill_level_up ? "[6FFFDBFF]" : string.Empty ) + normal_skill.LevelMaster.level : TextData.GetText( 53000 ) );
		}

		if( m_SkillPointLabel != null ) {
			// Same as the level, but a require_point of 0 also falls back to text 53000. The
			// prefix depends on is_point_reduce.
			m_SkillPointLabel.SafeText( normal_skill != null && normal_skill.LevelMaster != null && normal_skill.Master.skill_id != 0 && normal_skill.LevelMaster.require_point != 0 ? ( is_point_reduce ? "[6FFFDBFF]" : string.Empty ) + normal_skill.LevelMaster.require_point : TextData.GetText( 53000 ) );
		}

		if( m_SkillTypeIcon != null ) {
			// Type 0 is passed when there is no valid skill, so the sprite helper receives 0 for
			// an empty slot.
			AppUtil.ChangeSkillTypeSprite( m_SkillTypeIcon, normal_skill != null && normal_skill.LevelMaster != null && normal_skill.Master.skill_id != 0 ? normal_skill.Master.skill_type : 0 );
		}

		if( m_SkillTypeNameLabel != null ) {
			// The type name needs a non-zero skill_type as well; otherwise the label is empty.
			m_SkillTypeNameLabel.SafeText( normal_skill != null && normal_skill.Master != null && normal_skill.Master.skill_id != 0 && normal_skill.Master.skill_type != 0 ? AppUtil.GetSkillTypeName( normal_skill.Master.skill_type ) : string.Empty );
		}

		if( m_SkillTextLabel != null ) {
			m_SkillTextLabel.SafeText( normal_skill != null && normal_skill.LevelMaster != null ? normal_skill.LevelMaster.description : string.Empty );
		}
	}

	public void SetData( UnitData unit_data ) {
		SetData( unit_data.LeaderSkillData, unit_data.NormalSkillData);
	}

	public void SetData( EquipData equip_data ) {
		if( equip_data == null ) {
			// A null equipment clears every field to its placeholder.
			SetData( null, null, false, false );
		}
		else {
			SetData( equip_data.LeaderSkillData, equip_data.NormalSkillData );
		}
	}

	public void SetData(EquipData before_equip, EquipData after_equip ) {
		if( before_equip == null || after_equip == null ) {
			SetData( null, null, false, false );
		}
		else {
			// Compares the two inventory entries and reads both normal-skill level masters; only
			// the after skills are displayed. For example, before level 2 costing 5 and after
			// level 3 costing 4 mark both the level and the point.
			bool	is_skill_level_up	= before_equip.InventoryData.skill_level < after_equip.InventoryData.skill_level;
			bool	is_point_reduce		= before_equip.NormalSkillData.LevelMaster.require_point > after_equip.NormalSkillData.LevelMaster.require_point;

			SetData( after_equip.LeaderSkillData, after_equip.NormalSkillData, is_skill_level_up, is_point_reduce );
		}
	}

	public void SetData( EquipMaster master, int skill_level ) {
		SetData( master.leader_skill_id, master.normal_skill_id, skill_level );
	}
	
	public void SetData(int leader_skill_id, int normal_skill_id, int skill_level) {
		// The leader skill is always built at level 1; only the normal skill uses skill_level.
		SkillData	leader_skill_data	= new SkillData( leader_skill_id, 1 );
		SkillData	normal_skill_data	= new SkillData( normal_skill_id, skill_level );

		SetData( leader_skill_data, normal_skill_data );
	}
}
