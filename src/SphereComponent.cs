/*
 * Places a cyan wire sphere gizmo near the object and converts its center offset and radius into a
 * fixed-point DSphereCollider for the physics world.
 */
using UnityEngine;
using FMath;

public class SphereComponent : ColliderComponent {

    public Vector3 center;
    public float radius;

    private void OnDrawGizmos()
    {
        if (radius <= 0f || !drawCollider)
        {
            return;
        }
        Gizmos.color = Color.cyan;
        Vector3 centerPos = new Vector3(center.x, 0, center.y) + transform.position;
        Gizmos.DrawWireSphere(centerPos, radius);
    }

    public override DCollider RequireCollider()
    {
        Vector3 pos = transform.position;
        Vector3F center = pos + this.center;
        Fix32 radius = this.radius;
        // The inherited isTrigger and isDebug flags pass straight to the new collider.
        return new DSphereCollider(center, radius, isTrigger, isDebug);
    }
}
