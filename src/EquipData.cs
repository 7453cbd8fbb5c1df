using UnityEngine;

/// <summary>
/// 装備データ
/// </summary>
public class EquipData
{
	private EquipInventoryData	m_InventoryData;			//	インベントリデータ.
	private bool				m_IsDefault;				//	未装備フラグ
	private EquipMaster			m_Master;					//	装備マスタデータ（一致情報で１つ）
	private EquipLevelSetMaster	m_LevelSetMaster;			//	装備レベルマスタ（レベル依存で１つ）
	private SkillData			m_LeaderSkillData;			//	装備された時のリーダースキル	
	private SkillData			m_NormalSkillData;			//	装備された時の通常スキル
	private ParamData			m_Param;					//	実際に使用するパラメータ（ユニット側の装備計算で積算）
	private ParamData			m_BaseParam;				//	生成された時点（装備をつける前）のパラメータ

	// 装備の共鳴エフェクトによる加算レベル.
	private int m_ResonanceAddLevel = 0;	

	// 上限値アップアイテム.
	private EffectItemMaster[]	m_EffectItemMasterList = null;

	// 装着しているユニット.
	private UnitData			m_Unit;						//	ユニットデータの参照.

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_item_id">装備のアイテムID</param>
	/// <param name="_level">レベル</param>
	/// <param name="_skill_level">スキルレベル</param>
	public EquipData( int _item_id, int _level = 0, int _skill_level = 0 )
	{
		// インベントリデータ生成
		EquipInventoryData inv		= new EquipInventoryData();
		inv.slot_no					= 0;
		inv.unique_id				= 0;
		inv.item_id					= _item_id;
		inv.unit_slot_no			= 0;
		// A level or skill level of zero or below becomes 1, so the default argument of 0 means
		// level 1.
		inv.level					=( _level <= 0 )? 1: _level;
		inv.exp						= 0;
		inv.skill_level				=( _skill_level <= 0 )? 1: _skill_level;
		inv.is_protected			= false;
		inv.created					= 0;

		// 装備アイテム全パラメータクリア
		m_Param = new ParamData();
		// Both holders must exist before SetData, which ends in CalcParams.
		m_BaseParam = new ParamData();

		// データ設定
		SetData( inv, false, null, null );
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_inv">インベントリデータ</param>
	/// <param name="_is_default">空装備かどうか</param>
	public EquipData( EquipInventoryData _inv,  bool _is_default = false )
	{
		// 装備アイテム全パラメータクリア.
		m_Param = new ParamData();
		m_BaseParam = new ParamData();

		// データセット.
		SetData( _inv, _is_default );
	}

	/// <summary>
	/// インベントリデータ プロパティ
	/// </summary>
	/// <value>The inventory data.</value>
	public EquipInventoryData InventoryData
	{
		get{ return m_InventoryData; }
		set{ m_InventoryData = value; }
	}

	/// <summary>
	/// デフォルトアイテム プロパティ
	/// </summary>
	/// <value><c>true</c> if this instance is default; otherwise, <c>false</c>.</value>
	public bool IsDefault
	{
		get{ return m_IsDefault; }
	}

	/// <summary>
	/// 装備マスタデータ プロパティ
	/// </summary>
	/// <value>The master.</value>
	public EquipMaster Master
	{
		get{ return m_Master; }
		set{ m_Master = value; }
	}

	/// <summary>
	/// 装備レベルマスタ プロパティ
	/// </summary>
	/// <value>The level data.</value>
	public EquipLevelSetMaster LevelSetMaster
	{
		get{ return m_LevelSetMaster; }
		set{ m_LevelSetMaster = value; }
	}

	/// <summary>
	/// リーダースキルデータ プロパティ
	/// </summary>
	/// <value>The leader skill data.</value>
	public SkillData LeaderSkillData
	{
		get{ return m_LeaderSkillData; }
		set{ m_LeaderSkillData = value; }
	}

	/// <summary>
	/// 通常スキルデータ プロパティ
	/// </summary>
	/// <value>The normal skill data.</value>
	public SkillData NormalSkillData
	{
		get{ return m_NormalSkillData; }
		set{ m_NormalSkillData = value; }
	}

	/// <summary>
	/// ステータス プロパティ
	/// </summary>
	/// <value>The param.</value>
	public ParamData Param
	{
		get { return m_Param; }
	}
	/// <summary>
	/// 素の状態のステータス プロパティ
	/// </summary>
	/// <value>The param.</value>
	public ParamData BaseParam
	{
		get { return m_BaseParam; }
	}

	/// <summary>
	/// 攻撃力 プロパティ
	/// </summary>
	/// <value>The attack.</value>
	public int Attack
	{
		get{ return m_Param.Attack; }
	}

	/// <summary>
	/// 防御力 プロパティ
	/// </summary>
	/// <value>The defense.</value>
	public int Defense
	{
		get{ return m_Param.Defense; }	
	}

	/// <summary>
	/// 速度 プロパティ
	/// </summary>
	/// <value>The speed.</value>
	public int Speed
	{
		get{ return m_Param.Speed; }	
	}

	/// <summary>
	/// 知能 プロパティ
	/// </summary>
	/// <value>The intelligence.</value>
	public int Intelligence
	{
		get{ return m_Param.Intelligence; }	
	}

	/// <summary>
	/// 運 プロパティ
	/// </summary>
	/// <value>The luck.</value>
	public int Luck
	{
		get{ return m_Param.Luck; }	
	}

	/// <summary>
	/// ＨＰ プロパティ
	/// </summary>
	/// <value>The hp.</value>
	public int Hp
	{
		get{ return m_Param.Hp; }	
	}

	/// <summary>
	/// 総合評価（パラメータの合計）
	/// </summary>
	public int Evaluation
	{
		get{ return m_Param.Total; }
	}

	/// <summary>
	/// 共鳴エフェクトかどうか.
	/// </summary>
	public bool IsResonance
	{
		get
		{	
			// 共鳴無しの場合.
			if ( ParamData.CurrentResonanceType == 0 )
			{
				return	false;
			}
			if(m_Master == null)
			{
				return false;
			}
			
			return (m_Master.resonance_type == ParamData.CurrentResonanceType);
		}
	}
	
	/// <summary>
	/// 上限値アップアイテムを持っているかどうか.
	/// </summary>
	public bool IsEffectItem
	{
		get
		{
			if ( m_EffectItemMasterList == null || m_EffectItemMasterList.Length == 0 )
			{
				return false;
			}
		
			return true;
		}
	}

	/// <summary>
	/// 装備中のユニット参照 プロパティ
	/// </summary>
	/// <value>The unit.</value>
	public UnitData Unit
	{
		get{ return m_Unit; }
		set{ m_Unit = value; }
	}

	/// <summary>
	/// インベントリデータから各データを再セットする
	/// </summary>
	/// <param name="_inv">インベントリデータ</param>
	/// <param name="_is_default">Is default.</param>
	/// <param name="_master">マスタ</param>
	/// <param name="_level">レベル</param>
	public void SetData( EquipInventoryData _inv, bool _is_default = false, EquipMaster _master = null, EquipLevelSetMaster _level = null )
	{
		// メモリ格納
		m_InventoryData			= _inv;
		m_IsDefault				= _is_default;
		// A master passed in is used as it is. Otherwise it is looked up by item id, and a missing
		// one makes the level lookup below throw.
		m_Master				= ( _master == null )? MasterDataManager.GetEquipMaster( _inv.item_id ): _master;
		// A level set passed in is not checked against _inv.level.
		m_LevelSetMaster		= ( _level == null )? MasterDataManager.GetEquipLevelSetMaster( m_Master.level_set_id, _inv.level ): _level;
		
		// 装備の共鳴エフェクトにより上乗せするレベル取得.
		m_ResonanceAddLevel = MasterDataManager.GetEquipResonanceEffectAddLevel( _inv.level ); 
		// 関連スキルセット設定
		m_LeaderSkillData = new SkillData( m_Master.leader_skill_id, 1 );
		m_NormalSkillData = new SkillData( m_Master.normal_skill_id, _inv.skill_level );

		// ステータス計算
		CalcParams();
	}
	
	/// <summary>
	/// ユニットステータス計算設定
	/// </summary>
	public void CalcParams()
	{
		// 最終ステータスクリア
		m_Param.Reset();
		
		// レベルから基礎ステータス計算
		m_BaseParam.Reset();
		// BaseParam is growth at the plain level, with no resonance and no limit-raising items.
		m_BaseParam.AddParamByGrowthPattern(m_InventoryData.level, m_Master);
		
		// 上限値アップが有効か.
		if( ParamData.EnhanceEnabled == true )
		{
			// 上限値を上げる値.
			int grouth_level = 0;
			// 共鳴エフェクトによる底上げ.
			if ( IsResonance == true )
			{
				grouth_level += m_ResonanceAddLevel;
			}
			// Length is read with no null check, so the lookup is assumed to return an empty array
			// rather than null.
			m_EffectItemMasterList = ParamData.GetEffectItemMasterList(m_Master.item_id);
			for (int i = 0; i < m_EffectItemMasterList.Length; i++)
			{
				EffectItemMaster item = m_EffectItemMasterList[i];
				if(item.effect_type != 1)
				{
					continue;
				}
				grouth_level += item.effect_value;
			}
			
			// 最終値加算
			m_Param.AddParamByGrowthPattern(m_InventoryData.level + grouth_level, m_Master);
		}
		else	//	上限値アップが無効.
		{
			// 最終値加算
			m_Param.AddParamByParamData(m_BaseParam);
		}
	}

	/// <summary>
	/// 指定ソート基準で取得できる値を戻す
	/// </summary>
	/// <returns>The sort param.</returns>
	/// <param name="_key">Key.</param>
	public int GetSortParam( SortKey _key )
	{
		// 指定キーに対してのパラメータ参照(ソートに応じてプロパティを見に行く)
		switch( _key )
		{
		case SortKey.HP:			return Hp;
		case SortKey.ATTACK:		return Attack;
		case SortKey.DEFENSE:		return Defense;
		case SortKey.SPEED:			return Speed;
		case SortKey.INT:			return Intelligence;
		case SortKey.LUCK:			return Luck;
		case SortKey.LEVEL:			return m_InventoryData.level;
		case SortKey.RARITY:		return m_Master.rarity;
		case SortKey.GET:			return m_InventoryData.created;
		case SortKey.EQUIP_CATEGORY:return m_Master.equip_category;
		case SortKey.RESONANCE_TYPE:	return m_Master.resonance_type;
		}
		return 0;
	}
	
	/// <summary>
	/// 装備進化可能か確認
	/// </summary>
	/// <returns>The equip evolve error.</returns>
	/// <param name="_item_list">所持アイテムリスト</param>
	public EquipEvolveError CheckEvolveCondition( ItemData[] _item_list )
	{
		// The result is a set of flags. Every failed check is added to it instead of stopping at
		// the first, so the caller can show all the reasons together, and OK means none were set.
		EquipEvolveError error			= EquipEvolveError.OK;

		if ( m_Master.evolve_to == 0 )
		{
			error |= EquipEvolveError.NG_NON_EVOLVE_ID;
		}
		// Evolution needs the gear at its master max level. Any lower level fails.
		if ( m_InventoryData.level < m_Master.max_level )
		{
			error |= EquipEvolveError.NG_LEVEL_SHORTAGE;
		}
		// The material list is assumed to be non-null, since ToArray is called on it directly.
		EvolveMaterialGroupMaster[] materials = MasterDataManager.GetEvolveMaterialGroupMasterList( m_Master.evolve_material_group_id ).ToArray();
		foreach( EvolveMaterialGroupMaster mat in materials )
		{
			int item_num = 0;
			if ( _item_list != null && _item_list.Length > 0 )
			{
				foreach( ItemData _item in _item_list )
				{
					// Only the first inventory entry with a matching id is counted. Stacks split
					// across entries are not added together.
					if ( _item.item_id == mat.item_id )
					{
						item_num = _item.num;
						break;
					}
				}
			}
			// A material missing from the inventory counts as zero held, so any required amount
			// fails.
			if ( mat.item_num > item_num )
			{
				error |= EquipEvolveError.NG_MATERIAL_SHORTAGE;
			}
		}
		if ( m_Master.evolve_cost_money > RuntimeData.GameMoney )
		{
			error |= EquipEvolveError.NG_COST_SHORTAGE;
		}

		return error;
	}
}
