/*
 * Evaluates and applies data-driven battle traits for one BattleUnit. SetData registers TraitInfo
 * records by trait_id; Check passes each TraitData through CheckJudge (every judge pair must
 * pass), CheckWho (builds candidate TraitTarget entries) and CheckCond (keeps entries that any
 * condition pair accepts), then appends the survivors to the shared m_TargetList. Condition and
 * job numbers index the delegate tables built in Awake, so Awake must run before Check or any Calc
 * method. CalcBuff, CalcDirectDamage and CalcDirectHeal run the job functions for matching
 * entries, writing into each unit's TraitResult or calling the battle managers, and LateUpdate
 * expires timed or counted entries and rebuilds the affected buff totals.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VelveRix;

public class BattleTraitManager : DWBehaviour
{
	//-----------------------------------------------------------
	//特殊能力のカテゴリ
	public enum ETarget
	{
		/// <summary>
		/// Read by CheckWho from TraitData.target_no; ePlayer and ePlayerAll are handled
		/// identically there, as are the single-enemy and all-enemy cases only in how many entries
		/// they create.
		/// </summary>
		eNon = 0,				//Nop
		ePlayer,				//プレイヤーの全キャラ
		ePlayerAll,				//プレイヤーの全キャラ
		eEnemy,					//自分の敵
		eEnemyAll,				//自分の敵
		eMyself,				//次元獣自身
	};

	//特殊能力の　条件カテゴリ
	public enum ECond
	{
		/// <summary>
		/// Each value here is used directly as an index into m_CndFunc, so eHpRateUp (11) runs
		/// Cnd011; a condition number with no handler falls on Cnd000, which always passes.
		/// </summary>
		eNon = 0,				//	特殊能力条件なし
		eAttrbute = 1,			//	特殊能力コンディション属性（param。00：火  01：水  02：木 03：光 04：闇） 
		eEquipType = 2,			//	特殊能力コンディション加護タイプ（param。  01：守護  02：決戦  03：交戦 04：群青 05：漆黒）
		eEquipCategory = 3,		//	特殊能力コンディション武器タイプ（param。  00：未使用 01：大剣系  02：長柄系  03：棍系  04：棍棒系 05：拳系
								//											   06：刀剣系  07：刀系  08：狙撃系  09：鎌系  11：弓系  12：魔符系 13：剣系 14：杖系）

		eHpRateUp = 11,			//	特殊能力コンディション（HP%） 以上
		eHpRateDown = 12,		//	特殊能力コンディション（HP%） 以下

		eTargetAttrbute = 21,		//	特殊能力コンディション（対象の）属性 （param。00：火  01：水  02：木 03：光 04：闇）
		eTargetEquipType = 22,		//	特殊能力コンディション（対象の）加護タイプ（param。  01：守護  02：決戦  03：交戦 04：群青 05：漆黒）
		eTargetEquipCategory = 23,	//	特殊能力コンディション（対象の）武器タイプ（param。  00：未使用 01：大剣系  02：長柄系  03：棍系  04：棍棒系 05：拳系
									//														06：刀剣系  07：刀系  08：狙撃系  09：鎌系  11：弓系  12：魔符系 13：剣系 14：杖系）
		eTargetHpRateUp = 31,	//	特殊能力コンディション（対象のHP% ）以上
		eTargetHpRateDown = 32,	//	特殊能力コンディション（対象のHP% ）以下

		eComboUp = 41,			//	特殊能力コンディション（コンボ数）（コンボ）
		eComboDown = 42,		//	特殊能力コンディション（コンボ数）（コンボ）以下
		eTimeRestUp = 43,		//	特殊能力コンディション（残り時間）（秒）
		eTimeRestDown = 44,		//	特殊能力コンディション（残り時間）（秒）以下
		eCharaArriveUp = 45,	//	特殊能力コンディション（回転値）（秒）
		eCharaArriveDown = 46,	//	特殊能力コンディション（回転値）（秒）以下
		
		eEnergyAllNum = 51,		//	特殊能力コンディション（エナジー合計）(個数)
		eEnergyFireNum = 52,	//	特殊能力コンディション（エナジー火）(個数)
		eEnergyWaterNum = 53,	//	特殊能力コンディション（エナジー水）(個数)
		eEnergyGrassNum = 54,	//	特殊能力コンディション（エナジー木）(個数)
		eEnergyLightNum = 55,	//	特殊能力コンディション（エナジー光）(個数)
		eEnergyDarknessNum = 56,//	特殊能力コンディション（エナジー闇）(個数)

		eMagicSize1 = 61,		//	特殊能力コンディション（魔法陣１）(使用回数)
		eMagicSize2 = 62,		//	特殊能力コンディション（魔法陣２）(使用回数)
		eMagicSize3 = 63,		//	特殊能力コンディション（魔法陣３）(使用回数)
		eMagicSize4 = 64,		//	特殊能力コンディション（魔法陣４）(使用回数)
	}
	//特殊能力のジョブカテゴリ
	//追加する場合は計算の流れを見て、拡張してください
	public enum EJob
	{
		/// <summary>
		/// Values index m_JobFunc directly and also pick the effect type in the TraitTarget
		/// constructor by range: below 11 is damage, 11 to 20 heal, 21 to 90 buff (the debuff jobs
		/// 51 to 66 included), 91 and above is eEtc except 111. eDirectSart and eDamageRate share
		/// the value 1.
		/// </summary>
		eDirectSart = 1,
		eDamageRate = 1,		//ダメージ増減算（％）
		eDamageFix = 2,			//ダメージ固定値増減算
		eDamageAttr = 3,		//ダメージ属性 0:火、1:水、2:地、3:光、4:闇

		eHealSart = 11,
		//追加する場合は計算の流れを見て、拡張してください

		eBuffSart = 21,		//追加する場合は計算の流れを見て、拡張してください
		eBuffAttackAdd = 21,//ATK　状態加減算（％）
		eBuffHealAdd = 23,	//治療　状態加減算（％）
		eBuffAttackMul = 31,//ATK　状態掛算（％）
		eBuffHealMul = 33,	//治療　状態掛算（％）
		//追加する場合は計算の流れを見て、拡張してください

		eDBuffAttackAdd = 51,//デバフ　ATK　状態加（％）
		eDBuffHealAdd = 53,	 //デバフ　治療　状態加（％）
		eDBuffAttackMul = 61,//デバフ　ATK　状態掛（％）
		eDBuffHealMul = 63,	 //デバフ　治療　状態掛（％）

		eTimeSart = 91,
		eSpSart = 101,
		eSpNonDebrisLine = 111,
	};

	/// <summary>
	/// Used as the first index of every TraitResult array, so eMax must stay last and equal the
	/// number of kinds before it.
	/// </summary>
	public enum ESkillKind
	{
		eNormal,			//	Normal
		eLeader,			//	Leader
		eEnemy,				//	Enemy
		
		eMax,
	};
	//スキルの効果タイプ
	public enum EEffect
	{
		/// <summary>
		/// The TraitTarget constructor only assigns eDirectDamage, eDirectHeal, eBuff or eEtc;
		/// eDBuff is accepted by TraitResult and the list filters but not produced there.
		/// </summary>
		eNone = 0,		//	なし
		eDirectDamage,	//	ダメージ
		eDirectHeal,	//	回復
		eBuff,			//	バフ
		eDBuff,			//	デバフ
		eEtc,			//	その他
	}
	//スキルの効果種類
	public enum EKind
	{
		/// <summary>
		/// Used as the last index of the TraitResult arrays; TraitResult.CheckAddKind decides per
		/// kind whether a value starts at 0 and stacks by addition, or starts at 1 and stacks as a
		/// multiplier.
		/// </summary>
		eNone = 0,
		eAddAttack,		//加算タイプの攻撃力
		eAddDefense,	//加算タイプの防御力
		eAddHeal,		//加算タイプの回復力
		eAddSpeed,		//加算タイプの回転速度
		eAddLuck,		//加算タイプの運
		eMulAttack,		//乗算タイプの攻撃力
		eMulDefense,	//乗算タイプの防御力
		eMulHeal,		//乗算タイプの回復力
		eMulSpeed,		//乗算タイプの回転速度
		eMulLuck,		//乗算タイプの運
		eMulEnergy,		//エナジードロップ
		eFixAttack,		//固定ダメージを加算
		
		eMax,
	}
	/// <summary>
	/// Both scales are 10000 per unit: the job and condition code divides params and times by
	/// 10000.0f literally, so a time of 25000 means 2.5 seconds and a rate of 1500 means 0.15.
	/// </summary>
	public struct Fixed
	{
		public const float TIME_FIXED = 10000.0f;
		public const float RATE_FIXED = 10000.0f;
	}
	//-----------------------------------------------------------
	public class TraitInfo
	{
		/// <summary>
		/// Key used by SetData to file this record in m_TraitInfo; it must be unique within one
		/// SetData call.
		/// </summary>
		public int trait_id;
		public TraitData[] datas;
	}
	/// <summary>
	/// One effect row of a trait, built from a BattleTraitMaster row; judges_no and conds_no hold
	/// flat lists of (condition number, parameter) pairs.
	/// </summary>
	public class TraitData
	{
		public int[] judges_no;	//	条件の種類
		public int target_no;	//	ターゲットの種類
		public int[] conds_no;	//	コンディション
		public int job_no;		//	job_noの種類
		public int param;		//	パラメータ
		public int param2;		//	パラメータ
		public int param3;		//	パラメータ
		public int time;	//効果時間　10000=1秒、　1000=0.1秒
		public int num;		//効果継続回数
		public int icon_no;     // アイコン

		/// <summary>
		/// Splits the comma lists into int arrays; an entry that int.Parse rejects becomes 0, which
		/// maps to Cnd000 and always passes. For example "11,5000,41,10" gives [11,5000,41,10],
		/// read as HP at least 50% and combo at least 10. A trailing unpaired number is ignored by
		/// the pair loops.
		/// </summary>
		public TraitData(BattleTraitMaster tm)
		{
			if (tm.judges_no != null)
			{
				string[] buf = tm.judges_no.Split(',');
				judges_no = new int[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					try
					{
						judges_no[i] = int.Parse(buf[i]);
					}
					catch (Exception)
					{
						judges_no[i] = 0;
					}
				}
			}
			else
			{
				judges_no = null;
			}

			// The remaining fields are copied as they are; param, param2 and param3 mean different
			// things per job, and time uses the 10000-per-second scale.
			target_no = tm.target_no;

			if (tm.conds_no != null)
			{


				string[] buf = tm.conds_no.Split(',');
				conds_no = new int[buf.Length];
				for (int i = 0; i < buf.Length; i++)
				{
					try
					{
						conds_no[i] = int.Parse(buf[i]);
					}
					catch (Exception)
					{
						conds_no[i] = 0;
					}
				}
			}
			else
			{
				conds_no = null;
			}

			job_no = tm.job_no;
			param = tm.param;
			param2 = tm.param2;
			param3 = tm.param3;
			time = tm.time;
			num = tm.num;
			icon_no = tm.icon_no;
		}
	};
	/// <summary>
	/// One pending application of a TraitData to one target, held in m_TargetList until it is
	/// consumed, expires or is cleared.
	/// </summary>
	public class TraitTarget
	{
		public int trait_id;
		public int attack_id;
		public ESkillKind skillKind;
		public BattleType.EUnitType unit_type;

		/// <summary>
		/// Index of the party member or enemy the effect lands on; it is -1 for the single-enemy
		/// target, and TraitResult.SetParam treats -1 as every member slot.
		/// </summary>
		public int targetMemberNo;
		public BattleUnit targetUnit;
		public TraitData traitData;
		/// <summary>
		/// Battle time at which the current period began; LateUpdate compares it with
		/// traitData.time and resets it for each repeat.
		/// </summary>
		public float timeStart;
		/// <summary>
		/// Number of periods or uses consumed; compared with traitData.num to decide removal.
		/// </summary>
		public int count;
		public EEffect effectType;
		public bool effectAttackEnable;
		public bool effectHealEnable;
		/// <summary>
		/// memberNo and unit describe the caster that ran Check, while targetMemberNo and
		/// targetUnit describe the receiver.
		/// </summary>
		public int memberNo;
		public BattleUnit unit;

		/// <summary>
		/// Copies the context and classifies the effect from job_no. Example: job_no 31 is at least
		/// eBuffSart (21) but below eTimeSart (91), so effectType is eBuff and, being an attack
		/// multiplier, effectAttackEnable becomes true; job_no 12 falls in 11 to 20 and becomes
		/// eDirectHeal.
		/// </summary>
		public TraitTarget(int id, int atid, ESkillKind sk, BattleType.EUnitType ut, int tno, BattleUnit tun, TraitData td, float tm, int mno, BattleUnit un)
		{
			trait_id = id;
			attack_id = atid;
			skillKind = sk;
			unit_type = ut;
			targetMemberNo = tno;
			targetUnit = tun;
			traitData = td;

			timeStart = tm;
			memberNo = mno;
			unit = un;

			count = 0;

			effectAttackEnable = false;
			effectHealEnable = false;
			// The range tests run from the highest threshold down, so each job_no lands in exactly
			// one branch; job 111 is the only one at or above 91 that counts as a buff.
			if (EJob.eTimeSart <= (EJob)traitData.job_no)
			{
				switch ((EJob)traitData.job_no)
				{
					case EJob.eSpNonDebrisLine:
						effectType = EEffect.eBuff;
						break;
					default:
						effectType = EEffect.eEtc;
						break;
				}
			}
			else if (EJob.eBuffSart <= (EJob)traitData.job_no)
			{
				effectType = EEffect.eBuff;
				// Only attack and heal jobs get a flag; other buffs such as speed or luck leave
				// both false, which makes CalcBuff count them on every call.
				switch ((EJob)traitData.job_no)
				{
					case EJob.eBuffAttackAdd:
					case EJob.eBuffAttackMul:
					case EJob.eDBuffAttackAdd:
					case EJob.eDBuffAttackMul:
						effectAttackEnable = true;
						break;
					case EJob.eBuffHealAdd:
					case EJob.eBuffHealMul:
					case EJob.eDBuffHealAdd:
					case EJob.eDBuffHealMul:
						effectHealEnable = true;
						break;
				}
			}
			else if (EJob.eHealSart <= (EJob)traitData.job_no)
			{
				effectType = EEffect.eDirectHeal;
			}
			else
			{
				effectType = EEffect.eDirectDamage;
			}
		}
	};
	/// <summary>
	/// Accumulated trait modifiers for one unit: buff, debuff and heal arrays are indexed [skill
	/// kind, member, EKind], damage only [skill kind, EKind]. Copying this struct copies the array
	/// references, so copies share the same totals.
	/// </summary>
	public struct TraitResult
	{
		public float[ , , ] buf_param;
		public float[ , , ] dbuf_param;
		public float[ , , ] heal_param;
		public float[ , ] damage_param;

		/// <summary>
		/// num is the member count for the second dimension. Additive kinds start at 0 and
		/// multiplicative kinds at 1, so an empty result leaves stats unchanged.
		/// </summary>
		public TraitResult(int num)
		{
			damage_param = new float[(int)ESkillKind.eMax, (int)EKind.eMax];
			buf_param = new float[(int)ESkillKind.eMax, num, (int)EKind.eMax];
			dbuf_param = new float[(int)ESkillKind.eMax, num, (int)EKind.eMax];
			heal_param = new float[(int)ESkillKind.eMax, num, (int)EKind.eMax];
			for (int j = 0; j < (int)ESkillKind.eMax; j++)
			{
				for (int i = 0; i < (int)EKind.eMax; i++)
				{
					float value = 0.0f;
					if (CheckAddKind((EKind)i) == false)
					{
						value = 1.0f;
					}
					damage_param[j, i] = value;
					for (int k = 0; k < num; k++)
					{
						buf_param[j, k, i] = value;
						dbuf_param[j, k, i] = value;
						heal_param[j, k, i] = value;
					}
				}
			}
		}
		/// <summary>
		/// Resets every kind and every member for one skill kind only, leaving the other skill
		/// kinds' contributions in place; ClearBuff uses this before totals are rebuilt.
		/// </summary>
		public void Clear(ESkillKind skillKind)
		{
			int j = (int)skillKind;
			for (int i = 0; i < (int)EKind.eMax; i++)
			{
				float value = 0.0f;
				if (CheckAddKind((EKind)i) == false)
				{
					value = 1.0f;
				}
				damage_param[j, i] = value;
				// The member count is read from buf_param, so all three per-member arrays must
				// keep the same size as made in the constructor.
				for (int k = 0; k < buf_param.GetLength(1); k++)
				{
					buf_param[j, k, i] = value;
					dbuf_param[j, k, i] = value;
					heal_param[j, k, i] = value;
				}
			}
		}
		/// <summary>
		/// Returns true for additive kinds and eFixAttack, false for the multiplicative ones; eNone
		/// and eMax fall to the final return and count as additive.
		/// </summary>
		private bool CheckAddKind(EKind kind)
		{
			switch (kind)
			{
				case EKind.eAddAttack:
				case EKind.eAddDefense:
				case EKind.eAddHeal:
				case EKind.eAddSpeed:
				case EKind.eAddLuck:
					return true;
				case EKind.eMulAttack:
				case EKind.eMulDefense:
				case EKind.eMulHeal:
				case EKind.eMulSpeed:
				case EKind.eMulLuck:
				case EKind.eMulEnergy:
					return false;
				case EKind.eFixAttack:
					return true;
			}
			return true;
		}
		/// <summary>
		/// Any nonzero fixed-damage total, summed across all skill kinds, counts as present, so
		/// positive and negative contributions that cancel exactly read as none.
		/// </summary>
		public bool CheckFixDamage(int no)
		{
			float val = GetParam(EEffect.eDirectDamage, EKind.eFixAttack, no);
			return (val != 0.0f);
		}
		/// <summary>
		/// Sums one kind across all skill kinds. Additive kinds give the plain sum; multiplicative
		/// kinds give 1 plus each slot's excess over 1. Example: eMulAttack buff of 1.2 from
		/// eNormal and 1.5 from eLeader gives 1 + 0.2 + 0.5 = 1.7, not 1.8. For eDirectDamage the
		/// member index is ignored.
		/// </summary>
		public float GetParam(EEffect type, EKind kind, int no)
		{
			float value = 0.0f;
			bool adflag = true;
			if (CheckAddKind(kind) == false)
			{
				value = 1.0f;
				adflag = false;
			}
			for (int i = 0; i < (int)ESkillKind.eMax; i++)
			{
				// eEtc reads the buff array, matching how SetParam and ClearParam store it.
				switch (type)
				{
					case EEffect.eBuff:
					case EEffect.eEtc:
						if (adflag == true)
						{
							value += buf_param[i, no, (int)kind];
						}
						else
						{
							value += buf_param[i, no, (int)kind] - 1.0f;
						}
						break;
					case EEffect.eDBuff:
						if (adflag == true)
						{
							value += dbuf_param[i, no, (int)kind];
						}
						else
						{
							value += dbuf_param[i, no, (int)kind] - 1.0f;
						}
						break;
					case EEffect.eDirectHeal:
						if (adflag == true)
						{
							value += heal_param[i, no, (int)kind];
						}
						else
						{
							value += heal_param[i, no, (int)kind] - 1.0f;
						}
						break;
					case EEffect.eDirectDamage:
						if (adflag == true)
						{
							value += damage_param[i, (int)kind];
						}
						else
						{
							value += damage_param[i, (int)kind] - 1.0f;
						}
						break;
				}
			}
			return value;
		}
		/// <summary>
		/// Returns a fresh array with one GetParam result per member slot, sized from buf_param.
		/// </summary>
		public float[] GetParams(EEffect type, EKind kind)
		{
			float[] values = new float[buf_param.GetLength(1)];

			for (int n = 0; n < buf_param.GetLength(1); n++)
			{
				values[n] = GetParam(type, kind, n);
			}

			return values;
		}
		/// <summary>
		/// Accumulates rather than replaces: additive kinds add value, multiplicative kinds add
		/// value - 1. Two 1.2 attack multipliers stored in the same slot give 1 + 0.2 + 0.2 = 1.4.
		/// Because of this, applying the same buffs twice without Clear in between doubles their
		/// effect.
		/// </summary>
		public void SetParam(ESkillKind skillKind, EEffect type, EKind kind, int no, float value)
		{
			bool adflag = true;
			if (CheckAddKind(kind) == false)
			{
				adflag = false;
			}
			switch (type)
			{
				case EEffect.eBuff:
				case EEffect.eEtc:
					// no == -1 writes every member slot; any other index writes only that slot,
					// and an index outside the array writes nothing.
					for (int i = 0; i < buf_param.GetLength(1); i++)
					{
						if (no == -1 || no == i)
						{
							if (adflag == true)
							{
								buf_param[(int)skillKind, i, (int)kind] += value;
							}
							else
							{
								buf_param[(int)skillKind, i, (int)kind] += (value - 1);
							}
						}
					}
					break;
				case EEffect.eDBuff:
					for (int i = 0; i < dbuf_param.GetLength(1); i++)
					{
						if (no == -1 || no == i)
						{
							if (adflag == true)
							{
								dbuf_param[(int)skillKind, i, (int)kind] += value;
							}
							else
							{
								dbuf_param[(int)skillKind, i, (int)kind] += (value - 1);
							}
						}
					}
					break;
				case EEffect.eDirectHeal:
					for (int i = 0; i < heal_param.GetLength(1); i++)
					{
						if (no == -1 || no == i)
						{
							if (adflag == true)
							{
								heal_param[(int)skillKind, i, (int)kind] += value;
							}
							else
							{
								heal_param[(int)skillKind, i, (int)kind] += (value - 1);
							}
						}
					}
					break;
				case EEffect.eDirectDamage:
					// Damage totals have no member dimension, so no is not used here.
					if (adflag == true)
					{
						damage_param[(int)skillKind, (int)kind] += value;
					}
					else
					{
						damage_param[(int)skillKind, (int)kind] += (value - 1);
					}
					break;
			}
		}
		/// <summary>
		/// Resets one kind to its neutral value (0 for additive, 1 for multiplicative) for one
		/// skill kind and one or all members, discarding every contribution stacked there.
		/// </summary>
		public void ClearParam(ESkillKind skillKind, EEffect type, EKind kind, int no)
		{
			bool adflag = true;
			if (CheckAddKind(kind) == false)
			{
				adflag = false;
			}
			switch (type)
			{
				case EEffect.eBuff:
				case EEffect.eEtc:
					for (int i = 0; i < buf_param.GetLength(1); i++)
					{
						if (no == -1 || no == i)
						{
							if (adflag == true)
							{
								buf_param[(int)skillKind, i, (int)kind] = 0.0f;
							}
							else
							{
								buf_param[(int)skillKind, i, (int)kind] = 1.0f;
							}
						}
					}
					break;
				case EEffect.eDBuff:
					for (int i = 0; i < dbuf_param.GetLength(1); i++)
					{
						if (no == -1 || no == i)
						{
							if (adflag == true)
							{
								dbuf_param[(int)skillKind, i, (int)kind] = 0.0f;
							}
							else
							{
								dbuf_param[(int)skillKind, i, (int)kind] = 1.0f;
							}
						}
					}
					break;
				case EEffect.eDirectHeal:
					for (int i = 0; i < heal_param.GetLength(1); i++)
					{
						if (no == -1 || no == i)
						{
							if (adflag == true)
							{
								heal_param[(int)skillKind, i, (int)kind] = 0.0f;
							}
							else
							{
								heal_param[(int)skillKind, i, (int)kind] = 1.0f;
							}
						}
					}
					break;
				case EEffect.eDirectDamage:
					if (adflag == true)
					{
						damage_param[(int)skillKind, (int)kind] = 0.0f;
					}
					else
					{
						damage_param[(int)skillKind, (int)kind] = 1.0f;
					}
					break;
			}
		}
	}

	/// <summary>
	/// A condition receives an output list (null when only testing), the candidate targets and the
	/// pair's parameter; when it passes it may copy matching candidates into the output list.
	/// </summary>
	public delegate bool CndFunc(List<TraitTarget> list, List<TraitTarget> targetList, int param);
	/// <summary>
	/// A job applies one TraitTarget's effect; every job here returns true.
	/// </summary>
	public delegate bool JobFunc(TraitTarget target);

	//ジョブ関数
	protected CndFunc[] m_CndFunc;
	/// <summary>
	/// Filled in Awake; both tables are indexed by the raw condition or job number from the data,
	/// so a number beyond the table's end throws IndexOutOfRangeException.
	/// </summary>
	protected JobFunc[] m_JobFunc;

	/// <summary>
	/// The fields below up to m_SkillKind are context set by SetData and Check and read by the
	/// condition functions and by CheckJudge and CheckWho when they build TraitTargets, so they
	/// always refer to the latest Check call.
	/// </summary>
	BattleManager m_Battle = null;
	int m_TraitId = 0;
	int m_AttackId = 0;
	BattleUnit m_Unit;
	int m_MemberNo = 0;
	/// <summary>
	/// Per-attribute energy counts passed to Check, indexed with AttributeType constants; may be
	/// null, in which case every energy condition fails.
	/// </summary>
	int[] m_EnergyNums;
	ESkillKind m_SkillKind;

	/// <summary>
	/// Live trait entries for every skill kind; Check appends, the Calc methods and LateUpdate read
	/// and remove, and GetTargetListData exposes the list itself.
	/// </summary>
	List<TraitTarget> m_TargetList = new List<TraitTarget>();
	Dictionary<int, TraitInfo> m_TraitInfo = new Dictionary<int, TraitInfo>();

	//-----------------------------------------------------------
	#region cond
	protected bool Cnd000(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Pass-through condition used for number 0 and every unassigned condition slot: keeps all
		// candidates.
		if (list != null) list.AddRange(targetList);
		return true;
	}
	protected bool Cnd001(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Checks the caster, not the targets: a party unit (unitList set) uses member m_MemberNo's
		// Attribute, an enemy its present attribute. On success every candidate is kept.
		if (m_Unit.unitList != null)
		{
			//パーティの場合
			UnitData unit = m_Unit.unitList[m_MemberNo];
			if (unit.Attribute == param)
			{
				if (list != null) list.AddRange(targetList);
				return true;
			}
		}
		else
		{
			//敵の場合
			if (m_Unit.m_Present.m_Attribute == param)
			{
				if (list != null) list.AddRange(targetList);
				return true;
			}
		}
		return false;
	}
	protected bool Cnd002(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Compares the caster member's IsResonance flag encoded as 0 when true and 1 when false;
		// only party units can pass.
		if (m_Unit.unitList != null)
		{
			//パーティの場合
			UnitData unit = m_Unit.unitList[m_MemberNo];
			if ((unit.IsResonance ? 0 : 1) == param)
			{
				if (list != null) list.AddRange(targetList);
				return true;
			}
		}
		return false;
	}
	protected bool Cnd003(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Passes when the caster member's main equipment category equals param; only party units
		// can pass.
		if (m_Unit.unitList != null)
		{
			//パーティの場合
			UnitData unit = m_Unit.unitList[m_MemberNo];
			if (unit.MainEquip.Master.equip_category == param)
			{
				if (list != null) list.AddRange(targetList);
				return true;
			}
		}
		return false;
	}
	protected bool Cnd004(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Keeps only the candidate that is the caster itself, matched by unit and member number,
		// and stops at the first one. The true result requires a non-null output list, so as a
		// judge this condition reports false.
		if (m_Unit.unitList != null && targetList != null)
		{
			foreach (TraitTarget target in targetList)
			{
				if (m_Unit == target.targetUnit && m_MemberNo == target.targetMemberNo)
				{
					if (list != null) 
					{
						list.Add(target);
						return true;
					}
				}
			}
		}
		return false;
	}
	protected bool Cnd009(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Random roll: param is a percentage, so param 30 passes when the roll is below 30. It
		// adds nothing to the output list.
		int buf = BattleRandom.BattleRange(0, 100);
		if (param > buf)
		{
			return true;
		}
		return false;
	}
	protected bool Cnd011(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Uses the caster's HP ratio against param / 10000; param 5000 with 600 of 1000 HP gives
		// 0.6 >= 0.5, so it passes and keeps every candidate.
		BattleType.PresentData present = m_Unit.m_Present;
		float hpRate = (float)present.m_Hp / (float)present.m_HpMax;
		if (hpRate >= (param / 10000.0f))
		{
			if (list != null) list.AddRange(targetList);
			return true;
		}
		return false;
	}
	protected bool Cnd012(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Same ratio as Cnd011 but passes at or below the threshold; 600 of 1000 HP fails with
		// param 5000.
		BattleType.PresentData present = m_Unit.m_Present;
		float hpRate = (float)present.m_Hp / (float)present.m_HpMax;
		if (hpRate <= (param / 10000.0f))
		{
			if (list != null) list.AddRange(targetList);
			return true;
		}
		return false;
	}
	protected bool Cnd021(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Unlike the caster conditions, this filters candidate by candidate and keeps only those
		// whose own attribute matches; it returns true if at least one matched.
		bool ret = false;

		if (targetList != null)
		{
			foreach (TraitTarget target in targetList)
			{
				// Party members are looked up by targetMemberNo; entries with member -1 or no unit
				// list fall to the enemy branch and use the unit's present attribute.
				if (target.targetUnit.unitList != null && target.targetMemberNo >= 0 && target.targetUnit.unitList[target.targetMemberNo] != null)
				{
					//パーティの場合
					if (target.targetUnit.unitList[target.targetMemberNo].Attribute == param)
					{
						if (list != null) list.Add(target);
						ret = true;
					}
				}
				else
				{
					BattleType.PresentData pd = target.targetUnit.m_Present;
					//敵の場合
					if (pd.m_Attribute == param)
					{
						if (list != null) list.Add(target);
						ret = true;
					}
				}
			}
		}
		return ret;

	}
	protected bool Cnd022(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Per-candidate version of Cnd002 using the target member's IsResonance flag; enemy
		// candidates are never kept.
		bool ret = false;

		if (targetList != null)
		{
			foreach (TraitTarget target in targetList)
			{
				if (target.targetUnit.unitList != null && target.targetMemberNo >= 0 && target.targetUnit.unitList[target.targetMemberNo] != null)
				{
					//パーティの場合
					UnitData unit = target.targetUnit.unitList[target.targetMemberNo];
					if ((unit.IsResonance ? 0 : 1) == param)
					{
						if (list != null) list.Add(target);
						ret = true;
					}
				}
			}
		}
		return ret;

	}
	protected bool Cnd023(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Per-candidate version of Cnd003 using the target member's main equipment category; enemy
		// candidates are never kept.
		bool ret = false;

		if (targetList != null)
		{
			foreach (TraitTarget target in targetList)
			{
				if (target.targetUnit.unitList != null && target.targetMemberNo >= 0 && target.targetUnit.unitList[target.targetMemberNo] != null)
				{
					//パーティの場合
					UnitData unit = target.targetUnit.unitList[target.targetMemberNo];
					if (unit.MainEquip.Master.equip_category == param)
					{
						if (list != null) list.Add(target);
						ret = true;
					}
				}
			}
		}
		return ret;

	}
	protected bool Cnd031(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Keeps each candidate whose own unit HP ratio is at least param / 10000; candidates on
		// the same unit share one ratio.
		bool ret = false;

		if (targetList != null)
		{
			foreach (TraitTarget target in targetList)
			{
				BattleType.PresentData present = target.targetUnit.m_Present;
				float hpRate = (float)present.m_Hp / (float)present.m_HpMax;
				if (hpRate >= (param / 10000.0f))
				{
					if (list != null) list.Add(target);
					ret = true;
				}
			}
		}
		return ret;
	}
	protected bool Cnd032(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Keeps each candidate whose unit HP ratio is at or below param / 10000.
		bool ret = false;

		if (targetList != null)
		{
			foreach (TraitTarget target in targetList)
			{
				BattleType.PresentData present = target.targetUnit.m_Present;
				float hpRate = (float)present.m_Hp / (float)present.m_HpMax;
				if (hpRate <= (param / 10000.0f))
				{
					if (list != null) list.Add(target);
					ret = true;
				}
			}
		}
		return ret;
	}
	protected bool Cnd041(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Combo conditions read the battle-wide combo count from m_Battle; 41 passes at or above
		// param, 42 at or below.
		if (m_Battle.GetCombo() >= param)
		{
			if (list != null) list.AddRange(targetList);
			return true;
		}
		return false;
	}
	protected bool Cnd042(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		if (m_Battle.GetCombo() <= param)
		{
			if (list != null) list.AddRange(targetList);
			return true;
		}
		return false;
	}
	protected bool Cnd043(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Remaining-time conditions pass only when the battle clock counts down; param is in
		// 10000ths of a second, so 300000 means 30 seconds left. They add nothing to the output
		// list.
		if (m_Battle.countType == BattleType.ECountType.eDown && m_Battle.timeLeft >= (param / 10000.0f))
		{
			return true;
		}
		return false;
	}
	protected bool Cnd044(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		if (m_Battle.countType == BattleType.ECountType.eDown && m_Battle.timeLeft <= (param / 10000.0f))
		{
			return true;
		}
		return false;
	}
	protected bool Cnd045(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Reads the player manager's m_SDCharaLineTime, requiring it to be positive and at least
		// param / 10000 seconds.
		BattleType.PresentData present = m_Battle.m_PlayerManager.m_Present;
		if (present.m_SDCharaLineTime > 0 && present.m_SDCharaLineTime >= (param / 10000.0f))
		{
			return true;
		}
		return false;
	}
	protected bool Cnd046(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Before testing, passes the threshold to the SD player's SetMaxTimer for member
		// m_MemberNo, then passes when the line time is positive and at most param / 10000
		// seconds.
		BattleType.PresentData present = m_Battle.m_PlayerManager.m_Present;
		m_Battle.m_PlayerManager.GetSDPlayer().SetMaxTimer(m_MemberNo, (param / 10000.0f));
		if (present.m_SDCharaLineTime > 0 && present.m_SDCharaLineTime <= (param / 10000.0f))
		{
			return true;
		}
		return false;
	}
	protected bool Cnd051(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Sums the five attribute counts; with fire 2, water 3 and the rest 0, param 5 passes and
		// param 6 fails.
		if (m_EnergyNums == null) return false;

		int sum = m_EnergyNums[AttributeType.FIRE];
		sum += m_EnergyNums[AttributeType.WATER];
		sum += m_EnergyNums[AttributeType.GRASS];
		sum += m_EnergyNums[AttributeType.LIGHT];
		sum += m_EnergyNums[AttributeType.DARKNESS];

		if (sum >= param)
		{
			if (list != null) list.AddRange(targetList);
			return true;
		}
		return false;
	}
	protected bool Cnd052(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Conditions 52 to 56 test a single attribute's count against param in the same way.
		if (m_EnergyNums == null) return false;

		int sum = m_EnergyNums[AttributeType.FIRE];
		if (sum >= param)
		{
			if (list != null) list.AddRange(targetList);
			return true;
		}
		return false;
	}
	protected bool Cnd053(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		if (m_EnergyNums == null) return false;

		int sum = m_EnergyNums[AttributeType.WATER];
		if (sum >= param)
		{
			if (list != null) list.AddRange(targetList);
			return true;
		}
		return false;
	}
	protected bool Cnd054(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		if (m_EnergyNums == null) return false;

		int sum = m_EnergyNums[AttributeType.GRASS];
		if (sum >= param)
		{
			if (list != null) list.AddRange(targetList);
			return true;
		}
		return false;
	}
	protected bool Cnd055(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		if (m_EnergyNums == null) return false;

		int sum = m_EnergyNums[AttributeType.LIGHT];
		if (sum >= param)
		{
			if (list != null) list.AddRange(targetList);
			return true;
		}
		return false;
	}
	protected bool Cnd056(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		if (m_EnergyNums == null) return false;

		int sum = m_EnergyNums[AttributeType.DARKNESS];
		if (sum >= param)
		{
			if (list != null) list.AddRange(targetList);
			return true;
		}
		return false;
	}
	protected bool Cnd061(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		// Conditions 61 to 64 compare use counts of magic sizes 1 to 4, stored at m_MagicCounts
		// indices 0 to 3, against param.
		BattleType.PresentData present = m_Battle.m_PlayerManager.m_Present;
		if (present.m_MagicCounts[ 0 ] >= param)
		{
			if (list != null) list.AddRange(targetList);
			return true;
		}
		return false;
	}
	protected bool Cnd062(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		BattleType.PresentData present = m_Battle.m_PlayerManager.m_Present;
		if (present.m_MagicCounts[ 1 ] >= param)
		{
			if (list != null) list.AddRange(targetList);
			return true;
		}
		return false;
	}
	protected bool Cnd063(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		BattleType.PresentData present = m_Battle.m_PlayerManager.m_Present;
		if (present.m_MagicCounts[ 2 ] >= param)
		{
			if (list != null) list.AddRange(targetList);
			return true;
		}
		return false;
	}
	protected bool Cnd064(List<TraitTarget> list, List<TraitTarget> targetList, int param)
	{
		BattleType.PresentData present = m_Battle.m_PlayerManager.m_Present;
		if (present.m_MagicCounts[ 3 ] >= param)
		{
			if (list != null) list.AddRange(targetList);
			return true;
		}
		return false;
	}
	#endregion
	//-----------------------------------------------------------
	#region job
	protected bool Job000(TraitTarget target)
	{
		// No-op job for number 0 and every unassigned slot.
		return true;
	}
	protected bool Job001(TraitTarget target)
	{
		// Writes into the caster's own TraitResult rather than the target's, as a damage
		// multiplier of param / 10000 (12000 becomes 1.2, stored as +0.2).
		BattleType.PresentData present = m_Unit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDirectDamage, EKind.eMulAttack, target.targetMemberNo, target.traitData.param / 10000.0f);
		return true;
	}
	protected bool Job002(TraitTarget target)
	{
		// Adds param unscaled to the caster's fixed damage total, which CheckFixDamage then
		// reports as present.
		BattleType.PresentData present = m_Unit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDirectDamage, EKind.eFixAttack, target.targetMemberNo, target.traitData.param);
		return true;
	}
	protected bool Job004(TraitTarget target)
	{
		//ターゲットの最大HPの定率を固定ダメージに加算
		BattleType.PresentData present = m_Unit.m_Present;
		// Example: target HpMax 40000 with param 500 adds 40000 * 0.05 = 2000 to the caster's
		// fixed damage.
		float value = target.targetUnit.m_Present.m_HpMax * (target.traitData.param / 10000.0f);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDirectDamage, EKind.eFixAttack, target.targetMemberNo, value);
		return true;
	}
	protected bool Job005(TraitTarget target)
	{
		//ターゲットの残りHPの定率を固定ダメージに加算
		BattleType.PresentData present = m_Unit.m_Present;
		// Same as Job004 but based on the target's current HP, so the bonus shrinks as the target
		// is worn down.
		float value = target.targetUnit.m_Present.m_Hp * (target.traitData.param / 10000.0f);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDirectDamage, EKind.eFixAttack, target.targetMemberNo, value);
		return true;
	}
	protected bool Job011(TraitTarget target)
	{
		// Sets a heal multiplier on the target, triggers the heal through the player or enemy
		// manager, then clears the multiplier again so it only affects this heal; the clear must
		// stay after the heal call. Enemies always use enemy 0.
		BattleType.PresentData unitPresent = target.targetUnit.m_Present;
		unitPresent.m_TraitResult.SetParam(target.skillKind, EEffect.eDirectHeal, EKind.eMulHeal, target.targetMemberNo, target.traitData.param / 10000.0f);
		if (target.targetUnit.unitType == BattleType.EUnitType.ePlayer)
		{
			m_Battle.m_PlayerManager.AddHealValueSkill(target.memberNo);
		}
		else
		{
			BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
			if (enemy != null) enemy.AddHealValue();
		}

		unitPresent.m_TraitResult.ClearParam(target.skillKind, EEffect.eDirectHeal, EKind.eMulHeal, target.targetMemberNo);
		return true;
	}
	protected bool Job012(TraitTarget target)
	{
		//回復力
		if (target.targetUnit.unitType == BattleType.EUnitType.ePlayer)
		{
			// Passes param unscaled as a fixed heal amount to the player manager or to enemy 0.
			m_Battle.m_PlayerManager.AddHealFix(target.traitData.param);
		}
		else
		{
			BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
			if (enemy != null) enemy.AddHealFix(target.traitData.param);
		}
		return true;
	}
	protected bool Job013(TraitTarget target)
	{
		//ターゲットのHPMaxの定率で回復
		BattleType.PresentData targetpresent = target.targetUnit.m_Present;
		if (target.targetUnit.unitType == BattleType.EUnitType.ePlayer)
		{
			// Heal of HpMax * param / 10000, truncated to int; HpMax 30000 with param 1000 heals
			// 3000.
			m_Battle.m_PlayerManager.AddHealFix((int)((float)targetpresent.m_HpMax * (float)target.traitData.param / 10000.0f));
		}
		else
		{
			BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
			if (enemy != null) enemy.AddHealFix((int)((float)targetpresent.m_HpMax * (float)target.traitData.param / 10000.0f));
		}
		return true;
	}
	protected bool Job015(TraitTarget target)
	{
		//自分の残りHPの一定割合をダメージとして与える
		BattleType.PresentData targetpresent = target.targetUnit.m_Present;
		// Amount is the target's current HP times param / 10000, truncated; it is added as healing
		// on the target's side and shown as a damage popup on the opposing side.
		int hp = (int)((float)targetpresent.m_Hp * (float)target.traitData.param / 10000.0f);
		if (target.targetUnit.unitType == BattleType.EUnitType.ePlayer)
		{
			m_Battle.m_PlayerManager.AddHealFix(hp);//回復力に加算
			BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
			if (enemy != null) enemy.SetDamagePopup(target.targetUnit.m_Present.m_Attribute, hp);//ダメージポップアップ
		}
		else
		{
			BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
			if (enemy != null) enemy.AddHealFix(hp);//回復力に加算
			m_Battle.m_PlayerManager.SetDamagePopup(hp, true);//ダメージポップアップ
		}
		return true;
	}
	protected bool Job016(TraitTarget target)
	{
		//プレイヤに固定値＋
		if (target.targetUnit.unitType == BattleType.EUnitType.ePlayer)
		{
			// Only player targets are affected; param is passed unscaled to SetHealFix.
			m_Battle.m_PlayerManager.SetHealFix(target.traitData.param);
		}
		return true;
	}
	protected bool Job021(TraitTarget target)
	{
		// Additive buff jobs 21 to 25 add param unscaled to one stat in the buff array of the
		// target's TraitResult.
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eAddAttack, target.targetMemberNo, target.traitData.param);
		return true;
	}
	protected bool Job022(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eAddDefense, target.targetMemberNo, target.traitData.param);
		return true;
	}
	protected bool Job023(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eAddHeal, target.targetMemberNo, target.traitData.param);
		return true;
	}
	protected bool Job024(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eAddSpeed, target.targetMemberNo, target.traitData.param);
		// Flags the target for speed recalculation after a speed change; the other speed jobs and
		// Clear and ClearBuff set the same flag.
		present.m_SpeedCalcEnable = true;
		return true;
	}
	protected bool Job025(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eAddLuck, target.targetMemberNo, target.traitData.param);
		return true;
	}
	protected bool Job026(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		// Adds the same unscaled param to all five additive stats.
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eAddAttack, target.targetMemberNo, target.traitData.param);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eAddDefense, target.targetMemberNo, target.traitData.param);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eAddHeal, target.targetMemberNo, target.traitData.param);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eAddSpeed, target.targetMemberNo, target.traitData.param);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eAddLuck, target.targetMemberNo, target.traitData.param);
		return true;
	}
	protected bool Job031(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		// Multiplicative buff jobs 31 to 35 convert param to a factor, so 15000 becomes 1.5 and is
		// stored as +0.5 on top of the neutral 1.
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eMulAttack, target.targetMemberNo, target.traitData.param / 10000.0f);
		return true;
	}
	protected bool Job032(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eMulDefense, target.targetMemberNo, target.traitData.param / 10000.0f);
		return true;
	}
	protected bool Job033(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eMulHeal, target.targetMemberNo, target.traitData.param / 10000.0f);
		return true;
	}
	protected bool Job034(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eMulSpeed, target.targetMemberNo, target.traitData.param / 10000.0f);
		present.m_SpeedCalcEnable = true;
		return true;
	}
	protected bool Job035(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eMulLuck, target.targetMemberNo, target.traitData.param / 10000.0f);
		return true;
	}
	protected bool Job036(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		// Applies one factor to all five multiplicative stats, for example param 11000 adds 0.1 to
		// each.
		float value = target.traitData.param / 10000.0f;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eMulAttack, target.targetMemberNo, value);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eMulDefense, target.targetMemberNo, value);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eMulHeal, target.targetMemberNo, value);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eMulSpeed, target.targetMemberNo, value);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eMulLuck, target.targetMemberNo, value);
		return true;
	}
	protected bool Job041(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		// Energy drop factor of param / 10000 in the buff array.
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eBuff, EKind.eMulEnergy, target.targetMemberNo, target.traitData.param / 10000.0f);
		return true;
	}
	protected bool Job051(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		// Debuff jobs 51 to 55 store the negated param in the debuff array, so param 200 subtracts
		// 200 from the stat's additive total.
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eAddAttack, target.targetMemberNo, -target.traitData.param);
		return true;
	}
	protected bool Job052(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eAddDefense, target.targetMemberNo, -target.traitData.param);
		return true;
	}
	protected bool Job053(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eAddHeal, target.targetMemberNo, -target.traitData.param);
		return true;
	}
	protected bool Job054(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eAddSpeed, target.targetMemberNo, -target.traitData.param);
		present.m_SpeedCalcEnable = true;
		return true;
	}
	protected bool Job055(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eAddLuck, target.targetMemberNo, -target.traitData.param);
		return true;
	}
	protected bool Job056(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		// Negated param applied to all five additive stats in the debuff array.
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eAddAttack, target.targetMemberNo, -target.traitData.param);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eAddDefense, target.targetMemberNo, -target.traitData.param);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eAddHeal, target.targetMemberNo, -target.traitData.param);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eAddSpeed, target.targetMemberNo, -target.traitData.param);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eAddLuck, target.targetMemberNo, -target.traitData.param);
		present.m_SpeedCalcEnable = true;
		return true;
	}
	protected bool Job061(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		// Debuff multipliers store the reciprocal of param / 10000: param 5000 gives 2.0, stored
		// as +1.0 over the neutral 1, and param 20000 gives 0.5, stored as -0.5.
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eMulAttack, target.targetMemberNo, 1 / (target.traitData.param / 10000.0f));
		return true;
	}
	protected bool Job062(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eMulDefense, target.targetMemberNo, 1 / (target.traitData.param / 10000.0f));
		return true;
	}
	protected bool Job063(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eMulHeal, target.targetMemberNo, 1 / (target.traitData.param / 10000.0f));
		return true;
	}
	protected bool Job064(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eMulSpeed, target.targetMemberNo, 1 / (target.traitData.param / 10000.0f));
		present.m_SpeedCalcEnable = true;
		return true;
	}
	protected bool Job065(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eMulLuck, target.targetMemberNo, 1 / (target.traitData.param / 10000.0f));
		return true;
	}
	protected bool Job066(TraitTarget target)
	{
		BattleType.PresentData present = target.targetUnit.m_Present;
		// One reciprocal factor shared by all five multiplicative stats; param 0 makes it
		// infinite.
		float value = 1 / (target.traitData.param / 10000.0f);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eMulAttack, target.targetMemberNo, value);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eMulDefense, target.targetMemberNo, value);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eMulHeal, target.targetMemberNo, value);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eMulSpeed, target.targetMemberNo, value);
		present.m_TraitResult.SetParam(target.skillKind, EEffect.eDBuff, EKind.eMulLuck, target.targetMemberNo, value);
		present.m_SpeedCalcEnable = true;
		return true;
	}
	protected bool Job081(TraitTarget target)
	{
		// Duration comes from traitData.time, not param, in 10000ths of a second; only player
		// targets get the invulnerability timer, keyed by attack_id.
		float val = target.traitData.time / 10000.0f;
		if (target.targetUnit.unitType == BattleType.EUnitType.ePlayer)
		{
			//ダメージ無敵
			m_Battle.m_PlayerManager.SetNonDamageTimer(target.attack_id, val);
		}
		return true;
	}
	protected bool Job082(TraitTarget target)
	{
		// Like Job081 with param passed as the attribute filter.
		float val = target.traitData.time / 10000.0f;
		if (target.targetUnit.unitType == BattleType.EUnitType.ePlayer)
		{
			//ダメージ無敵（属性）
			m_Battle.m_PlayerManager.SetNonDamageTimerAttr(target.attack_id, val, target.traitData.param);
		}
		return true;
	}
	protected bool Job083(TraitTarget target)
	{
		// Enables the player's m_NonLineDamageData entry for this attack id for time / 10000
		// seconds.
		float val = target.traitData.time / 10000.0f;
		if (target.targetUnit.unitType == BattleType.EUnitType.ePlayer)
		{
			//ダメージ無敵（特性ごと）
			BattleParamTimeData.SetEnable(target.attack_id, m_Battle.m_PlayerManager.m_Present.m_NonLineDamageData, val, true);
		}
		return true;
	}
	protected bool Job084(TraitTarget target)
	{
		// Attribute-filtered form of Job083, with param passed to SetEnableAttr.
		float val = target.traitData.time / 10000.0f;
		if (target.targetUnit.unitType == BattleType.EUnitType.ePlayer)
		{
			//ダメージ無敵（特性ごと）2
			BattleParamTimeData.SetEnableAttr(target.attack_id, m_Battle.m_PlayerManager.m_Present.m_NonLineDamageData, val, target.traitData.param, true);
		}
		return true;
	}
	protected bool Job091(TraitTarget target)
	{
		// Adds param / 10000 seconds to the battle clock and shows the change at the time display;
		// param 30000 adds 3 seconds and a negative param removes time.
		float fix = target.traitData.param / 10000.0f;
		m_Battle.AddTime(fix);
		m_Battle.m_BattleScene.CreateTimePlusPopup(fix, m_Battle.m_ObjTargetTime.transform);
		return true;
	}
	protected bool Job092(TraitTarget target)
	{
		// Duration again comes from traitData.time.
		float time = target.traitData.time / 10000.0f;
		m_Battle.SetStopTimer(time);
		return true;
	}
	protected bool Job101(TraitTarget target)
	{
		// The energy-grid jobs pass whether the caster is an enemy as the final argument; param
		// and param2 are forwarded unchanged.
		if (target.unit.unitType == BattleType.EUnitType.ePlayer)
		{
			m_Battle.m_Territory.battleGrid.ChangeEnergyScreen(target.traitData.param, target.traitData.param2, false);
		}
		else
		{
			m_Battle.m_Territory.battleGrid.ChangeEnergyScreen(target.traitData.param, target.traitData.param2, true);
		}
		return true;
	}
	protected bool Job102(TraitTarget target)
	{
		// Chooses the rows to change. param -1 with param3 above 1 takes the first param3 rows
		// from a shuffle of rows 0 to 6; param -1 otherwise takes one row from BattleRange(0, 6);
		// any other param is used as the single row. count stays 1 unless param3 was used.
		int count = 1;
		int[] heightITArr = null;
		if (target.traitData.param == -1)
		{
			if (target.traitData.param3 > 1)
			{
				count = target.traitData.param3;
				heightITArr = new int[7];
				for (int i = 0; i < 7; i++)
				{
					heightITArr[i] = i;
				}

				// Shuffling first means the chosen rows are distinct, for example param3 3 might
				// pick rows 4, 0 and 6.
				heightITArr = ShuffleInt(heightITArr);
			}
			else
			{
				heightITArr = new int[1];
				heightITArr[0] = BattleRandom.BattleRange(0, 6);
			}
		}
		else
		{
			heightITArr = new int[1];
			heightITArr[0] = target.traitData.param;
		}
		for (int i = 0; i < count; i++)
		{
			if (target.unit.unitType == BattleType.EUnitType.ePlayer)
			{
				m_Battle.m_Territory.battleGrid.ChangeEnergyScreenHeight(heightITArr[i], target.traitData.param2, false);
			}
			else
			{
				m_Battle.m_Territory.battleGrid.ChangeEnergyScreenHeight(heightITArr[i], target.traitData.param2, true);
			}
		}
		return true;
	}
	protected bool Job103(TraitTarget target)
	{
		if (target.unit.unitType == BattleType.EUnitType.ePlayer)
		{
			m_Battle.m_Territory.battleGrid.ChangeEnergyScreenWidth(target.traitData.param, target.traitData.param2, false);
		}
		else
		{
			m_Battle.m_Territory.battleGrid.ChangeEnergyScreenWidth(target.traitData.param, target.traitData.param2, true);
		}
		return true;
	}
	protected bool Job104(TraitTarget target)
	{
		if (target.unit.unitType == BattleType.EUnitType.ePlayer)
		{
			// Passes the touch area's upper and lower lines as the bounds for the random change.
			m_Battle.m_Territory.battleGrid.ChangeEnergyScreenRandom(target.traitData.param, target.traitData.param2, m_Battle.m_BattleTouch.touchLineUp, m_Battle.m_BattleTouch.touchLineDown, false);
		}
		else
		{
			m_Battle.m_Territory.battleGrid.ChangeEnergyScreenRandom(target.traitData.param, target.traitData.param2, m_Battle.m_BattleTouch.touchLineUp, m_Battle.m_BattleTouch.touchLineDown, true);
		}
		return true;
	}
	protected bool Job105(TraitTarget target)
	{
		if (target.unit.unitType == BattleType.EUnitType.ePlayer)
		{
			// Same as Job104 with param3 also forwarded.
			m_Battle.m_Territory.battleGrid.ChangeEnergyScreenRandom(target.traitData.param, target.traitData.param2, target.traitData.param3, m_Battle.m_BattleTouch.touchLineUp, m_Battle.m_BattleTouch.touchLineDown, false);
		}
		else
		{
			m_Battle.m_Territory.battleGrid.ChangeEnergyScreenRandom(target.traitData.param, target.traitData.param2, target.traitData.param3, m_Battle.m_BattleTouch.touchLineUp, m_Battle.m_BattleTouch.touchLineDown, true);
		}
		return true;
	}
	protected bool Job106(TraitTarget target)
	{
		if (target.unit.unitType == BattleType.EUnitType.ePlayer)
		{
			// Area variant of ChangeEnergyScreen that also receives param3 and the touch bounds.
			m_Battle.m_Territory.battleGrid.ChangeEnergyScreen(target.traitData.param, target.traitData.param2, target.traitData.param3, m_Battle.m_BattleTouch.touchLineUp, m_Battle.m_BattleTouch.touchLineDown, false);
		}
		else
		{
			m_Battle.m_Territory.battleGrid.ChangeEnergyScreen(target.traitData.param, target.traitData.param2, target.traitData.param3, m_Battle.m_BattleTouch.touchLineUp, m_Battle.m_BattleTouch.touchLineDown, true);
		}
		return true;
	}
	protected bool Job107(TraitTarget target)
	{
		// The lower bound is one grid cell below the screen position of the territory's top grid
		// position, while the upper bound stays the touch area's upper line.
		Vector2 topGridPos = m_Battle.m_Territory.battleGrid.GetGridPosToScreen(m_Battle.m_Territory.GetTerritoryTopPotision());
		float lineDown = topGridPos.y + m_Battle.m_Territory.battleGrid.gridSize.y;
		if (target.unit.unitType == BattleType.EUnitType.ePlayer)
		{
			m_Battle.m_Territory.battleGrid.ChangeEnergyScreenWidthRand(target.traitData.param, target.traitData.param2, m_Battle.m_BattleTouch.touchLineUp, lineDown, false);
		}
		else
		{
			m_Battle.m_Territory.battleGrid.ChangeEnergyScreenWidthRand(target.traitData.param, target.traitData.param2, m_Battle.m_BattleTouch.touchLineUp, lineDown, true);
		}
		return true;
	}
	// -----------------------------------------------------------
	// ライン無視ダメージ
	protected bool Job111(TraitTarget target)
	{
		// Lets the player's attacks pass the grid attribute given by param for time / 10000
		// seconds, keyed by attack_id; enemy casters do nothing here.
		float val = target.traitData.time / 10000.0f;
		if (target.unit.unitType == BattleType.EUnitType.ePlayer)
		{
			m_Battle.m_PlayerManager.SetDebrisPass(target.attack_id, (BattleType.EGridAttribute)target.traitData.param, val);
		}
		return true;
	}
	#endregion
	//-----------------------------------------------------------

	public void 	Awake()
	{
		// Entry n is the handler for condition number n, so inserting or removing a line shifts
		// every later condition; keep the positions aligned with ECond.
		m_CndFunc = new CndFunc[] {
			Cnd000,
			Cnd001,
			Cnd002,
			Cnd003,
			Cnd004,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd009,
			Cnd000,
			Cnd011,
			Cnd012,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd021,
			Cnd022,
			Cnd023,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd031,
			Cnd032,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd041,
			Cnd042,
			Cnd043,
			Cnd044,
			Cnd045,
			Cnd046,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd051,
			Cnd052,
			Cnd053,
			Cnd054,
			Cnd055,
			Cnd056,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd061,
			Cnd062,
			Cnd063,
			Cnd064,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
			Cnd000,
		};

		// Entry n is the handler for job number n, with Job000 filling gaps; keep positions
		// aligned with EJob and with the numbers used in trait data.
		m_JobFunc = new JobFunc[] {
			Job000,
			Job001,			//ダメージ割合倍率変更（単体）
			Job002,			//ダメージ固定値加算（単体）
			Job000,
			Job004,			//ターゲットの最大HPの定率でダメージ
			Job005,			//ターゲットの残りHPの定率でダメージ
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job011,			//回復割合倍率変更（単体）
			Job012,			//回復固定値加算（単体）
			Job013,			//ターゲットのHPMaxの定率で回復
			Job000,
			Job015,			//自身の残りHPの定率でダメージ
			Job016,			//プレイヤへ回復固定値
			Job000,
			Job000,
			Job000,
			Job000,
			Job021,			//状態変化・ATK　（単体）
			Job022,			//状態変化・DEF　（単体）
			Job023,			//状態変化・回復　（単体）
			Job024,			//状態変化・回転速度　（単体）
			Job025,			//状態変化・運　（単体）
			Job026,			//状態変化・全て　（単体）
			Job000,
			Job000,
			Job000,
			Job000,
			Job031,			//状態変化・ATK　倍率（単体）
			Job032,			//状態変化・DEF　倍率（単体）
			Job033,			//状態変化・回復　倍率（単体）
			Job034,			//状態変化・回転速度　倍率（単体）
			Job035,			//状態変化・運　倍率（単体）
			Job036,			//状態変化・全て　倍率（単体）
			Job000,
			Job000,
			Job000,
			Job000,
			Job041,			//状態変化・エナジードロップ倍率（上昇）
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job051,			//状態変更・ATK　減算（単体）
			Job052,			//状態変更・DEF　減算（単体）
			Job053,			//状態変更・回復　減算（単体）
			Job054,			//状態変更・回転速度　減算（単体）
			Job055,			//状態変更・運　減算（単体）
			Job056,			//状態変更・全て　減算（単体）
			Job000,
			Job000,
			Job000,
			Job000,
			Job061,			//状態変化・ATK　倍率（減少）（単体）
			Job062,			//状態変化・DEF　倍率（減少）（単体）
			Job063,			//状態変化・回復　倍率（減少）（単体）
			Job064,			//状態変化・回転速度　倍率（減少）（単体）
			Job065,			//状態変化・運　倍率（減少）（単体）
			Job066,			//状態変化・全て　倍率（減少）（単体）
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job081,			//ダメージ無敵
			Job082,			//ダメージ無敵（属性）
			Job083,			//ダメージ無敵（特性ごと）
			Job084,			//ダメージ無敵（特性ごと2）
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job091,			//残り時間　変更（増減算）
			Job092,			//時間停止
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job101,			//エネルギー変換
			Job102,			//エネルギー変換列
			Job103,			//エネルギー変換列ランダム
			Job104,			//エネルギー変換ランダム
			Job105,			//エネルギー変換ランダム
			Job106,			//エネルギー変換エリア
			Job107,			//エネルギー変換ランダム列
			Job000,
			Job000,
			Job000,
			Job111,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
			Job000,
		};
	}

	/// <summary>
	/// Replaces the registered traits; Dictionary.Add throws if two records share a trait_id.
	/// Existing entries in m_TargetList are left untouched.
	/// </summary>
	public void SetData(BattleManager battle, BattleUnit unit, TraitInfo[] traitInfoList)
	{
		m_Battle = battle;
		m_Unit = unit;
		m_TraitInfo.Clear();
		if (traitInfoList != null)
		{
			for (int i = 0; i < traitInfoList.Length; i++)
			{
				m_TraitInfo.Add(traitInfoList[i].trait_id, traitInfoList[i]);
			}
		}
	}

	//-----------------------------------------------------------
	public bool RunCheck(int trait_id, ESkillKind skillKind)
	{
		// Reports whether a buff, debuff or eEtc entry for this trait and skill kind is still
		// live; damage and heal entries are not counted.
		foreach (TraitTarget tt in m_TargetList)
		{
			if (tt.trait_id == trait_id
			 && tt.skillKind == skillKind
			 && (tt.effectType == EEffect.eBuff || tt.effectType == EEffect.eDBuff || tt.effectType == EEffect.eEtc))
			{
				return true;
			}
		}
		return false;
	}

	public void Clear()
	{
		// Empties the entry list and flags the unit for speed recalculation, but leaves the
		// TraitResult totals as they are; ClearBuff resets those.
		if (m_Unit != null)
		{
			BattleType.PresentData present = m_Unit.m_Present;
			present.m_SpeedCalcEnable = true;
		}
		m_TargetList.Clear();
	}

	public List<TraitTarget> GetTargetListData()
	{
		// Returns the live list itself, so changes by the caller affect this manager.
		return m_TargetList;
	}
	public void CreateTargetListData(List<TraitTarget> list)
	{
		// Replaces the contents with the given entries; the TraitTarget objects are shared, not
		// copied.
		m_TargetList.Clear();
		m_TargetList.AddRange(list);
	}

	public List<TraitTarget> Check(int trait_id, ESkillKind skillKind, int no, int attackId, int[] energyNums)
	{
		// The context is stored before the trait lookup, so the condition functions see this
		// call's member, attack id and energy counts even for rows filtered out.
		m_AttackId = attackId;
		m_SkillKind = skillKind;
		m_MemberNo = no;
		m_EnergyNums = energyNums;

		List<TraitTarget> ttl = new List<TraitTarget>();
		// An unknown trait_id yields an empty list and adds nothing.
		if (!m_TraitInfo.ContainsKey(trait_id)) return ttl;

		m_TraitId = trait_id;

		TraitInfo ti = m_TraitInfo[trait_id];
		if (ti.datas != null)
		{
			foreach (TraitData td in ti.datas)
			{
				// Rows whose judges fail are skipped entirely; the rest are expanded into targets
				// and filtered by their conditions, and all survivors from every row are collected
				// in order.
				if (CheckJudge(td) == false)
				{
					continue;
				}

				List<TraitTarget> target_list = CheckWho(td);
				ttl.AddRange(CheckCond(td, target_list));
			}
		}

		// Leader skills are deduplicated against live entries: damage entries need a real attack
		// id and are dropped only if an equal entry with the same attack id exists, while other
		// effects are dropped if an equal entry exists under any attack id.
		if (skillKind == ESkillKind.eLeader)
		{
			List<TraitTarget> finish_ttl = new List<TraitTarget>();
			foreach (TraitTarget tt in ttl)
			{
				if (tt.effectType == EEffect.eDirectDamage)
				{
					if (attackId != -1)
					{
						if (!CheckTarget(m_TargetList, tt, true))
						{
							finish_ttl.Add(tt);
						}
					}
				}
				else
				{
					if (!CheckTarget(m_TargetList, tt, false))
					{
						finish_ttl.Add(tt);
					}
				}
			}
			ttl = finish_ttl;
		}

		// Stored entries become the input for the Calc methods and LateUpdate; the same list is
		// returned to the caller.
		m_TargetList.AddRange(ttl);

		return ttl;
	}
	/// <summary>
	/// Entries are equal when all listed fields match; TraitData and units are compared by
	/// reference, and attack_id only counts when attackIdEnable is true.
	/// </summary>
	private bool CheckTarget(List<TraitTarget> targetList, TraitTarget target, bool attackIdEnable)
	{
		foreach (TraitTarget tt in targetList)
		{
			if (tt.trait_id == target.trait_id
				&& tt.skillKind == target.skillKind
				&& tt.unit_type == target.unit_type
				&& tt.targetMemberNo == target.targetMemberNo
				&& tt.targetUnit == target.targetUnit
				&& tt.traitData == target.traitData
				&& tt.effectType == target.effectType
				&& tt.memberNo == target.memberNo
				&& tt.effectAttackEnable == target.effectAttackEnable
				&& tt.effectHealEnable == target.effectHealEnable)
			{
				if (!attackIdEnable || (tt.attack_id == target.attack_id))
				{
					return true;
				}
			}
		}
		return false;
	}
	public bool CheckJudge(TraitData data)
	{
		// No judges means the row always applies.
		if (data.judges_no == null || data.judges_no.Length <= 0) return true;

		List<TraitTarget> list =  new List<TraitTarget>();
		// Judges run against a single probe entry aimed at enemy 0, so target-based conditions
		// test that enemy.
		list.Add(new TraitTarget(m_TraitId, m_AttackId, m_SkillKind, BattleType.EUnitType.eEnemy, -1, m_Battle.m_EnemyManager.GetEnemy(0), data, m_Battle.battleTime, m_MemberNo, m_Unit));

		bool f = true;
		// Every pair is evaluated even after one fails, and all must pass; a random judge such as
		// 9 therefore always rolls once.
		for (int i = 0; i + 1 < data.judges_no.Length; i += 2)
		{
			int cond_no = data.judges_no[i    ];
			int param   = data.judges_no[i + 1];
			if (m_CndFunc[cond_no](null, list, param) == false)
			{
				f = false;
			}
		}

		return f;
	}
	/// <summary>
	/// Builds one candidate per receiver; rows with eNon produce none, so their conditions have
	/// nothing to keep.
	/// </summary>
	public List<TraitTarget> CheckWho(TraitData data)
	{
		List<TraitTarget> target_list = new List<TraitTarget>();

		switch ((ETarget)data.target_no)
		{
			case ETarget.eNon:
				break;
			case ETarget.ePlayer:
			case ETarget.ePlayerAll:
				// Player targets use the player manager as targetUnit with one entry per non-null
				// member slot.
				for (int i = 0; i < m_Battle.m_PlayerManager.unitList.Length; i++)
				{
					if (m_Battle.m_PlayerManager.unitList[i] != null)
					{
						target_list.Add(new TraitTarget(m_TraitId, m_AttackId, m_SkillKind, BattleType.EUnitType.ePlayer, i, m_Battle.m_PlayerManager, data, m_Battle.battleTime, m_MemberNo, m_Unit));
					}
				}
				break;
			case ETarget.eEnemy:
				// The single-enemy case always uses enemy 0 with member number -1, which makes
				// TraitResult writes reach every member slot.
				target_list.Add(new TraitTarget(m_TraitId, m_AttackId, m_SkillKind, BattleType.EUnitType.eEnemy, -1, m_Battle.m_EnemyManager.GetEnemy(0), data, m_Battle.battleTime, m_MemberNo, m_Unit));
				break;
			case ETarget.eEnemyAll:
				{
					int num = m_Battle.m_EnemyManager.GetEnemyNum();
					for (int i = 0; i < num; i++)
					{
						target_list.Add(new TraitTarget(m_TraitId, m_AttackId, m_SkillKind, BattleType.EUnitType.eEnemy, i, m_Battle.m_EnemyManager.GetEnemy(i), data, m_Battle.battleTime, m_MemberNo, m_Unit));
					}
				}
				break;
			case ETarget.eMyself:
				// Targets the caster, keeping its own unit type and member number.
				target_list.Add(new TraitTarget(m_TraitId, m_AttackId, m_SkillKind, m_Unit.unitType, m_MemberNo, m_Unit, data, m_Battle.battleTime, m_MemberNo, m_Unit));
				break;
		}
		return target_list;
	}
	public List<TraitTarget> CheckCond(TraitData data, List<TraitTarget> targetList)
	{
		// Without conditions every candidate is kept as is.
		if (data.conds_no == null || data.conds_no.Length <= 0) return targetList;

		// 条件を満たしているかのフィルター
		List<TraitTarget> cond_list = new List<TraitTarget>();
		// Pairs are combined as OR: each passing condition appends its matches, so a candidate
		// accepted by two conditions appears twice, and a row with one leftover number keeps
		// nothing.
		for (int i = 0; i + 1 < data.conds_no.Length; i += 2)
		{
			int cond_no = data.conds_no[i    ];
			int param   = data.conds_no[i + 1];
			m_CndFunc[cond_no](cond_list, targetList, param);
		}
		return cond_list;
	}

	public void ClearSkill(ESkillKind skillKind)
	{
		// Both overloads walk backwards so RemoveAt does not skip the next entry.
		for (int i = m_TargetList.Count - 1; i >= 0; i--)
		{
			TraitTarget target = m_TargetList[i];
			if (target.skillKind == skillKind)
			{
				m_TargetList.RemoveAt(i);
			}
		}
	}

	public void ClearSkill(ESkillKind skillKind, int traitId)
	{
		for (int i = m_TargetList.Count - 1; i >= 0; i--)
		{
			TraitTarget target = m_TargetList[i];
			if (target.skillKind == skillKind && target.trait_id == traitId)
			{
				m_TargetList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Resets one skill kind's totals on the player and every non-null enemy and flags them for
	/// speed recalculation; CalcBuff must follow to restore effects that are still live.
	/// </summary>
	public void ClearBuff(ESkillKind skillKind)
	{
		// プレイヤに対してバフの値を初期化
		m_Battle.m_PlayerManager.m_Present.m_TraitResult.Clear(skillKind);

		m_Battle.m_PlayerManager.m_Present.m_SpeedCalcEnable = true;


		for (int i = 0; i < m_Battle.m_EnemyManager.GetEnemyNum(); i++)
		{
			BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(i);
			if (enemy != null)
			{
				enemy.m_Present.m_TraitResult.Clear(skillKind);
				enemy.m_Present.m_SpeedCalcEnable = true;
			}
		}
	}
	/// <summary>
	/// Runs the job of each buff or eEtc entry of this skill kind; because SetParam accumulates,
	/// call this once after ClearBuff. For untimed entries it also counts a use: attack effects
	/// only when countEnable is set and the entry targets the given unit and member, heal effects
	/// only when countHealEnable is set, and any other effect on every call.
	/// </summary>
	public void CalcBuff(ESkillKind skillKind, bool countEnable, bool countHealEnable, BattleUnit unit = null, int no = 0)
	{
		foreach (TraitTarget target in m_TargetList)
		{
			if (target.skillKind == skillKind)
			{
				if (target.effectType == EEffect.eBuff || target.effectType == EEffect.eEtc)
				{
					// 計算
					m_JobFunc[target.traitData.job_no](target);

					if (target.traitData.time == 0)
					{
						if (target.effectAttackEnable)
						{
							if (countEnable && target.targetUnit == unit && target.targetMemberNo == no)
							{
								target.count++;
							}
						}
						else if (target.effectHealEnable)
						{
							if (countHealEnable)
							{
								target.count++;
							}
						}
						else
						{
							target.count++;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies damage entries matching the fired bullet, walking backwards because matched normal
	/// and leader entries are removed after one use.
	/// </summary>
	public void CalcDirectDamage(BattleBullet bullet)
	{
		// 敵とプレイヤー両方調査
		for (int i = m_TargetList.Count - 1; i >= 0; i--)
		{
			TraitTarget target = m_TargetList[i];
			if (target.effectType == EEffect.eDirectDamage)
			{
				switch (target.skillKind)
				{
					case ESkillKind.eNormal:
						// Normal skills must match the attack id; enemy-type targets also need the
						// bullet's trait id, while player-type targets need the bullet's member
						// and that member's normal skill trait.
						if (bullet.status.m_AttackId == target.attack_id)
						{
							if (target.unit_type == BattleType.EUnitType.eEnemy)
							{
								if (bullet.status.m_TraitId == target.trait_id)
								{
									m_JobFunc[target.traitData.job_no](target);
									m_TargetList.RemoveAt(i);
								}
							}
							else
							{
								if (target.targetMemberNo == bullet.status.m_No)
								{
									if (bullet.status.m_Unit.unitList != null && bullet.status.m_Unit.unitList[bullet.status.m_No] != null)
									{
										SkillData skillData = bullet.status.m_Unit.unitList[bullet.status.m_No].NormalSkillData;

										if (skillData != null)
										{
											if (skillData.LevelMaster.trait_id == target.trait_id)
											{
												m_JobFunc[target.traitData.job_no](target);
												m_TargetList.RemoveAt(i);
											}
										}
										else
										{
											DWDebug.Log("スキル効果：ダメージの処理がおかしいです = " + target.trait_id);
										}
									}
									else
									{
										DWDebug.Log("スキル効果：ダメージの処理(キャラが存在しません。) = " + target.trait_id);
									}
								}
							}
						}
						break;
					case ESkillKind.eLeader:
						// Leader skills look up the skill through target.memberNo, the caster,
						// rather than the bullet's member number.
						if (bullet.status.m_AttackId == target.attack_id)
						{
							if (target.unit_type == BattleType.EUnitType.eEnemy)
							{
								m_JobFunc[target.traitData.job_no](target);
								m_TargetList.RemoveAt(i);
							}
							else
							{
								if (target.targetMemberNo == bullet.status.m_No)
								{
									if (bullet.status.m_Unit.unitList != null && bullet.status.m_Unit.unitList[target.memberNo] != null)
									{
										SkillData skillData = bullet.status.m_Unit.unitList[target.memberNo].LeaderSkillData;
										if (skillData != null)
										{
											if (skillData.LevelMaster.trait_id == target.trait_id)
											{
												m_JobFunc[target.traitData.job_no](target);
												m_TargetList.RemoveAt(i);
											}
										}
										else
										{
											DWDebug.Log("リーダースキル効果：ダメージの処理がおかしいです。:発動者 = " + target.memberNo + " : trait_id = " + target.trait_id);
										}
									}
									else
									{
										DWDebug.Log("リーダースキル効果：ダメージの処理(キャラが存在しません。):発動者 = " + target.memberNo + " : trait_id = " + target.trait_id);
									}
								}
							}
						}
						break;
					case ESkillKind.eEnemy:
						// Enemy skill entries run whenever the bullet carries their trait id and
						// stay in the list.
						if (bullet.status.m_TraitId == target.trait_id)
						{
							m_JobFunc[target.traitData.job_no](target);
						}
						break;
				}
			}
		}
	}
	/// <summary>
	/// Runs heal entries for one attack; one-shot heals, with no time or no count, are removed at
	/// once, while periodic ones stay for LateUpdate.
	/// </summary>
	public void CalcDirectHeal( int attack_id )
	{
		// 敵とプレイヤー両方調査
		for (int i = m_TargetList.Count - 1; i >= 0; i--)
		{
			TraitTarget target = m_TargetList[i];
			if (target.effectType == EEffect.eDirectHeal && target.attack_id == attack_id)
			{
				m_JobFunc[target.traitData.job_no](target);

				if (target.traitData.time <= 0 || target.traitData.num <= 0)
				{
					m_TargetList.RemoveAt(i);
				}
			}
		}
	}
	/// <summary>
	/// Returns the most recently added match first, since the scan runs from the end; player-side
	/// matches use the bullet member's normal skill trait, and null means no match.
	/// </summary>
	public TraitData SerchTraitWithBullet(BattleBullet bullet)
	{
		// 敵とプレイヤー両方調査
		for (int i = m_TargetList.Count - 1; i >= 0; i--)
		{
			TraitTarget target = m_TargetList[i];
			if (target.unit_type == BattleType.EUnitType.eEnemy)
			{
				if (bullet.status.m_TraitId == target.trait_id)
				{
					return target.traitData;
				}
			}
			else
			{
				if (bullet.status.m_Unit.unitList != null && bullet.status.m_Unit.unitList[bullet.status.m_No] != null)
				{
					SkillData skillData = bullet.status.m_Unit.unitList[bullet.status.m_No].NormalSkillData;
					if (skillData != null)
					{
						if (skillData.LevelMaster.trait_id == target.trait_id)
						{
							return target.traitData;
						}
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Expires entries each frame and rebuilds totals for the skill kinds that changed. All
	/// affected kinds are cleared before any are recalculated so no rebuilt value is reset again.
	/// </summary>
	public void LateUpdate()
	{
		bool playerFlag = false;
		bool unitFlag = false;
		bool enemyFlag = false;

		for (int i = m_TargetList.Count - 1; i >= 0; i--)
		{
			TraitTarget target = m_TargetList[i];
			if (target.effectType == EEffect.eBuff || target.effectType == EEffect.eEtc)
			{
				if (target.traitData.time > 0)
				{
					// A timed entry expires once its period has passed: time 50000 started at 12.0
					// ends when battleTime exceeds 17.0.
					if (target.timeStart + target.traitData.time / 10000.0f < m_Battle.battleTime)
					{
						target.count++;

						if (target.skillKind == ESkillKind.eEnemy)
						{
							enemyFlag = true;
						}
						else if (target.skillKind == ESkillKind.eNormal)
						{
							playerFlag = true;
						}
						// Leader entries end after one period regardless of num; others restart
						// the period until count reaches num, so num 3 gives three periods.
						if (target.skillKind == ESkillKind.eLeader)
						{
							m_TargetList.RemoveAt(i);
							unitFlag = true;
						}
						else if (target.count < target.traitData.num)
						{
							target.timeStart = m_Battle.battleTime;
						}
						else
						{

							m_TargetList.RemoveAt(i);
						}
					}
				}
				else if (target.traitData.time == 0 && target.traitData.num != 0)
				{
					// Untimed counted entries end once CalcBuff has counted num uses; time 0 with
					// num 0 stays until cleared elsewhere.
					if (target.count >= target.traitData.num)
					{
						m_TargetList.RemoveAt(i);

						if (target.skillKind == ESkillKind.eEnemy)
						{
							enemyFlag = true;
						}
						else if (target.skillKind == ESkillKind.eNormal)
						{
							playerFlag = true;
						}
						else if (target.skillKind == ESkillKind.eLeader)
						{
							unitFlag = true;
						}
					}
				}
			}
			else if (target.effectType == EEffect.eDirectHeal)
			{
				// Periodic heals re-run their job at each period boundary while count is below
				// num; the first application comes from CalcDirectHeal.
				if (target.traitData.time > 0)
				{
					if (target.timeStart + target.traitData.time / 10000.0f < m_Battle.battleTime)
					{
						target.count++;

						if (target.count < target.traitData.num)
						{
							target.timeStart = m_Battle.battleTime;

							// 計算
							m_JobFunc[target.traitData.job_no](target);
						}
						else
						{

							m_TargetList.RemoveAt(i);
						}
					}
				}
				else
				{
					// Heals without a duration are dropped on the first LateUpdate.
					m_TargetList.RemoveAt(i);
				}
			}
		}

		// Recalculation passes false for both counting flags, so rebuilding does not consume uses
		// of untimed entries, except effects without either flag, which CalcBuff always counts.
		if (playerFlag)
		{
			ClearBuff(ESkillKind.eNormal);
		}
		if (unitFlag)
		{
			ClearBuff(ESkillKind.eLeader);
		}
		if (enemyFlag)
		{
			ClearBuff(ESkillKind.eEnemy);
		}

		if (playerFlag)
		{
			CalcBuff(ESkillKind.eNormal, false, false);
		}
		if (unitFlag)
		{
			CalcBuff(ESkillKind.eLeader, false, false);
		}
		if (enemyFlag)
		{
			CalcBuff(ESkillKind.eEnemy, false, false);
		}
	}

	/// <summary>
	/// Shuffles the array in place from the end, swapping each slot with one chosen by
	/// BattleRandom.BattleRange, and returns the same array.
	/// </summary>
	int[] ShuffleInt(int[] ary)
	{
		int length = ary.Length;

		while (length > 1)
		{
			length--;
			int num = BattleRandom.BattleRange(0, length + 1);

			// 要素swap
			int tmp = ary[num];
			ary[num] = ary[length];
			ary[length] = tmp;
		}
		return ary;
	}
}
