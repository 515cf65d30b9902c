/*
 * Lets an editor object describe an oriented box collider. In the Scene view it draws the box as
 * twelve wire edges, and on request it hands the physics code a fixed-point DBox3DCollider. Scale
 * holds full edge lengths, so each corner sits half a length from the middle on every axis. Euler
 * holds the orientation as Euler angles in degrees.
 */
using UnityEngine;
using FMath;

public class Box3DComponent : ColliderComponent {

    public Vector3 Center;
    public Vector3 Scale;
    public Vector3 Euler;
    private void OnDrawGizmos() {
        if (Scale == Vector3.zero || !drawCollider) {
            return;
        }
        
        Vector3 pos = transform.position;
        transform.position = Center;
        // Each of the eight corners takes one sign per axis. For example, Scale (2,4,6) puts p1 at
        // pos + (1,2,3) and p8 at pos + (-1,-2,-3).
        Vector3 p1 = pos + new Vector3(0.5f * Scale.x, 0.5f * Scale.y, 0.5f * Scale.z);
        Vector3 p2 = pos + new Vector3(0.5f * Scale.x, 0.5f * Scale.y, -0.5f * Scale.z);
        Vector3 p3 = pos + new Vector3(0.5f * Scale.x, -0.5f * Scale.y, 0.5f * Scale.z);
        Vector3 p4 = pos + new Vector3(0.5f * Scale.x, -0.5f * Scale.y, -0.5f * Scale.z);
        Vector3 p5 = pos + new Vector3(-0.5f * Scale.x, 0.5f * Scale.y, 0.5f * Scale.z);
        Vector3 p6 = pos + new Vector3(-0.5f * Scale.x, 0.5f * Scale.y, -0.5f * Scale.z);
        Vector3 p7 = pos + new Vector3(-0.5f * Scale.x, -0.5f * Scale.y, 0.5f * Scale.z);
        Vector3 p8 = pos + new Vector3(-0.5f * Scale.x, -0.5f * Scale.y, -0.5f * Scale.z);
        p1 = rotatePointAroundPivot(p1, Center, Euler);//绕旋转轴Euler旋转点p1 
        p2 = rotatePointAroundPivot(p2, Center, Euler);
        p3 = rotatePointAroundPivot(p3, Center, Euler);
        p4 = rotatePointAroundPivot(p4, Center, Euler);
        p5 = rotatePointAroundPivot(p5, Center, Euler);
        p6 = rotatePointAroundPivot(p6, Center, Euler);
        p7 = rotatePointAroundPivot(p7, Center, Euler);
        p8 = rotatePointAroundPivot(p8, Center, Euler);
        // The twelve lines join corner pairs that differ in exactly one sign. For example, p1
        // (+,+,+) joins p2, p3 and p5.
        Gizmos.DrawLine(p1, p2);
        Gizmos.DrawLine(p1, p3);
        Gizmos.DrawLine(p1, p5);
        Gizmos.DrawLine(p8, p4);
        Gizmos.DrawLine(p8, p7);
        Gizmos.DrawLine(p8, p6);
        Gizmos.DrawLine(p3, p4);
        Gizmos.DrawLine(p3, p7);
        Gizmos.DrawLine(p6, p2);
        Gizmos.DrawLine(p6, p5);
        Gizmos.DrawLine(p4, p2);
        Gizmos.DrawLine(p7, p5);

    }

    /// <summary>
    /// The collider takes the transform position, Scale and Euler, converted implicitly to the
    /// fixed-point types, along with the inherited trigger and debug flags.
    /// </summary>
    public override DCollider RequireCollider() {
        Vector3F center = transform.position;
        Vector3F scale = Scale;
        Vector3F phi = Euler;
        return new DBox3DCollider(center, scale, phi, isTrigger, isDebug);
    }
    
    // 根据传入的四元数angles(实际上为欧拉角)，将point绕选择中心pivot旋转
    private Vector3 rotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles) {
        Vector3 dir = point - pivot; // get point direction relative to pivot
        // Quaternion.Euler applies the z, x and y rotations in that order.
        dir = Quaternion.Euler(angles) * dir; // rotate it
        point = dir + pivot; // calculate rotated point
        return point; // return it
    }

}
