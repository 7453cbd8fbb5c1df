using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// パーティデータ
/// </summary>
public class PartyData
{
	private PartyFormationData			m_Formation;
	private PartyMemberData[]			m_MemberList;
	private UnitData[]					m_UnitList;

	private ParamData					m_Param;
	private ParamData					m_BaseParam;
	private Dictionary<int, int>		m_AttackAttributeDict;
	private Dictionary<int, int>		m_BaseAttackAttributeDict;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_formation">隊列データ</param>
	/// <param name="_member_list">メンバーデータ</param>
	/// <param name="_unit_list">ユニットデータ</param>
	public PartyData( PartyFormationData _formation, PartyMemberData[] _member_list, UnitData[] _unit_list )
	{
		// パーティ全パラメータクリア
		m_Param				= new ParamData();
		m_BaseParam			= new ParamData();

		// データセット
		SetData( _formation, _member_list, _unit_list );
	}

	/// <summary>
	/// 隊列データ プロパティ
	/// </summary>
	/// <value>The formation.</value>
	public PartyFormationData Formation
	{
		get{ return m_Formation; }
	}

	/// <summary>
	/// メンバー編成データ プロパティ
	/// </summary>
	/// <value>The member list.</value>
	public PartyMemberData[] MemberList
	{
		get{ return m_MemberList; }
	}

	/// <summary>
	/// ユニットデータ プロパティ
	/// </summary>
	/// <value>The unit list.</value>
	public virtual UnitData[] UnitList
	{
		get{ return m_UnitList; }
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
	/// 空きスロットフラグ プロパティ
	/// </summary>
	/// <value><c>true</c> if this instance is empty; otherwise, <c>false</c>.</value>
	public bool IsEmpty
	{
		// Only the first member is checked, so a party whose leader slot is 0 counts as empty even
		// if later members exist.
		get{ return ( m_MemberList == null || m_MemberList.Length == 0  || m_MemberList[0].slot_no == 0 ); }
	}

	/// <summary>
	/// パーティ内容再設定
	/// </summary>
	/// <param name="_formation">隊列データ</param>
	/// <param name="_member_list">メンバーデータ</param>
	/// <param name="_unit_list">ユニットデータ</param>
	public void SetData( PartyFormationData _formation, PartyMemberData[] _member_list, UnitData[] _unit_list )
	{
		m_Formation			= _formation;
		m_MemberList		= _member_list;
		m_UnitList			= _unit_list;

		// The stats are recalculated from members that are already calculated. Pass true to
		// CalcParams to recompute the units too.
		CalcParams();
	}

	public int GetAttributeAttack(int _attribute)
	{
		if ( m_AttackAttributeDict == null || !m_AttackAttributeDict.ContainsKey(_attribute) )
		{
			return 0;
		}
		return m_AttackAttributeDict[_attribute];
	}

	public int GetBaseAttributeAttack(int _attribute)
	{
		if ( m_BaseAttackAttributeDict == null || !m_BaseAttackAttributeDict.ContainsKey(_attribute) )
		{
			return 0;
		}
		return m_BaseAttackAttributeDict[_attribute];
	}

	/// <summary>
	/// パーティパラメータ計算
	/// </summary>
	/// <param name="_is_calc_all">ユニットの総称ステータス計算を行うかどうか（装備状況が変わる等）</param>
	public void CalcParams( bool _is_calc_all = false )
	{
		// 最終ステータスクリア
		m_Param.Reset();
		m_BaseParam.Reset();

		m_AttackAttributeDict	= new Dictionary<int, int>();
		// New dictionaries on each call keep totals from a previous line-up from carrying over.
		m_BaseAttackAttributeDict	= new Dictionary<int, int>();

		// 編成ユニットを積算（最終ステータスにユニットステータス群を積算）
		foreach( UnitData unit in m_UnitList )
		{
			if ( unit == null )
			{
				continue;
			}

			// ユニットステータス計算
			if ( _is_calc_all )
			{
				// This also passes true down to each unit, so the gear stats are recomputed as
				// well.
				unit.CalcParams( _is_calc_all );
			}

			// 最終値加算
			m_Param.AddParamByParamData(unit.Param);
			m_BaseParam.AddParamByParamData( unit.BaseParam );
			// Units are grouped by attribute, so two members with attribute 2 and attack 100 and
			// 150 give a total of 250 under key 2. Units without an attribute are grouped under
			// key 0.
			if ( m_AttackAttributeDict.ContainsKey(unit.Attribute) )
			{
				m_AttackAttributeDict[unit.Attribute] += unit.Attack;
				m_BaseAttackAttributeDict[unit.Attribute] += unit.BaseParam.Attack;
			}
			else
			{
				m_AttackAttributeDict.Add(unit.Attribute, unit.Attack);
				m_BaseAttackAttributeDict.Add(unit.Attribute, unit.BaseParam.Attack);
			}
		}
	}

	/// <summary>
	/// ユニットスロット参照一覧を戻す
	/// 戻り値から空スロットの場合は省かれた内容の参照一覧となるので注意
	/// </summary>
	/// <returns>The unit slot no list.</returns>
	public virtual int[] GetUnitSlotNoList()
	{
		List<int> lists = new List<int>();
		foreach( PartyMemberData member in m_MemberList )
		{
			if ( member == null )
			{
				continue;
			}
			// Slot number 0 marks an empty place and is left out, so positions in the result do
			// not match formation positions.
			if ( member.slot_no == 0 )
			{
				continue;
			}
			lists.Add( member.slot_no );
		}
		return lists.ToArray();
	}
}
