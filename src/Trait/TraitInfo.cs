/*
 * Same seven null-initialised arrays as AIInfo, typed with the Trait subclasses; TraitInfo itself
 * does not derive from AIInfo.
 */
namespace Trait
{
	public class TraitInfo
	{
		public TraitStrategyInfo[] strategyInfos = null;
		public TraitActInfo[] actInfos = null;
		public TraitJudgeInfo[] judgeInfos = null;
		public TraitConditionData[] conds = null;
		public TraitJobData[] jobs = null;
		public TraitConditionCommandData[] condCmds = null;
		public TraitJobCommandData[] jobCmds = null;
	}
}
