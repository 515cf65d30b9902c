/*
 * Two options for what to do before playing, with DoNothing at 0 as the default.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay
	}
}
