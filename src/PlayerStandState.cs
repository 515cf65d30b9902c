/// <summary>
/// Middle is 0, so an unset stand state defaults to Middle. None names the same state: a player
/// who has never moved stands in the middle.
/// </summary>
public enum PlayerStandState
{
	Middle,
	Left,
	Right,
	None = Middle
}
