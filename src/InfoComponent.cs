/*
 * Turns repeated contact reports into one Enter callback for each continuous contact. Collision
 * and trigger reports share the same two flags.
 */
using UnityEngine;

public abstract class InfoComponent : MonoBehaviour {

    private bool isCollision;

    private bool isColliding;

    public abstract void OnDCollisionEnter(DBody body);

    public abstract void OnDTriggerEnter(DBody body);

    /// <summary>
    /// A report while isColliding is true only marks this frame as touched, so Enter does not fire
    /// again.
    /// </summary>
    public void OnDCollision(DBody body)
    {
        if (!isColliding) {
            OnDCollisionEnter(body);
            isColliding = true;
            isCollision = true;
        } else {
            isCollision = true;
        }
    }

    public void OnDTrigger(DBody body)
    {
        if (!isColliding) {
            OnDTriggerEnter(body);
            isColliding = true;
            isCollision = true;
        } else {
            isCollision = true;
        }
    }

    /// <summary>
    /// Contact counts as continuing only if a report arrived since the last LateUpdate. Example:
    /// frame 1 fires Enter, frame 2 stays silent, and a frame with no report clears isColliding, so
    /// the next report fires Enter again.
    /// </summary>
    private void LateUpdate()
    {
        if (isCollision) {
            isCollision = false;
            isColliding = true;
        } else {
            isColliding = false;
        }
    }
}
