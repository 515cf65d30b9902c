/// <summary>
/// Three collider shapes; Sphere is 0 and so the default.
/// </summary>
public enum ColliderType
{
	Sphere,
	Box3D,
	Capsule
}
