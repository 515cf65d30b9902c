/// <summary>
/// Player roles; None is 2, not 0, so an unset value reads as MainPlayer.
/// </summary>
public enum PlayerRole
{
	MainPlayer,
	RemotePlayer,
	None,
	PlayerRole_Home
}
