/*
 * Trait-side subtype of AIStrategyInfo that adds no members.
 */
using AI;

namespace Trait
{
	public class TraitStrategyInfo : AIStrategyInfo
	{
	}
}
