/*
 * When to disable after play; values mirror Direction: -1 reverse, 1 forward.
 */
namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DisableAfterReverse		=-1,
		DoNotDisable			= 0,
		DisableAfterForward		= 1,
	}
}
