/*
 * Groups the AI tables as arrays of strategies, acts, judges, conditions, jobs and their command
 * flags, each null until assigned.
 */
namespace AI
{
    public class AIInfo
    {
        public AIStrategyInfo[] strategyInfos = null;
        public AIActInfo[] actInfos = null;
        public AIJudgeInfo[] judgeInfos = null;
        public AIConditionData[] conds = null;
        public AIJobData[] jobs = null;
        public AIConditionCommandData[] condCmds = null;
        public AIJobCommandData[] jobCmds = null;
    }
}
