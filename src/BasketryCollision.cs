/*
 * Reports only the first collision in each frame to the basketry service as a shake, then rearms
 * in LateUpdate.
 */
using UnityEngine;

public class BasketryCollision : MonoBehaviour
{
    bool trigger;

    public void OnDCollisionEnter ()
    {
        if (!trigger)
            Skynet.From<FrameService>().To<BasketryService>(s => s.Shaking());
        trigger = true;
    }

    void LateUpdate ()
    {
        trigger = false;
    }
}
