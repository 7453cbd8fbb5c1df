/*
 * Trait-side subtype of AIActInfo that adds no members.
 */
using AI;

namespace Trait
{
	public class TraitActInfo : AIActInfo
	{
	}
}
