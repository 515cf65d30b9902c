/// <summary>
/// Middle is 0, so an unset stand state defaults to Middle.
/// </summary>
public enum PlayerStandState
{
	Middle,
	Left,
	Right,
	None
}
