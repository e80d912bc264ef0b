/*
 * Choice between doing nothing and enabling an object before playing, numbered 0 and 1.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay
	}
}
