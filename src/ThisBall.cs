/// <summary>
/// Ball variants; None is 0 and the default.
/// </summary>
public enum ThisBall
{
	None,
	Special,
	Double
}
