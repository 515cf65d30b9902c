/// <summary>
/// None is 0 and the default (no test session); Shooter1 is 1 and PostBattle is 5.
/// </summary>
public enum TestMode
{
	// 无
	None,
	Shooter1,
	Shooter2,
	Battle1,
	Battle2,
	PostBattle
}
