/// <summary>
/// Game variants with local and remote entries kept distinct; None is 0 and the default.
/// </summary>
public enum GameType
{
	None,
	Train,
	Shoot_1,
	Remote_Shoot_2,
	Remote_Battle,
	Local_Shoot_2,
	Local_Battle
}
