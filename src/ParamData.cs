/*
 * ParamData accumulates six stats (attack, defense, speed, intelligence, luck, HP) and their
 * running Total for one instance, built up by additions from a level-scaled master record or from
 * another ParamData. The static EnhanceEnabled flag gates the shared data: while it is false,
 * CurrentResonanceType reads 0 and both effect item accessors return empty arrays, though the
 * stored values are kept. The constructor calls Reset, so every instance starts at zero.
 */
using UnityEngine;
using System;

public class ParamData
{
	private static bool m_EnhanceEnabled;
	public static bool EnhanceEnabled
	{
		get
		{
			return m_EnhanceEnabled;
		}
		set
		{
			m_EnhanceEnabled = value;
		}
	}

	private static int m_CurrentResonanceType;
	public static int CurrentResonanceType
	{
		get
		{
			// The stored value is kept while disabled, so turning the flag back on restores it.
			return (m_EnhanceEnabled) ? m_CurrentResonanceType : 0;
		}
		set
		{
			m_CurrentResonanceType = value;
		}
	}

	private static EffectItemMaster[] m_EffectItemMasterList;
	public static EffectItemMaster[] EffectItemMasterList
	{
		get
		{
			// Returns a new empty array instead of null, so callers can iterate without a null
			// check.
			return (m_EnhanceEnabled && m_EffectItemMasterList != null) ? m_EffectItemMasterList : new EffectItemMaster[0];
		}
		set
		{
			m_EffectItemMasterList = value;
		}
	}
	public static EffectItemMaster[] GetEffectItemMasterList(int _item_id)
	{
		if (!m_EnhanceEnabled || m_EffectItemMasterList == null) return new EffectItemMaster[0];
		// Array.FindAll returns a new array, empty when no entry has this item_id.
		return Array.FindAll(m_EffectItemMasterList, x => x.item_id == _item_id);
	}


	//=============================================

	// 攻撃力
	private int m_Attack;
	public int Attack
	{
		get
		{
			return m_Attack;
		}
	}

	// 防御力
	private int m_Defense;
	public int Defense
	{
		get
		{
			return m_Defense;
		}
	}

	// 敏捷
	private int m_Speed;
	public int Speed
	{
		get
		{
			return m_Speed;
		}
	}

	// 知力
	private int m_Intelligence;
	public int Intelligence
	{
		get
		{
			return m_Intelligence;
		}
	}

	// 幸運
	private int m_Luck;
	public int Luck
	{
		get
		{
			return m_Luck;
		}
	}

	// HP
	private int m_Hp;
	public int Hp
	{
		get
		{
			return m_Hp;
		}
	}

	// 合計値
	private int m_Total;
	public int Total
	{
		get
		{
			return m_Total;
		}
	}

	public ParamData()
	{
		this.Reset();
	}

	public void Reset()
	{
		m_Attack = 0;
		m_Defense = 0;
		m_Speed = 0;
		m_Intelligence = 0;
		m_Luck = 0;
		m_Hp = 0;
		m_Total = 0;
	}

	// 値を取得
	public int GetParam(int _type)
	{
		// Type codes are 1 HP, 2 attack, 3 defense, 4 speed, 5 intelligence and 6 luck, the same
		// codes passed as _param_type below; any other code returns 0, so Total cannot be read
		// here.
		switch (_type)
		{
			case 2:
				{
					return Attack;
				}
			case 3:
				{
					return Defense;
				}
			case 4:
				{
					return Speed;
				}
			case 5:
				{
					return Intelligence;
				}
			case 6:
				{
					return Luck;
				}
			case 1:
				{
					return Hp;
				}
			default:
				{
					return 0;
				}
		}
	}

	// 成長パターンに従ってAddを計算
	public void AddParamByGrowthPattern(int _level, ParamMaster _param_base)
	{
		// A negative level, a null record or an unlisted category adds nothing and leaves current
		// values unchanged.
		if (_level < 0)
		{
			return;
		}

		if (_param_base == null)
		{
			return;
		}

		// マスターデータの validate
		if (_param_base.category != 401 &&
		    _param_base.category != 501 &&
		    _param_base.category != 502 &&
		    _param_base.category != 503) return;

		// Each stat looks up its own pattern by type code, and results are added to existing
		// values rather than replacing them.
		AddAttack(CalcParam(_param_base.category, _param_base.growth_pattern_id, 2, _param_base.base_attack, _param_base.max_attack, _level));
		AddDefense(CalcParam(_param_base.category, _param_base.growth_pattern_id, 3, _param_base.base_defense, _param_base.max_defense, _level));
		AddSpeed(CalcParam(_param_base.category, _param_base.growth_pattern_id, 4, _param_base.base_speed, _param_base.max_speed, _level));
		AddIntelligence(CalcParam(_param_base.category, _param_base.growth_pattern_id, 5, _param_base.base_inteligence, _param_base.max_inteligence, _level));
		AddLuck(CalcParam(_param_base.category, _param_base.growth_pattern_id, 6, _param_base.base_luck, _param_base.max_luck, _level));
		AddHp(CalcParam(_param_base.category, _param_base.growth_pattern_id, 1, _param_base.base_hp, _param_base.max_hp, _level));
	}

	private int CalcParam(int _item_category, int _growth_pattern_id, int _param_type, int _base, int _max, int _level)
	{
		GrowthPatternMaster growth_pattern_master = null;
		// Category 401 reads the unit growth table; 501, 502 and 503 read the equipment table.
		if (_item_category == 401)
		{
			growth_pattern_master = MasterDataManager.GetUnitGrowthPatternMaster(_growth_pattern_id, _param_type);
		}
		else
		{
			growth_pattern_master = MasterDataManager.GetEquipGrowthPatternMaster(_growth_pattern_id, _param_type);
		}

		// With no matching pattern the base value is used unscaled.
		if (growth_pattern_master == null)
		{
			return _base;
		}

		switch(growth_pattern_master.calculation_type)
		{
			case 2:
			{
				// Computes base * (1 + rate/100000 * (level^a - 1)) + (level - 1), rounded up;
				// e.g. base 100, rate 50000, a 1, level 3 gives 100 * (1 + 0.5 * 2) + 2 = 202, and
				// level 1 gives exactly base.
				int param = Mathf.CeilToInt(_base * (1f + (float)growth_pattern_master.growth_rate / 100000f * (Mathf.Pow((float)_level, (float)growth_pattern_master.coefficient_a) - 1f)) + (_level - 1));
				// A max of 0 means no cap.
				if (_max != 0 && param > _max)
				{
					param = _max;
				}
				return param;
			}
			// それ以外は基礎値のまま
			case 1:
			default:
			{
				return _base;
			}
		}
	}

	// 同時にAddを計算
	public void AddParamByParamData(ParamData _param)
	{
		if (_param == null)
		{
			return;
		}

		// Total grows by the sum of the six added stats, not by reading _param.Total.
		AddAttack(_param.Attack);
		AddDefense(_param.Defense);
		AddSpeed(_param.Speed);
		AddIntelligence(_param.Intelligence);
		AddLuck(_param.Luck);
		AddHp(_param.Hp);
	}

	// Method
	private void AddAttack(int add_value)
	{
		// Every Add helper updates its stat and Total together, which keeps Total equal to the six
		// stats' sum.
		m_Attack += add_value;
		m_Total += add_value;
	}

	private void AddDefense(int add_value)
	{
		m_Defense += add_value;
		m_Total += add_value;
	}

	private void AddSpeed(int add_value)
	{
		m_Speed += add_value;
		m_Total += add_value;
	}

	private void AddIntelligence(int add_value)
	{
		m_Intelligence += add_value;
		m_Total += add_value;
	}

	private void AddLuck(int add_value)
	{
		m_Luck += add_value;
		m_Total += add_value;
	}

	private void AddHp(int add_value)
	{
		m_Hp += add_value;
		m_Total += add_value;
	}
}
