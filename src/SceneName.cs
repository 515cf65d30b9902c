/// <summary>
/// Four scene identifiers in lowercase; park is 0 and the default.
/// </summary>
public enum SceneName
{
	park,
	beach,
	roof,
	fort
}
