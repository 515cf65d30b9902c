/// <summary>
/// Shooting spots by index (PlayerAgent.PIndex): 0 to 9 in shooting practice, 0 to 3 in shooting
/// duels. Each name is the name of that spot's child object under a spot root (PlayerAgent.P);
/// PlayerService.RoundEnd takes the names inside "P1P2P3P4P5" (or "P1P2" in duels) as near spots.
/// </summary>
public enum ShootPoint
{
	P1,
	P2,
	P3,
	P4,
	P5,
	P6,
	P7,
	P8,
	P9,
	P10
}
