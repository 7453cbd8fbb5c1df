using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ユニットデータ
/// </summary>
public class UnitData
{
	private UnitInventoryData	m_InventoryData;			//	インベントリデータ.
	private UnitMaster			m_Master;					//	ユニットマスタデータ（一致情報で１つ）
	private UnitLevelSetMaster	m_LevelSetMaster;			//	ユニットレベルマスタ（レベル依存で１つ）
	private UnitLimitBreakMaster m_LimitMaster;				//	ユニット限界突破（限界突破数依存で１つ）

	private EquipData			m_Weapon;					//	武器
	private EquipData			m_Protector;				//	防具
	private EquipData			m_Accessory;				//	装飾品

	private UnitEquipCategoryMaster[]	m_EquipCategoryMaster;		//	装備カテゴリマスタデータ.

	private ParamData			m_Param;					//	実際に使用するパラメータ（装備分を含む）
	private ParamData			m_BaseParam;				//	生成された時点（装備をつける前）のパラメータ

	// ユニットの共鳴エフェクトによる加算レベル.
	private int m_ResonanceAddLevel = 0;	

	// 上限値アップアイテム.
	private EffectItemMaster[] m_EffectItemMasterList = null;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_item_id">ユニットのアイテムID</param>
	/// <param name="_level">レベル</param>
	public UnitData( int _item_id, int _level = 1 )
	{
		// インベントリデータ生成.
		UnitInventoryData inv = new UnitInventoryData();
		// The slot, unique id and creation stamp stay zero because this unit is built from an item
		// id alone and has no inventory entry behind it.
		inv.slot_no = 0;
		inv.unique_id = 0;
		inv.item_id = _item_id;
		// A level of zero or below is raised to 1; every other level is kept as given.
		inv.level = (_level <= 0)? 1: _level;
		inv.exp = 0;
		inv.closeness_level = 1;
		inv.closeness_point = 0;
		inv.limitbreak_count = 0;
		// The main equip slot starts as 501, the category that SetData always fills with the
		// weapon.
		inv.main_equip_category = 501;
		inv.dress_fix_item_id = 0;
		inv.is_dress_fixed = false;
		inv.created = 0;
		// 装備アイテム全パラメータクリア.
		m_Param = new ParamData();
		// Both stat holders must exist before SetData runs, because SetData ends in CalcParams,
		// which resets and adds into them.
		m_BaseParam = new ParamData();
		// データセット.
		SetData( inv, null);
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_inv">インベントリデータ</param>
	/// <param name="_equip_list">装備品リスト</param>
	public UnitData( UnitInventoryData _inv, EquipData[] _equip_list )
	{
		// 装備アイテム全パラメータクリア.
		m_Param = new ParamData();
		// The holders are created here, before SetData, so later SetData calls reuse the same
		// objects that callers may already hold through Param and BaseParam.
		m_BaseParam = new ParamData();

		// データセット.
		SetData( _inv, _equip_list );
	}

	/// <summary>
	/// インベントリデータ プロパティ
	/// </summary>
	/// <value>The inventory data.</value>
	public UnitInventoryData InventoryData
	{
		get{ return m_InventoryData; }
		set{ m_InventoryData = value; }
	}

	/// <summary>
	/// ユニットマスタデータ プロパティ
	/// </summary>
	/// <value>The master.</value>
	public UnitMaster Master
	{
		get{ return m_Master; }
		set{ m_Master = value; }
	}

	/// <summary>
	/// ユニットレベルマスタ プロパティ
	/// </summary>
	/// <value>The master.</value>
	public UnitLevelSetMaster LevelSetMaster
	{
		get{ return m_LevelSetMaster; }
		set{ m_LevelSetMaster = value; }
	}

	/// <summary>
	/// ユニット限界突破マスタ プロパティ
	/// </summary>
	/// <value>The master.</value>
	public UnitLimitBreakMaster LimitMaster
	{
		get{ return m_LimitMaster; }
		set{ m_LimitMaster = value; }
	}

	/// <summary>
	/// 武器 プロパティ
	/// </summary>
	/// <value>The weapon.</value>
	public EquipData Weapon
	{
		get{ return m_Weapon; }
	}

	/// <summary>
	/// 防具 プロパティ
	/// </summary>
	/// <value>The protector.</value>
	public EquipData Protector
	{
		get{ return m_Protector; }
	}

	/// <summary>
	/// 装飾品 プロパティ
	/// </summary>
	/// <value>The accessory.</value>
	public EquipData Accessory
	{
		get{ return m_Accessory; }
	}

	/// <summary>
	/// 音声キャラクター表示用装備カテゴリ
	/// </summary>
	public int MainEquipCategory
	{
		// This reads m_InventoryData without a null check, so it is valid only after SetData has
		// run.
		get { return m_InventoryData.main_equip_category; }
	}

	/// <summary>
	/// 音声キャラクター表示用装備
	/// </summary>
	public EquipData MainEquip
	{
		// Only 501, 502 and 503 map to slots; any other stored category gives null, as does 503
		// with no accessory worn. LeaderSkillData and NormalSkillData then throw.
		get {return GetEquipData(MainEquipCategory); }
	}

	/// <summary>
	/// 表示する衣装情報
	/// </summary>
	public EquipMaster DressEquipMaster
	{
		get 
		{
			// A fixed costume wins over the main equip, even when the main equip is itself a
			// costume for this unit.
			if ( m_InventoryData.is_dress_fixed )
			{
				return MasterDataManager.GetEquipMaster(m_InventoryData.dress_fix_item_id);
			}
			// Gear counts as a costume only when its dress_change_unit_id equals this unit's item
			// id; any other gear gives null, so the caller uses the unit's own resource.
			if (MainEquip != null && MainEquip.Master.dress_change_unit_id == m_Master.item_id)
			{
				return MainEquip.Master;
			}
			return null;
		}
	}

	/// <summary>
	///  音声キャラクター(誓約も可能性あり)表示で使用するリソース名
	/// </summary>
	public string ResourceName
	{
		get 
		{
			if ( DressEquipMaster != null )
			{
				return DressEquipMaster.dress_change_resource;
			}
			return m_Master.resource;
		}
	}
	
	public string DressName
	{
		get 
		{
			if ( DressEquipMaster != null )
			{
				return  DressEquipMaster.dress_name;
			}
			return string.Empty;
		}
	}

	public string Description
	{
		get
		{
			if ( DressEquipMaster != null )
			{
				// An empty costume description falls through to the unit's own description rather
				// than showing a blank.
				if ( !string.IsNullOrEmpty(DressEquipMaster.dress_description) )
				{
					return DressEquipMaster.dress_description;
				}
			}
			return m_Master.description;
		}
	}

	/// <summary>
	/// 表示用装備
	/// </summary>
	public EquipData[] DispEquipList
	{
		get
		{
			// The order weapon, protector, accessory matches categories 501, 502 and 503, and the
			// accessory entry may be null.
			EquipData[] list = new EquipData[3];
			list[0] = m_Weapon;
			list[1] = m_Protector;
			list[2] = m_Accessory;
			return list;
		}
	}

	/// <summary>
	/// ユニット装備カテゴリマスタ プロパティ
	/// </summary>
	/// <value>The equip category master.</value>
	public UnitEquipCategoryMaster[] EquipCategoryMaster
	{
		set {m_EquipCategoryMaster = value;}
		get {return m_EquipCategoryMaster;}
	}

	/// <summary>
	/// リーダースキルデータ プロパティ
	/// </summary>
	/// <value>The leader skill data.</value>
	public SkillData LeaderSkillData
	{
		get
		{
			// Zero means the skill has no owner restriction. Otherwise only the owning unit gets
			// the real skill object back.
			if ( MainEquip.Master.skill_use_unit_id == 0 || MainEquip.Master.skill_use_unit_id == Master.item_id )
			{
				return MainEquip.LeaderSkillData;
			}
			// The skill is cloned so that renaming it and disabling it leave the shared skill on
			// the equip untouched.
			SkillData skill = MainEquip.LeaderSkillData.Clone();
			ItemMaster use_item = MasterDataManager.GetItemMaster(MainEquip.Master.skill_use_unit_id);
			
			skill.CanUseSkill = false;
			skill.Master.name = VelveRix.TextData.GetText(50152);
			// The description is built from the owning item's name plus a text-table suffix.
			skill.LevelMaster.description = use_item.name + VelveRix.TextData.GetText(50150);
			return skill;
		}
	}

	/// <summary>
	/// 通常スキルデータ プロパティ
	/// </summary>
	/// <value>The normal skill data.</value>
	public SkillData NormalSkillData
	{
		get 
		{
			if ( MainEquip.Master.skill_use_unit_id == 0 || MainEquip.Master.skill_use_unit_id == Master.item_id )
			{
				return MainEquip.NormalSkillData;
			}
			SkillData skill = MainEquip.NormalSkillData.Clone();
			ItemMaster use_item = MasterDataManager.GetItemMaster(MainEquip.Master.skill_use_unit_id);
			
			skill.CanUseSkill = false;
			// The require point is zeroed only on the normal skill's copy; the leader skill copy
			// keeps its value.
			skill.LevelMaster.require_point = 0;
			skill.Master.name = VelveRix.TextData.GetText(50152);
			skill.LevelMaster.description = use_item.name + VelveRix.TextData.GetText(50150);
			return skill;
		}
	}

	/// <summary>
	/// ステータス プロパティ
	/// </summary>
	/// <value>The param.</value>
	public ParamData Param
	{
		get { return m_Param; }
	}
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
	/// レベル プロパティ
	/// </summary>
	/// <value>The level.</value>
	public int Level
	{
		// These fallbacks apply only when no inventory is set. Level and point read 0 and
		// closeness reads 1, which matches the constructor's starting closeness level.
		get{ return ( m_InventoryData == null )? 0: m_InventoryData.level; }	
	}

	/// <summary>
	/// レベル最大値プロパティ
	/// </summary>
	/// <value>The level max.</value>
	public int LevelMax
	{
		get{ return ( m_LimitMaster == null )? 0: m_LimitMaster.max_level; }	
	}

	/// <summary>
	/// 親密度ランク プロパティ
	/// </summary>
	/// <value>The closeness_level.</value>
	public int ClosenessLevel
	{
		get{ return ( m_InventoryData == null )? 1: m_InventoryData.closeness_level; }	
	}

	/// <summary>
	/// 親密度 プロパティ
	/// </summary>
	/// <value>The closeness_point.</value>
	public int ClosenessPoint
	{
		get{ return ( m_InventoryData == null )? 0: m_InventoryData.closeness_point; }	
	}

	/// <summary>
	/// 次の親密度ランクまでの必要な親密度
	/// </summary>
	public int ClosenessNextLevelRequirePoint
	{
		get 
		{
			UnitClosenessLevelMaster next_level = MasterDataManager.GetUnitClosenessLevelMaster( Master.item_id, ClosenessLevel );
			// Zero is returned for a missing row or for a point_to of zero or below, which lets
			// callers treat both as no further rank. For example, point_to 300 and current 120
			// gives 180.
			if ( next_level == null || next_level.point_to <= 0 )
			{
				return 0;
			}

			return next_level.point_to - ClosenessPoint;
		}
	}

	/// <summary>
	/// 属性 プロパティ
	/// </summary>
	/// <value>The attribute.</value>
	public int Attribute
	{
		get
		{ 
			// MainEquip is null when the main category is 503 and no accessory is worn; attribute
			// 0 stands for that case.
			if ( MainEquip == null )
			{
				return 0;
			}
			return MainEquip.Master.attribute; 
		}
	}

	/// <summary>
	/// 空きスロットフラグ プロパティ
	/// </summary>
	/// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
	public bool IsEmpty
	{
		// A unit whose master is missing or whose item id is 0 counts as an empty slot.
		get{ return ( m_Master == null || m_Master.item_id == 0 ); }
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
			if( m_Master == null )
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
	/// データ再設定
	/// </summary>
	/// <param name="_inv">インベントリデータ</param>
	/// <param name="_equip_list">装備品リスト</param>
	public void SetData( UnitInventoryData _inv, EquipData[] _equip_list )
	{
		// ユニットマスタデータ取得
		UnitMaster master = MasterDataManager.GetUnitMaster( _inv.item_id );

		// ユニットレベルマスタ取得
		UnitLevelSetMaster level = MasterDataManager.GetUnitLevelSetMaster( master.level_set_id, _inv.level );

		// ユニット限界突破マスタ取得
		UnitLimitBreakMaster limit = ( master != null )? MasterDataManager.GetUnitLimitBreakMaster( master.limitbreak_id, _inv.limitbreak_count ): null;

		// ユニット装備カテゴリマスタ取得
		List<UnitEquipCategoryMaster> category_list = MasterDataManager.GetUnitEquipCategoryMasterList( _inv.item_id, _inv.limitbreak_count );
		// A missing category list becomes an empty array, so readers of EquipCategoryMaster never
		// see null from this path.
		UnitEquipCategoryMaster[] category = ( category_list == null )? new UnitEquipCategoryMaster[0]: category_list.ToArray();

		// データセット
		SetData( master, level, _inv, limit, _equip_list, category );
	}

	/// <summary>
	/// ユニットデータ再設定
	/// </summary>
	/// <param name="_master">ユニットマスタ</param>
	/// <param name="_level">ユニットレベルマスタ</param>
	/// <param name="_inv">ユニットインベントリデータ</param>
	/// <param name="_limit">ユニット限界突破マスタ</param>
	/// <param name="_equip_list">装備データリスト</param>
	/// <param name="_equip_category">ユニット装備カテゴリマスタ</param>
	public void SetData( UnitMaster _master, UnitLevelSetMaster _level, UnitInventoryData _inv, UnitLimitBreakMaster _limit, EquipData[] _equip_list, UnitEquipCategoryMaster[] _equip_category )
	{
		// メモリ格納
		m_Master							= _master;
		m_LevelSetMaster					= _level;
		m_InventoryData						= _inv;
		m_LimitMaster						= _limit;
		m_EquipCategoryMaster				= _equip_category;
		
		// ユニットの共鳴エフェクトにより上乗せするレベル取得.
		m_ResonanceAddLevel = MasterDataManager.GetUnitResonanceEffectAddLevel( m_InventoryData.level ); 

		// 空装備データ生成
		SetDefaultEquipData( 501 );
		SetDefaultEquipData( 502 );
		SetDefaultEquipData( 503 );

		// 各装備データをメモリ格納
		if ( _equip_list != null )
		{
			foreach( EquipData equip in _equip_list )
			{
				if ( equip == null ) 
				{
					continue;
				}

				// カテゴリごとにメモリ格納
				SetEquipData( equip.Master.category, equip );

				// 装備アイテムからユニットにアクセスできるように紐付け.
				equip.Unit = this;
			}
		}

		// 総合ステータス計算
		CalcParams();
	}

	/// <summary>
	/// ユニットステータス計算設定
	/// </summary>
	/// <param name="_is_calc_all">Is calc all.</param>
	public void CalcParams(bool _is_calc_all = false)
	{
		// 最終ステータスクリア
		m_Param.Reset();

		// レベルから基礎ステータス計算
		m_BaseParam.Reset();
		// BaseParam holds growth at the plain level only. It never includes resonance or
		// limit-raising items, so it stays the unboosted figure the final value is compared with.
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
			// This assumes GetEffectItemMasterList never returns null, since Length is read with
			// no check. The list is kept so IsEffectItem can report it.
			m_EffectItemMasterList = ParamData.GetEffectItemMasterList(m_Master.item_id);
			for (int i = 0; i < m_EffectItemMasterList.Length; i++)
			{
				EffectItemMaster item = m_EffectItemMasterList[i];
				// Only effect type 1 raises the growth level; other types are skipped here.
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

		// 装備による上乗せ（最終ステータスに装備パラメータ群を積算）
		EquipData[] dispequip = DispEquipList;
		if ( dispequip != null )
		{
			foreach( EquipData equip in dispequip )
			{
				if ( equip == null ) 
				{
					continue;
				}

				// 個別装備計算も計算
				if ( _is_calc_all )
				{
					equip.CalcParams();
				}

				// 最終値加算
				m_Param.AddParamByParamData( equip.Param );
				// Gear is added to the base value as well, so BaseParam becomes the unit's
				// unboosted total with unboosted gear.
				m_BaseParam.AddParamByParamData( equip.BaseParam );
			}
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
		// Always 0, so sorting units by this key keeps every entry equal.
		case SortKey.EQUIP_CATEGORY:return 0;	// ユニット一覧からは出来ない仕様
		case SortKey.RESONANCE_TYPE: return m_Master.resonance_type;
		}
		return 0;
	}

	/// <summary>
	/// ユニットカテゴリに該当する装備データを戻す
	/// </summary>
	/// <returns>The equip data.</returns>
	/// <param name="_category">Category.</param>
	public EquipData GetEquipData( int _category )
	{
		switch( _category )
		{
			case 501:		return m_Weapon;
			case 502:		return m_Protector;
			case 503:		return m_Accessory;
		}
		return null;
	}

	/// <summary>
	/// ユニットデータへ装備データを設定（基本はクライアントでステータス計算はしない）
	/// </summary>
	/// <param name="_category">カテゴリ</param>
	/// <param name="_equip">装備データ＆マスタ等</param>
	/// <param name="_change_data">Is pb equip.</param>
	public void SetEquipData( int _category, EquipData _equip, bool _change_data = false )
	{
		if ( _equip != null )
		{
			// Gear of the wrong category returns before anything changes, so no recalculation
			// happens.
			if ( _equip.Master.category != _category )
			{
				// カテゴリが合致してない場合は失敗
				return;
			}
		}

		if ( _equip == null )
		{
			// 装備が無い場合は、該当カテゴリを空にする
			SetDefaultEquipData( _category );
		}
		else
		{
			switch( _category )
			{
				case 501:		m_Weapon = _equip; break;
				case 502:		m_Protector = _equip; break;
				case 503:		m_Accessory = _equip; break;
				// An unknown category with real gear returns before recalculating. Null gear with
				// an unknown category still recalculates.
				default:
					return;
			}

			// 装着で派生するデータの関連付け
			if ( _change_data )
			{
				// ユニットIDの付け替え
				_equip.InventoryData.unit_slot_no = m_InventoryData.slot_no;

				// ユニット参照の付け替え
				_equip.Unit = this;
			}
		}
		
		// アイテムが増えたので再計算
		CalcParams(true);
	}

	/// <summary>
	/// 装備を外す
	/// </summary>
	/// <param name="_category">装備カテゴリ</param>
	public void RemoveEquip( int _category )
	{
		EquipData equip = GetEquipData( _category );

		if ( equip != null )
		{
			// Default gear is detached only when it has an inventory record, which default gear
			// always has.
			if ( equip.InventoryData != null )
			{
				// ユニットID取り外し
				equip.InventoryData.unit_slot_no = 0;

				// ユニット切り離し
				equip.Unit = null;
			}
		}

		// 空アイテムを設定
		SetDefaultEquipData( _category );

		// 装備が変わったので再計算
		CalcParams(true);
	}

	/// <summary>
	/// メイン装備のカテゴリを切り替えます
	/// </summary>
	/// <param name="_category">変更後のカテゴリ</param>
	public void ChangeMainEquipCategory(  int _category )
	{
		// 変更がない場合は飛ばす
		if ( m_InventoryData.main_equip_category == _category )
		{
			// Only the category is stored; the stats are not recalculated because the main equip
			// does not affect them.
			return;
		}

		// インベントリデータ書き換え
		m_InventoryData.main_equip_category = _category;
	}


	/// <summary>
	/// 空装備を各カテゴリへ生成するヘルパー
	/// </summary>
	/// <param name="_category">Category.</param>
	void SetDefaultEquipData( int _category )
	{
		switch( _category )
		{
		case 501:		m_Weapon		= CreateDefaultEquipData( _category ); break;
		case 502:		m_Protector		= CreateDefaultEquipData( _category ); break;
		case 503:		m_Accessory		= CreateDefaultEquipData( _category ); break;
		}
	}

	/// <summary>
	/// 空の武器または防具として使える装備データを生成して戻します
	/// 武器NULLまたは防具NULL対策
	/// </summary>
	/// <returns>The default equip data.</returns>
	private EquipData CreateDefaultEquipData( int _category )
	{
		// The accessory has no default item, so its slot stays null when empty, and callers must
		// allow for that.
		if ( _category == 503 )
		{
			return null;
		}
		else if ( _category != 501 && _category != 502 )
		{
			return null;
		}

		// インベントリデータの生成
		EquipInventoryData inv		= new EquipInventoryData();
		// The id comes from the unit master, so m_Master must be set before the default gear is
		// created.
		inv.item_id					= ( _category == 501 )? m_Master.default_weapon_id: m_Master.default_protector_id;
		inv.level					= 1;
		inv.unit_slot_no			= 0;
		inv.exp						= 0;
		inv.is_protected			= false;
		inv.slot_no					= 0;
		inv.unique_id				= 0;
		inv.skill_level				= 1;

		// The true flag marks this gear as a default item, which IsDefault reports.
		return new EquipData( inv, true );
	}
}
