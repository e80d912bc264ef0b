/*
 * Play directions, with Reverse and Forward as -1 and +1 around Toggle 0.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1
	}
}
