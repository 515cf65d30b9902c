using System.Collections.Generic;
using FMath;

/// <summary>
/// The deterministic world that LockStepManager steps. Gravity is (0,-10,0), the value BallManager
/// aims with, and forces are added in two half steps around the move, so a free ball follows its
/// parabola exactly. While IsSimulate is set no InfoComponent hears of a contact.
/// </summary>
public class DWorld : IIntegrator {

    public static readonly DWorld Instance = new DWorld();

    // Leftover fraction of a step, for the bodies' interpolation.
    public static float alpha;

    public static bool IsSimulate;

    private static readonly Vector3F gravity = new Vector3F(0, -10, 0);
    private static readonly Fix32 restitution = Fix32.Create(6, 10);
    private static readonly Fix32 slop = Fix32.Create(1, 100);
    private static readonly Fix32 percent = Fix32.Create(8, 10);

    private readonly List<DBody> bodies = new List<DBody>();
    private readonly ICollisionDetector detector = new BruteForceDetector();
    private HashSet<Manifold> contacts = new HashSet<Manifold>();

    public void Add(DBody body) {
        bodies.Add(body);
    }

    public void Step(Fix32 dt) {
        // Bodies whose object was destroyed leave the world.
        bodies.RemoveAll(b => b.BodyComponent == null);
        contacts = new HashSet<Manifold>();
        detector.Build(bodies);
        detector.FindCollisions(contacts);
        foreach (DBody b in bodies) {
            b.PrevPosition = b.Position;
            IntegrateForces(b, dt);
        }
        foreach (Manifold m in contacts) {
            if (!m.IsTrigger) {
                ApplyImpulse(m);
            }
        }
        foreach (DBody b in bodies) {
            IntegrateVelocities(b, dt);
        }
        foreach (Manifold m in contacts) {
            if (!m.IsTrigger) {
                Correct(m);
            }
        }
        foreach (DBody b in bodies) {
            b.ClearForces();
        }
        if (!IsSimulate) {
            foreach (Manifold m in contacts) {
                Notify(m.GetA(), m.GetB(), m.IsTrigger);
                Notify(m.GetB(), m.GetA(), m.IsTrigger);
            }
        }
    }

    /// <summary>
    /// Contacts of the last step, trigger overlaps included.
    /// </summary>
    public HashSet<Manifold> GetContacts() {
        return contacts;
    }

    public static void Save() {
        foreach (DBody b in Instance.bodies) {
            b.Save();
        }
    }

    public static void Restore() {
        foreach (DBody b in Instance.bodies) {
            b.Restore();
        }
    }

    // Half of the step's velocity change.
    public void IntegrateForces(DBody body, Fix32 delta) {
        if (!body.IsFixed) {
            body.Velocity += (body.Force * body.InverseMass + gravity) * (delta / 2);
        }
    }

    public void IntegrateVelocities(DBody body, Fix32 delta) {
        if (!body.IsFixed) {
            body.Move(body.Velocity * delta);
            IntegrateForces(body, delta);
        }
    }

    private static void ApplyImpulse(Manifold m) {
        DBody a = m.GetA(), b = m.GetB();
        Fix32 along = Vector3F.Dot(b.Velocity - a.Velocity, m.Normal);
        if (along > Fix32.Zero) {
            return;
        }
        Vector3F impulse = m.Normal * (-(Fix32.One + restitution) * along / (a.InverseMass + b.InverseMass));
        a.Velocity -= impulse * a.InverseMass;
        b.Velocity += impulse * b.InverseMass;
    }

    // Pushes the pair apart by most of the depth beyond slop, so resting bodies do not sink.
    private static void Correct(Manifold m) {
        DBody a = m.GetA(), b = m.GetB();
        if (m.Penetration <= slop) {
            return;
        }
        Vector3F c = m.Normal * ((m.Penetration - slop) * percent / (a.InverseMass + b.InverseMass));
        a.Move(-c * a.InverseMass);
        b.Move(c * b.InverseMass);
    }

    private static void Notify(DBody self, DBody other, bool trigger) {
        InfoComponent info = self.BodyComponent.GetComponent<InfoComponent>();
        if (info == null) {
            return;
        }
        if (trigger) {
            info.OnDTrigger(other);
        } else {
            info.OnDCollision(other);
        }
    }
}
