/*
 * A sphere collider for the deterministic world, kept as a fixed-point centre and radius.
 * Transform and SetPosition move only the centre. The box-versus-sphere test is left to
 * DBox3DCollider, and its result is flipped here so the normal still runs from this sphere to the
 * box.
 */
using FMath;

public class DSphereCollider : DCollider {

    private Vector3F center;
    private readonly Fix32 radius;

    public DSphereCollider(Vector3F center, Fix32 radius, bool isTrigger, bool isDebug)
        : base(ColliderType.Sphere, isTrigger, isDebug) {
        this.center = center;
        this.radius = radius;
    }

    public Fix32 Radius {
        get {
            return radius;
        }
    }

    public override Vector3F GetPosition() {
        return center;
    }

    public override void SetPosition(Vector3F pos) {
        center = pos;
    }

    /// <summary>
    /// A cube of side twice the radius around the centre, with no rotation; radius 0.5 gives a 1 by
    /// 1 by 1 box.
    /// </summary>
    public override DBox3DCollider GetContainer() {
        Fix32 d = radius * 2;
        return new DBox3DCollider(center, new Vector3F(d, d, d), Vector3F.Zero, IsTrigger, IsDebug);
    }

    public override void Transform(Vector3F translation) {
        center += translation;
    }

    public override bool Intersects(DBox3DCollider other, out Manifold intersection) {
        // The box's manifold has the box as A, so it is rebuilt with this sphere as A and the
        // normal negated, keeping Normal from A to B; Penetration is unchanged.
        bool hit = other.Intersects(this, out intersection);
        if (hit) {
            intersection = new Manifold(Body, other.Body, -intersection.Normal, intersection.Penetration);
        }
        return hit;
    }

    /// <summary>
    /// Touching when the centres are closer than the sum of the radii; the normal runs from this
    /// centre to the other (straight up when they coincide).
    /// </summary>
    public override bool Intersects(DSphereCollider other, out Manifold intersection) {
        intersection = null;
        Vector3F d = other.center - center;
        Fix32 r = radius + other.radius;
        Fix32 dist2 = Vector3F.Dot(d, d);
        // Exactly touching spheres count as apart: radii 1 and 1 with centres 2 apart give dist2
        // 4, which is not below 4.
        if (dist2 >= r * r) {
            return false;
        }
        Fix32 dist = Fix32.Sqrt(dist2);
        Vector3F normal = dist > Fix32.Zero ? d / dist : Vector3F.Up;
        intersection = new Manifold(Body, other.Body, normal, r - dist);
        return true;
    }
}
