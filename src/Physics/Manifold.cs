using FMath;

/// <summary>
/// One contact between two bodies found in a step. Normal points from A to B. Two manifolds are
/// equal when they join the same pair of bodies in either order, so a HashSet keeps one per pair.
/// </summary>
public class Manifold {

    private readonly DBody a;
    private readonly DBody b;

    public readonly Vector3F Normal;
    public readonly Fix32 Penetration;

    public Manifold(DBody a, DBody b, Vector3F normal, Fix32 penetration) {
        this.a = a;
        this.b = b;
        Normal = normal;
        Penetration = penetration;
    }

    public DBody GetA() {
        return a;
    }

    public DBody GetB() {
        return b;
    }

    // A trigger on either side is only reported, never pushed apart.
    public bool IsTrigger {
        get {
            return a.Collider.IsTrigger || b.Collider.IsTrigger;
        }
    }

    public override bool Equals(object obj) {
        Manifold m = obj as Manifold;
        return m != null && (m.a == a && m.b == b || m.a == b && m.b == a);
    }

    public override int GetHashCode() {
        return a.Id ^ b.Id;
    }
}
