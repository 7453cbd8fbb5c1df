/// <summary>
/// バトル時時間計測パラメータユーティリティ
/// </summary>
public static class BattleParamTimeData {

	/// <summary>
	/// Fills every slot with a new entry; a num of 0 gives an empty array, and a negative num
	/// throws.
	/// </summary>
	public static BattleType.ParamTimeData[] Create(int num) {
		BattleType.ParamTimeData[] list = new BattleType.ParamTimeData[num];
		for (int i = 0; i < num; ++i) {
			list[i] = new global::BattleType.ParamTimeData();
		}
		return list;
	}

	/// <summary>
	/// Stores the entry with attribute 0, which CheckParamAttr treats as matching any attribute.
	/// </summary>
	public static void SetEnable(int attackId, BattleType.ParamTimeData[] paramList, float tm, bool effectEnable) {
		SetEnableAttr(attackId, paramList, tm, 0, effectEnable);
	}
	public static void SetEnableAttr(int attackId, BattleType.ParamTimeData[] paramList, float tm, int attr, bool effectEnable) {
		if (paramList == null) {
			return;
		}

		//同じ攻撃IDが2度入ることがあるのでチェック
		if(CheckAttackId(attackId, paramList)) {
			return;
		}

		for (int i = 0; i < paramList.Length; ++i) {
			if (paramList[i].m_Enable == false) {
				paramList[i].m_AttackId = attackId;
				paramList[i].m_Time = tm;
				paramList[i].m_Enable = true;
				paramList[i].m_Attribute = attr;
				paramList[i].m_EffectEnable = effectEnable;
				break;
			}
		}
	}

	public static bool CheckAttackId(int attackId, BattleType.ParamTimeData[] paramList) {
		if (paramList == null) {
			return false;
		}

		foreach (var param in paramList) {
			if (param.m_Enable == true) {
				if (param.m_AttackId == attackId) {
					//攻撃IDが同じであること
					if (param.m_AttackId != -1) {
						return true;
					}
				}
			}
		}
		return false;
	}


	public static bool IsParam(BattleType.ParamTimeData[] paramList) {
		if (paramList == null) {
			return false;
		}

		for (int i = 0; i < paramList.Length; ++i) {
			if (paramList[i].m_Enable == true) {
				return true;
			}
		}
		return false;
	}

	//属性指定判定あり
	public static bool CheckParamAttr(BattleType.ParamTimeData[] paramList, int attr) {
		if (paramList == null) {
			return false;
		}

		for (int i = 0; i < paramList.Length; ++i) {
			if (paramList[i].m_Enable == true) {
				// Attribute 0 matches whatever attr is asked for.
				if (paramList[i].m_Attribute == 0) {//指定なし
					return true;
				}
				if (paramList[i].m_Attribute == attr) {
					return true;
				}
			}
		}
		return false;
	}

	public static bool IsParamEffect(BattleType.ParamTimeData[] paramList) {
		if (paramList == null) {
			return false;
		}

		for (int i = 0; i < paramList.Length; ++i) {
			if (paramList[i].m_Enable == true) {
				if (paramList[i].m_EffectEnable) {
					return true;
				}
			}
		}
		return false;
	}



	//リストの中を一周する関数
	public static void CallUpdate(BattleType.ParamTimeData[] paramList, float tm, bool tmEnable) {

		if (paramList == null) {
			return;
		}

		for (int i = 0; i < paramList.Length; ++i) {
			// Only running timers are touched, so an entry enabled with a time of 0 or less is
			// skipped and stays enabled. With tmEnable false nothing is counted down. Example: a
			// time of 1.0 with tm 0.4 goes to 0.6, then 0.2, then -0.2, which is clamped to 0 and
			// disables the entry, freeing its slot.
			if (paramList[i].m_Time > 0) {
				if (tmEnable) {
					paramList[i].m_Time -= tm ;
				}
				if (paramList[i].m_Time <= 0) {
					paramList[i].m_Time = 0;
					paramList[i].m_Enable = false;
				}
			}
		}
	}
}
