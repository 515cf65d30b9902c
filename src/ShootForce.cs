/// <summary>
/// Two shot force levels; Level_1 is 0 and the default.
/// </summary>
public enum ShootForce
{
	Level_1,
	Level_2
}
