/// <summary>
/// Input commands; None is an alias of NoAction, both 0, so an unset command means no action.
/// </summary>
public enum CMDType
{
	NoAction,
	Up,
	Down,
	Left,
	Right,
	DoubleTap,
	Range,
	BeginRange,
	None = NoAction
}
