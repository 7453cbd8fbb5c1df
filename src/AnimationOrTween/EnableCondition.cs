/*
 * Three choices for a disabled target: do nothing, enable then play, or ignore.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState,
	}
}
