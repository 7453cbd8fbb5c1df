using AI;

/// <summary>
/// 条件コマンド
/// </summary>
namespace Trait
{
	/// <summary>
	/// Trait data reuses the AI layout without adding anything.
	/// </summary>
	public class TraitConditionCommandData : AIConditionCommandData
	{
	}
}
