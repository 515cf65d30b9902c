/// <summary>
/// Three action kinds; Move is 0 and so the default.
/// </summary>
public enum _action
{
	Move,
	Shoot,
	Fake
}
