/// <summary>
/// Shot outcomes, with None at 0 as the default and Close at 5 as the last value.
/// </summary>
public enum ShootState
{
	None,
	Net,
	BankShot,
	NormalShot,
	Miss,
	Close
}
