/*
 * Editor menu action that copies the object's world position and its forward, right and up axes
 * into fixed-point vectors, one component at a time.
 */
using UnityEngine;

public class PointInfo : MonoBehaviour
{
    public SerializableVector3F Pos;

    public SerializableVector3F Forward;

    public SerializableVector3F Right;

    public SerializableVector3F Up;

    [ContextMenu("Handle")]
    public void Handle ()
    {
        // Values come from the live transform, so run this after the object has been placed and
        // rotated in the scene.
        Forward.x.Set(transform.forward.x);
        Forward.y.Set(transform.forward.y);
        Forward.z.Set(transform.forward.z);
        Right.x.Set(transform.right.x);
        Right.y.Set(transform.right.y);
        Right.z.Set(transform.right.z);
        Up.x.Set(transform.up.x);
        Up.y.Set(transform.up.y);
        Up.z.Set(transform.up.z);    
        Up.x.Set(transform.up.x);
        Up.y.Set(transform.up.y);
        Up.z.Set(transform.up.z);    
        Pos.x.Set(transform.position.x);
        Pos.y.Set(transform.position.y);
        Pos.z.Set(transform.position.z);
    }
}
