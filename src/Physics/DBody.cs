using FMath;

/// <summary>
/// A body of the deterministic world. A fixed body never moves and has no mass; the others have
/// mass 1. Bodies start fixed, so a ball stays put until it is thrown.
/// </summary>
public class DBody {

    private static int count;

    // Running number in registration order; only Manifold hashes use it.
    public readonly int Id;

    public readonly DCollider Collider;

    public Vector3F Position;
    public Vector3F PrevPosition;
    public Vector3F Force;
    public bool IsFixed = true;

    // Snapshot for DWorld.Save and Restore.
    private Vector3F savedPosition, savedPrev, savedVelocity, savedForce, savedCollider;
    private bool savedFixed;

    public DBody(DBodyComponent component, DCollider collider, Vector3F position) {
        Id = count++;
        BodyComponent = component;
        Collider = collider;
        collider.Body = this;
        Position = position;
        PrevPosition = position;
    }

    public DBodyComponent BodyComponent { get; private set; }

    public Vector3F Velocity { get; set; }

    public Fix32 InverseMass {
        get {
            return IsFixed ? Fix32.Zero : Fix32.One;
        }
    }

    public void ClearForces() {
        Force = Vector3F.Zero;
    }

    /// <summary>
    /// Teleports the body with its collider; there is no motion to interpolate from.
    /// </summary>
    public void SetPosition(Vector3F pos) {
        Move(pos - Position);
        PrevPosition = pos;
    }

    public void Move(Vector3F delta) {
        Position += delta;
        Collider.Transform(delta);
    }

    public void Save() {
        savedPosition = Position;
        savedPrev = PrevPosition;
        savedVelocity = Velocity;
        savedForce = Force;
        savedCollider = Collider.GetPosition();
        savedFixed = IsFixed;
    }

    public void Restore() {
        Position = savedPosition;
        PrevPosition = savedPrev;
        Velocity = savedVelocity;
        Force = savedForce;
        Collider.SetPosition(savedCollider);
        IsFixed = savedFixed;
    }
}
