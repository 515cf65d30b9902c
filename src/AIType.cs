/// <summary>
/// Two AI kinds; Battler is 0, so an unset AIType reads as Battler.
/// </summary>
public enum AIType
{
	Battler,
	Shooter
}
