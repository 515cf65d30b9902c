/// <summary>
/// Shooting spots by index (PlayerAgent.PIndex): 0 to 9 in shooting practice, 0 to 3 in shooting
/// duels. Each name is the name of that spot's child object under a spot root (PlayerAgent.P).
/// </summary>
public enum ShootPoint
{
	Point0,
	Point1,
	Point2,
	Point3,
	Point4,
	Point5,
	Point6,
	Point7,
	Point8,
	Point9
}
