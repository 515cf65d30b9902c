/// <summary>
/// Three game modes; Train is 0 and so the default value.
/// </summary>
public enum GameMode
{
	Train,
	Shoot,
	Combat
}
