using AI;

/// <summary>
/// ジョブ
/// </summary>
namespace Trait
{
	public class TraitJobData : AIJobData
	{
	}
}
