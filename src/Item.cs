/*
 * Converts inventory records into runtime equip, unit, item and party objects.
 * PartyDataGroup.Convert builds the equips first. It then builds units, each picking up the equips
 * whose unit_slot_no matches its slot_no. Finally it builds parties, whose members are ordered by
 * sequence and resolved to those units by slot number. The record classes are plain field holders,
 * and those with a Clone method copy every field they declare into a new instance.
 */
using System;
using System.Collections.Generic;
using VelveRix;

public static class ItemConvert
{
	/// <summary>
	/// 装備品データ配列変換
	/// </summary>
	public static EquipData[] ConvertEquipInventoryList( EquipInventoryData[] _inventory_list, int[] _firstget_ids = null )
	{
		if( _inventory_list == null )
			return new EquipData[0];

		List<EquipData>	list = new List<EquipData>();
		foreach( EquipInventoryData inv in _inventory_list )
		{
			if( inv == null )
				continue;

			// The first-get flag is written onto the caller's own inventory objects, so the input
			// array changes as a side effect. An id that is not in the list leaves an existing
			// flag as it was.
			if( _firstget_ids != null && Array.Exists( _firstget_ids, x => x == inv.item_id ) ) {
				inv.is_firstget = true;
			}

			list.Add( new EquipData( inv, false ) );
		}

		return list.ToArray();
	}

	/// <summary>
	/// ユニットデータ配列変換
	/// </summary>
	public static UnitData[] ConvertUnitInventoryList( UnitInventoryData[] _inventory_list, EquipData[] _equip_list )
	{
		if( _inventory_list == null )
			return new UnitData[0];

		List<UnitData>	list = new List<UnitData>();
		foreach( UnitInventoryData inv in _inventory_list )
		{
			if( inv == null )
				continue;

			// Each unit receives the equips whose unit_slot_no equals its slot_no. _equip_list
			// must not be null here, because Array.FindAll is called on it directly.
			EquipData[] equip_list = Array.FindAll( _equip_list, x => x.InventoryData.unit_slot_no == inv.slot_no );
			list.Add( new UnitData( inv, equip_list ) );
		}

		return list.ToArray();
	}

	/// <summary>
	/// アイテムデータ配列変換
	/// </summary>
	public static ItemData[] ConvertItemInventoryList( ItemInventoryData[] _inventory_list )
	{
		if( _inventory_list == null )
			return new ItemData[0];

		List<ItemData>	list = new List<ItemData>();
		foreach( ItemInventoryData inv in _inventory_list )
		{
			if( inv == null )
				continue;

			list.Add( new ItemData( inv ) );
		}

		return list.ToArray();
	}
}


/// <summary>
/// ユニット所持データ
/// </summary>
public class UnitInventoryData
{
	public int  slot_no;                /** スロットNo */
	public int  unique_id;              /** ユニークID */
	public int  item_id;                /** アイテムID */
	public int  level;                  /** レベル */
	public int  exp;                    /** 累積経験値 */
	public int  closeness_level;        /** 親密度レベル */
	public int  closeness_point;        /** 親密度累計ポイント */
	public int  limitbreak_count;       /** 限界突破回数 */
	public int  main_equip_category;    /** 表示する武器カテゴリ */
	public int  dress_fix_item_id;      /** 固定着せ替えアイテムID */
	public bool is_dress_fixed;			// 着せ替え設定の固定フラグ.
	public int  created;                /** 入手日時 */

	public UnitInventoryData(){}

	/// <summary>
	/// ユニットデータ変換
	/// </summary>
	public UnitData Convert() { return new UnitData( this, (EquipData[])null ); }

	/// <summary>
	/// ユニットデータ変換
	/// </summary>
	/// <param name="_equip_list">そのキャラが持っている装備品</param>
	public UnitData Convert( EquipData[] _equip_list ) { return new UnitData( this, _equip_list ); }
}


/// <summary>
/// 装備品所持データ
/// </summary>
public class EquipInventoryData
{
	public bool is_firstget;			/** 初回獲得フラグ */
	public int  slot_no;				/** スロットNo */
	public int  unique_id;				/** ユニークID */
	public int  item_id;				/** アイテムID */
	public int  unit_slot_no;			/** 装備ユニットスロットNo（未装備時はゼロ） */
	public int  level;					/** レベル */
	public int  exp;					/** 累積経験値 */
	public int  skill_level;			/** スキルレベル */
	public bool is_protected;			/** ロックフラグ */
	public int  created;				/** 入手日時 */

	public EquipInventoryData(){}

	/// <summary>
	/// 装備品データ変換
	/// </summary>
	public EquipData Convert() { return new EquipData( this, false ); }
	
	/// <summary>
	/// クローン
	/// </summary>
	public EquipInventoryData Clone()
	{
		// Copies each of the ten fields, including is_firstget, into a new instance, so changing
		// the copy's fields leaves the original as it was.
		EquipInventoryData com = new EquipInventoryData();
		com.slot_no			= this.slot_no;
		com.unique_id		= this.unique_id;
		com.item_id			= this.item_id;
		com.unit_slot_no	= this.unit_slot_no;
		com.level			= this.level;
		com.exp				= this.exp;
		com.skill_level		= this.skill_level;
		com.is_protected	= this.is_protected;
		com.created			= this.created;
		com.is_firstget		= this.is_firstget;
		
		return com;
	}
}

/// <summary>
/// パーティフォーメーションデータ
/// </summary>
public class PartyFormationData
{
	public int	 party_id;		/** パーティID */
	public int	 total_power;	/** 累計戦闘力 */
	public string party_name;	/** パーティ名称NULLならゲーム内データより取得 */
	public bool  is_favorite;	/** お気に入りフラグ */
	
	public PartyFormationData(){}
	
	/// <summary>
	/// A null or empty party_name falls back to the text looked up with id 80105 and the party_id.
	/// </summary>
	public string PartyName{ get{ return (!string.IsNullOrEmpty( party_name )) ? party_name : TextData.GetText( 80105, party_id ); } }

	/// <summary>
	/// クローン
	/// </summary>
	public PartyFormationData Clone()
	{
		PartyFormationData com = new PartyFormationData();
		com.party_id	 = this.party_id;
		com.total_power	 = this.total_power;
		com.party_name	 = this.party_name;
		com.is_favorite	 = this.is_favorite;
		
		return com;
	}
}

/// <summary>
/// パーティメンバーデータ
/// </summary>
public class PartyMemberData
{
	public int party_id;    /** パーティID */
	public int sequence_no; /** 配列順序 */
	public int slot_no;     /** ユニット所持スロットNo */

	public PartyMemberData(){}

	/// <summary>
	/// クローン
	/// </summary>
	public PartyMemberData Clone()
	{
		PartyMemberData com = new PartyMemberData();
		com.party_id	= this.party_id;
		com.sequence_no	= this.sequence_no;
		com.slot_no		= this.slot_no;
		
		return com;
	}
}

/// <summary>
/// パーティデータ
/// </summary>
public class PartyDataGroup
{
	public PartyFormationData[] party_formation_data;
	public PartyMemberData[]	party_member_data;
	public UnitInventoryData[]	unit_inventory_list;
	public EquipInventoryData[]	equip_inventory_list;

	public PartyDataGroup(){}

	/// <summary>
	/// パーティデータ変換
	/// </summary>
	public PartyData[] Convert()
	{
		// Either of these being null returns null rather than an empty array. A null equip list is
		// fine, because ConvertEquipInventoryList turns it into an empty array.
		if( party_formation_data == null || unit_inventory_list == null )
			return null;

		EquipData[] equip_list = ItemConvert.ConvertEquipInventoryList( equip_inventory_list );
		UnitData[]  unit_list = ItemConvert.ConvertUnitInventoryList( unit_inventory_list, equip_list );

		return Convert( unit_list );
	}

	/// <summary>
	/// パーティデータ変換
	/// </summary>
	public PartyData[] Convert( UnitData[] _unit_list )
	{
		List<PartyData> list = new List<PartyData>();

		// Sorts party_formation_data in place by party_id, so the field's own order changes and
		// the parties come out in ascending id order. This overload does not check the field for
		// null.
		Array.Sort( party_formation_data, (x,y) => x.party_id - y.party_id );
		foreach( PartyFormationData form in party_formation_data )
		{
			// Without member data every party is skipped and the result is empty. A party with no
			// matching members still gets an entry, because FindAll returns an empty array, not
			// null.
			PartyMemberData[] member_list = (party_member_data == null) ? null : Array.FindAll( party_member_data, x => x.party_id == form.party_id );
			
			if( member_list != null ){
			    Array.Sort( member_list, (x,y) => x.sequence_no - y.sequence_no );
			    
				List<UnitData> unit_list = new List<UnitData>();
				foreach( PartyMemberData member in member_list ){
					// A member whose slot_no matches no unit adds null instead of being dropped.
					// This keeps the unit array aligned index by index with the sorted member
					// array.
					UnitData unit = (_unit_list == null) ? null : Array.Find( _unit_list, x => x.InventoryData.slot_no == member.slot_no );
					unit_list.Add( unit );
				}
				list.Add( new PartyData( form, member_list, unit_list.ToArray() ) );
			}
		}

		return list.ToArray();
	}
}
