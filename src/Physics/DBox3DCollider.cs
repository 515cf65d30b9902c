using FMath;

/// <summary>
/// Oriented box: a centre, half of the full size on each local axis, and the local axes turned by
/// Euler degrees in Quaternion.Euler's order (Z, then X, then Y).
/// </summary>
public class DBox3DCollider : DCollider {

    private Vector3F center;
    private readonly Vector3F half;
    private readonly Vector3F[] axes;

    public DBox3DCollider(Vector3F center, Vector3F scale, Vector3F euler, bool isTrigger, bool isDebug)
        : base(ColliderType.Box3D, isTrigger, isDebug) {
        this.center = center;
        half = scale / 2;
        axes = new Vector3F[] {
            Rotate(new Vector3F(1, 0, 0), euler),
            Rotate(new Vector3F(0, 1, 0), euler),
            Rotate(new Vector3F(0, 0, 1), euler)
        };
    }

    private static Vector3F Rotate(Vector3F v, Vector3F euler) {
        Fix32 s = Fix32.Sin(euler.z), c = Fix32.Cos(euler.z);
        v = new Vector3F(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        s = Fix32.Sin(euler.x);
        c = Fix32.Cos(euler.x);
        v = new Vector3F(v.x, v.y * c - v.z * s, v.y * s + v.z * c);
        s = Fix32.Sin(euler.y);
        c = Fix32.Cos(euler.y);
        return new Vector3F(v.x * c + v.z * s, v.y, v.z * c - v.x * s);
    }

    public override Vector3F GetPosition() {
        return center;
    }

    public override void SetPosition(Vector3F pos) {
        center = pos;
    }

    /// <summary>
    /// The axis-aligned box around this one.
    /// </summary>
    public override DBox3DCollider GetContainer() {
        Fix32[] h = { half.x, half.y, half.z };
        Vector3F size = Vector3F.Zero;
        for (int i = 0; i < 3; i++) {
            size += new Vector3F(Fix32.Abs(axes[i].x), Fix32.Abs(axes[i].y), Fix32.Abs(axes[i].z)) * (h[i] * 2);
        }
        return new DBox3DCollider(center, size, Vector3F.Zero, IsTrigger, IsDebug);
    }

    public override void Transform(Vector3F translation) {
        center += translation;
    }

    /// <summary>
    /// Boxes never move, so two boxes are never tested against each other.
    /// </summary>
    public override bool Intersects(DBox3DCollider other, out Manifold intersection) {
        intersection = null;
        return false;
    }

    /// <summary>
    /// Finds the box point closest to the sphere centre; the normal runs from the box to the
    /// sphere. A centre inside the box is pushed out through the nearest face.
    /// </summary>
    public override bool Intersects(DSphereCollider other, out Manifold intersection) {
        intersection = null;
        Vector3F d = other.GetPosition() - center;
        Fix32[] h = { half.x, half.y, half.z };
        Vector3F closest = center;
        bool inside = true;
        int face = 0;
        Fix32 faceDepth = Fix32.Zero, faceSign = Fix32.One;
        for (int i = 0; i < 3; i++) {
            Fix32 l = Vector3F.Dot(d, axes[i]);
            Fix32 c = Fix32.Clamp(l, -h[i], h[i]);
            inside &= c == l;
            closest += axes[i] * c;
            Fix32 depth = h[i] - Fix32.Abs(l);
            if (i == 0 || depth < faceDepth) {
                face = i;
                faceDepth = depth;
                faceSign = l < Fix32.Zero ? -Fix32.One : Fix32.One;
            }
        }
        Fix32 r = other.Radius;
        if (inside) {
            intersection = new Manifold(Body, other.Body, axes[face] * faceSign, r + faceDepth);
            return true;
        }
        Vector3F diff = other.GetPosition() - closest;
        Fix32 dist2 = Vector3F.Dot(diff, diff);
        if (dist2 >= r * r) {
            return false;
        }
        Fix32 dist = Fix32.Sqrt(dist2);
        intersection = new Manifold(Body, other.Body, diff / dist, r - dist);
        return true;
    }
}
