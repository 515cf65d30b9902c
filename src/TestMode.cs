/// <summary>
/// Shooter1 is 0 and the default; PostBattle is 4.
/// </summary>
public enum TestMode
{
	Shooter1,
	Shooter2,
	Battle1,
	Battle2,
	PostBattle
}
