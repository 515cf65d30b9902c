/// <summary>
/// Item modes; None is 0 and so the default.
/// </summary>
public enum ItemMode
{
	None,
	Change,
	Levelup
}
