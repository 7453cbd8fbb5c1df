using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// スキルデータ（マスタ＆スキルレベルマスタ）
/// </summary>
public class SkillData
{
	/// <summary>
	/// スキルマスタ
	/// </summary>
	private SkillMaster					m_Master;

	/// <summary>
	/// スキルレベルマスタ
	/// </summary>
	private SkillLevelMaster			m_LevelMaster;

	/// <summary>
	/// スキル発動時ボイスIDリスト
	/// </summary>
	private int[]						m_SkillVoiceIds;

	/// <summary>
	/// 指定スキルが使えるかどうか
	/// </summary>
	private bool						m_CanUseSkill = true;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public SkillData()
	{
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_master">スキルマスタ</param>
	/// <param name="_level">スキルレベルマスタ</param>
	public SkillData( SkillMaster _master, SkillLevelMaster _level )
	{
		SetData( _master, _level );
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_skill_id">スキルＩＤ</param>
	/// <param name="_skill_level">スキルレベル</param>
	public SkillData( int _skill_id, int _skill_level = 1 )
	{
		SetData( _skill_id, _skill_level );
	}

	/// <summary>
	/// スキルマスタ プロパティ
	/// </summary>
	/// <value>The master.</value>
	public	SkillMaster Master
	{
		get{ return m_Master; }
		set{ m_Master = value; }
	}

	/// <summary>
	/// スキルレベルマスタ プロパティ
	/// </summary>
	/// <value>The level master.</value>
	public SkillLevelMaster LevelMaster
	{
		get{ return m_LevelMaster; }
		set{ m_LevelMaster = value; }
	}

	/// <summary>
	/// 指定スキルが使用可能フラグ プロパティ
	/// </summary>
	/// <value><c>true</c> if can use skill; otherwise, <c>false</c>.</value>
	public bool CanUseSkill
	{
		get{ return m_CanUseSkill; }
		set{ m_CanUseSkill = value; }
	}

	/// <summary>
	/// スキルレベル プロパティ
	/// </summary>
	/// <value>The level.</value>
	public int Level
	{
		get{ return ( m_LevelMaster == null )? 1: m_LevelMaster.level; }
	}

	/// <summary>
	/// スキルレベル最大値 プロパティ
	/// </summary>
	public int MaxLevel
	{
		get{ return GetMaxLevel( m_Master.skill_id ); }
	}


	/// <summary>
	/// ボイスID プロパティ
	/// </summary>
	/// <value>The skill voice identifier.</value>
	public int SkillVoiceId
	{
		get
		{
			if ( m_SkillVoiceIds == null && ! string.IsNullOrEmpty( Master.voice_ids ) )
			{
				// The ids are parsed once, on first use, and cached. A non-numeric entry throws
				// away the whole list, which leaves it null so parsing is tried again on the next
				// call.
				string[] strIds = Master.voice_ids.Split( ',' );
				m_SkillVoiceIds = new int[strIds.Length];
				for ( int i = 0; i < strIds.Length; i++ )
				{
					try
					{
						m_SkillVoiceIds[i] = int.Parse( strIds[i] );
					}
					catch ( System.Exception )
					{
						m_SkillVoiceIds = null;
						break;
					}
				}
			}

			if ( m_SkillVoiceIds != null && m_SkillVoiceIds.Length > 0 )
			{
				// The int form of Random.Range excludes the maximum, so every index from 0 to
				// Length-1 can be picked.
				return m_SkillVoiceIds[ Random.Range( 0, m_SkillVoiceIds.Length ) ];
			}

			// 110 is the voice returned when the master lists no voices or a list failed to parse.
			return 110;
		}
	}

	/// <summary>
	/// セットデータ
	/// </summary>
	/// <param name="_master">スキルマスタ</param>
	/// <param name="_level">スキルレベルマスタ</param>
	public void SetData( SkillMaster _master, SkillLevelMaster _level )
	{
		m_Master			= _master;
		m_LevelMaster		= _level;
	}

	/// <summary>
	/// セットデータ（スキルＩＤをマスタデータから参照）
	/// </summary>
	/// <param name="_skill_id">スキルＩＤ</param>
	/// <param name="_skill_level">スキルレベル</param>
	public void SetData( int _skill_id, int _skill_level )
	{
		SkillMaster		_skill_master		= MasterDataManager.GetSkillMaster( _skill_id );
		SkillLevelMaster _skill_level_master= MasterDataManager.GetSkillLevelMaster( _skill_id, _skill_level );

		if ( _skill_master == null )
		{
			// スキルマスタが無い場合は0（空データを入れる）
			_skill_master = MasterDataManager.GetSkillMaster( 0 );
		}
		if ( _skill_level_master == null )
		{
			// スキルレベルマスタが無い場合は0（空データを入れる）
			_skill_level_master = MasterDataManager.GetSkillLevelMaster( 0, 1 );
		}

		SetData( _skill_master, _skill_level_master );
	}

	/// <summary>
	/// 最大レベルであるかどうか
	/// </summary>
	/// <returns><c>true</c>, if handler max level was ised, <c>false</c> otherwise.</returns>
	public bool IsMaxLevel()
	{
		// GetMaxLevel returns -1 when the skill has no level rows, and this then counts as max
		// level.
		return ( MaxLevel <= m_LevelMaster.level );
	}

	/// <summary>
	/// クローン作成
	/// </summary>
	/// <returns>The clone.</returns>
	public SkillData Clone()
	{
		SkillData clone		= new SkillData();

		// Only some fields are copied into new master objects. The clone can be renamed without
		// touching the shared master, but it loses voice ids and the usable flag.
		SkillMaster master	= new SkillMaster();
		master.skill_id			= Master.skill_id;
		master.name				= Master.name;
		master.skill_type		= Master.skill_type;

		SkillLevelMaster level	= new SkillLevelMaster();
		level.skill_id			= LevelMaster.skill_id;
		level.level				= LevelMaster.level;
		level.require_point		= LevelMaster.require_point;
		level.description		= LevelMaster.description;
		level.level_up_rate		= LevelMaster.level_up_rate;
		level.effect_resource	= LevelMaster.effect_resource;

		clone.Master		= master;
		clone.LevelMaster	= level;

		return clone;
	}

	/// <summary>
	/// スキルマスタID指定から、レベル最高値を戻す
	/// </summary>
	/// <returns>The max level.</returns>
	/// <param name="_skill_id">Skill identifier.</param>
	public static int GetMaxLevel( int _skill_id )
	{
		List<SkillLevelMaster> _skill_levels = MasterDataManager.GetSkillLevelMasterList( _skill_id );
		
		if ( _skill_levels == null )
		{
			// -1 separates "no level list" from real levels; an empty list instead returns 1.
			return -1;
		}

		int max_level	= 1;
		foreach( SkillLevelMaster _skill_level in _skill_levels )
		{
			if ( max_level < _skill_level.level )
			{
				max_level	= _skill_level.level;
			}
		}
		return max_level;
	}
}
