/*
 * Trait-side subtype of AIJudgeInfo that adds no members.
 */
using AI;

namespace Trait
{
	public class TraitJudgeInfo : AIJudgeInfo
	{
	}
}
