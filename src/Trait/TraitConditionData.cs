using AI;

/// <summary>
/// 条件
/// </summary>
namespace Trait
{
	public class TraitConditionData : AIConditionData
	{
	}
}
