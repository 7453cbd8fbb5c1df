/*
 * Play direction with Reverse -1, Toggle 0, Forward 1, so the sign gives direction.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse		=-1,
		Toggle		= 0,
		Forward		= 1,
	}
}
