using AI;

/// <summary>
/// ジョブコマンド
/// </summary>
namespace Trait
{
	public class TraitJobCommandData : AIJobCommandData
	{
	}
}
