/// <summary>
/// Player character types; None is last at 6, not 0, so an unset value reads as Attacker.
/// </summary>
public enum PlayerChar
{
	Attacker,
	Attacker_postup,
	Defender,
	Defender_postup,
	Shooter,
	Trainer,
	None
}
