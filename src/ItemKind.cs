/// <summary>
/// Item kinds; None is 0 and so the default.
/// </summary>
public enum ItemKind
{
	None,
	Cloth,
	Ball
}
