/*
 * Three gesture limit options against rect bounds; None is 0 and the default.
 */
namespace GestureRecognizer
{
	public enum GestureLimitType
	{
		None,
		RectBoundsIgnore,
		RectBoundsClamp
	}
}
