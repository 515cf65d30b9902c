/*
 * Follows Direction's signs: -1 disables after reverse, 1 after forward, and DoNotDisable is 0 and
 * the default.
 */
namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1
	}
}
