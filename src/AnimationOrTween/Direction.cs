/*
 * Signed playback direction: Forward is 1 and Reverse -1, so a cast to int gives a step sign, and
 * Toggle is 0 and the default.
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
