/*
 * Editor menu action that places the object at distance along a local yaw of angle degrees and
 * turns it to face outward; angle 90 with distance 2 gives local (2, 0, 0).
 */
using UnityEngine;

public class PointHandler : MonoBehaviour
{
    public float angle;
    public float distance;

    void Start ()
    {

    }

    [ContextMenu("Handle")]
    public void Handle ()
    {
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;

        transform.localEulerAngles = new Vector3(0, angle, 0);
        transform.localPosition = transform.localRotation * Vector3.forward * distance;
    }
}
