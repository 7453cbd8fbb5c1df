using UnityEngine;

namespace AI
{
	/// <summary>
	/// Runs an AI file for the battle's enemy. Each frame Run lets the highest act of the action's
	/// strategy whose judge passes take over (one running job list is only taken over by a higher
	/// priority), then runs jobs from action.jobIndex along jobNext until one waits or jumps. A
	/// list that ends returns to the last point queued by AddJobReturn, or leaves the action idle.
	/// Parameters marked in condCmds/jobCmds are variable numbers, replaced by action.values.
	/// Conditions: 0 always; 1 values[p1] against p2 by p3 (0 ==, 1 !=, 2 &lt;, 3 &lt;=, 4 &gt;,
	/// 5 &gt;=); 2 a p1 percent chance; 3 enemy HP at or under p1/10000 of max; 4 battle time at
	/// or past p1/10000 s; 5 player within p1 of the enemy; 6 player inside the rect p1,p2 (corner)
	/// p3,p4 (size); 7 the enemy not moving. condAndOr joins a condition to the next: 0 and, 1 or.
	/// </summary>
	public class AIControl
	{
		private AIInfo m_Info;
		private AIJobFunc m_JobFunc = new AIJobFunc();
		private BattleManager m_Battle = null;
		private AICtrlAction m_Present = null;

		public AIControl(AIInfo info)
		{
			m_Info = info;
		}

		public void SetData(BattleManager battle)
		{
			m_Battle = battle;
			m_JobFunc.SetData(this, m_Info, battle);
		}

		/// <summary>
		/// A new action for the strategy whose ID is given.
		/// </summary>
		public AICtrlAction Create(int id)
		{
			return new AICtrlAction(id);
		}

		public void Run(AICtrlAction action)
		{
			if (action == null || m_Battle == null || m_Info.jobs == null)
			{
				return;
			}
			if (action.transCtrl == null)
			{
				BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
				if (enemy == null)
				{
					return;
				}
				action.transCtrl = enemy.m_TransCtrl;
			}
			m_Present = action;
			SelectAct(action);

			// A list that loops without waiting stops for this frame after one pass.
			int steps = m_Info.jobs.Length;
			while (0 <= action.jobIndex && 0 < steps--)
			{
				int index = action.jobIndex;
				if (m_Info.jobs.Length <= index)
				{
					action.jobIndex = -1;
				}
				else
				{
					AIJobData job = GetJob(index);
					if (m_JobFunc.Run(job, action))
					{
						break;
					}
					if (action.jobIndex == index)
					{
						action.jobIndex = job.jobNext;
					}
				}
				if (action.jobIndex < 0)
				{
					EndJob(action);
				}
			}
		}

		public bool CheckJudgeInfo(int judgeIndex)
		{
			if (m_Info.judgeInfos == null || judgeIndex < 0 || m_Info.judgeInfos.Length <= judgeIndex)
			{
				return false;
			}
			AIJudgeInfo judge = m_Info.judgeInfos[judgeIndex];
			bool result = true;
			int andOr = 0;
			for (int i = 0; i < judge.condNum; i++)
			{
				int index = judge.condIndex + i;
				if (m_Info.conds == null || m_Info.conds.Length <= index)
				{
					return false;
				}
				AIConditionData cond = m_Info.conds[index];
				bool check = CheckCondition(cond, index);
				result = (i == 0) ? check : (andOr == 1 ? result || check : result && check);
				andOr = cond.condAndOr;
			}
			return result;
		}

		/// <summary>
		/// Jumps the action to the job at jobIndex; a negative index ends its list.
		/// </summary>
		public void JobRun(int jobIndex, AICtrlAction action)
		{
			action.jobIndex = jobIndex;
			action.Clear();
		}

		/// <summary>
		/// Queues a point the running action goes back to when its list ends.
		/// </summary>
		public void AddJobReturn(int jobIndex, int priority)
		{
			if (m_Present != null && 0 <= jobIndex)
			{
				m_Present.jobReturnList.Add(new JobReturnData(jobIndex, priority));
			}
		}

		private void SelectAct(AICtrlAction action)
		{
			if (m_Info.strategyInfos == null || m_Info.actInfos == null)
			{
				return;
			}
			AIStrategyInfo strategy = System.Array.Find(m_Info.strategyInfos, s => s.ID == action.id);
			if (strategy == null)
			{
				return;
			}
			AIActInfo select = null;
			for (int i = strategy.actIndex; i < strategy.actIndex + strategy.actNum && i < m_Info.actInfos.Length; i++)
			{
				AIActInfo act = m_Info.actInfos[i];
				if ((action.jobIndex < 0 || action.priority < act.priority)
					&& (select == null || select.priority < act.priority)
					&& CheckJudgeInfo(act.judgeIndex))
				{
					select = act;
				}
			}
			if (select == null)
			{
				return;
			}
			// The list taken over is kept for Job009, which can queue a return to it.
			action.nextEnable = (0 <= action.jobIndex);
			action.oldJobReturnData = new JobReturnData(action.jobIndex, action.priority);
			action.mode = action.nextEnable ? EMode.ePriority : EMode.eNormal;
			action.priority = select.priority;
			JobRun(select.jobIndex, action);
		}

		private void EndJob(AICtrlAction action)
		{
			int last = action.jobReturnList.Count - 1;
			if (0 <= last)
			{
				JobReturnData ret = action.jobReturnList[last];
				action.jobReturnList.RemoveAt(last);
				action.priority = ret.priority;
				JobRun(ret.jobIndex, action);
				return;
			}
			action.jobIndex = -1;
			action.priority = 0;
			action.nextEnable = false;
			action.mode = EMode.eNormal;
		}

		private int Value(int no)
		{
			return (0 <= no && no < m_Present.values.Length) ? m_Present.values[no] : 0;
		}

		private AIJobData GetJob(int index)
		{
			AIJobData job = m_Info.jobs[index];
			if (m_Info.jobCmds == null || m_Info.jobCmds.Length <= index)
			{
				return job;
			}
			AIJobCommandData cmd = m_Info.jobCmds[index];
			AIJobData copy = new AIJobData();
			copy.Copy(job);
			if (cmd.jobParam1Type) copy.jobParam1 = Value(job.jobParam1);
			if (cmd.jobParam2Type) copy.jobParam2 = Value(job.jobParam2);
			if (cmd.jobParam3Type) copy.jobParam3 = Value(job.jobParam3);
			if (cmd.jobParam4Type) copy.jobParam4 = Value(job.jobParam4);
			return copy;
		}

		private bool CheckCondition(AIConditionData cond, int index)
		{
			int p1 = cond.condParam1, p2 = cond.condParam2, p3 = cond.condParam3, p4 = cond.condParam4;
			if (m_Info.condCmds != null && index < m_Info.condCmds.Length)
			{
				AIConditionCommandData cmd = m_Info.condCmds[index];
				if (cmd.condParam1Type) p1 = Value(p1);
				if (cmd.condParam2Type) p2 = Value(p2);
				if (cmd.condParam3Type) p3 = Value(p3);
				if (cmd.condParam4Type) p4 = Value(p4);
			}
			BattleEnemy enemy = m_Battle.m_EnemyManager.GetEnemy(0);
			switch (cond.condNo)
			{
			case 0:
				return true;
			case 1:
				return Compare(Value(p1), p2, p3);
			case 2:
				return BattleRandom.BattleRange(0, 100) < p1;
			case 3:
				return enemy != null && 0 < enemy.m_Present.m_HpMax
					&& (float)enemy.m_Present.m_Hp / enemy.m_Present.m_HpMax <= p1 / Fixed.RATE_FIXED;
			case 4:
				return p1 / Fixed.TIME_FIXED <= m_Battle.battleTime;
			case 5:
			case 6:
				return CheckScope(cond.condNo == 5 ? EScopeType.eDist : EScopeType.eRect, p1, p2, p3, p4);
			case 7:
				return !m_Present.transCtrl.isAnimation;
			}
			return false;
		}

		private static bool Compare(int value, int target, int op)
		{
			switch (op)
			{
			case 1: return value != target;
			case 2: return value < target;
			case 3: return value <= target;
			case 4: return value > target;
			case 5: return value >= target;
			}
			return value == target;
		}

		/// <summary>
		/// Compares the player's screen position with the enemy's (distance) or with a rect, and
		/// keeps the scope it checked in the action.
		/// </summary>
		private bool CheckScope(EScopeType type, int p1, int p2, int p3, int p4)
		{
			Transform player = m_Battle.m_PlayerManager.GetSDPlayerTransform();
			Transform enemy = m_Battle.m_EnemyManager.GetEnemyTransform(0);
			if (player == null || enemy == null)
			{
				return false;
			}
			Vector3 pos = m_Battle.m_Territory.battleGrid.GetGridPosToScreen((Vector2)player.localPosition);
			m_Present.scopeType = type;
			if (type == EScopeType.eDist)
			{
				m_Present.scopeDist = p1;
				m_Present.scopePos = enemy.localPosition;
				Vector2 diff = (Vector2)(pos - enemy.localPosition);
				return diff.magnitude <= p1;
			}
			m_Present.scopePos = new Vector3(p1, p2, 0f);
			m_Present.scopeRect = new Vector3(p3, p4, 0f);
			return p1 <= pos.x && pos.x <= p1 + p3 && p2 <= pos.y && pos.y <= p2 + p4;
		}
	}
}
