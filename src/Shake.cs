/*
 * Tilts the object's local x angle along the Shaking curve for about one second once
 * ShakingBasketry starts the coroutine. Each frame sets the angle for the current time, waits,
 * then advances by the frame time.
 */
using UnityEngine;
using System.Collections;

public class Shake : MonoBehaviour
{
    public AnimationCurve Shaking;

    IEnumerator BoardShaking ()
    {
        float t = 0;
        while (t < 1)
        {
            Vector3 rotation = transform.localEulerAngles;
            rotation.x = Shaking.Evaluate(t);
            transform.localEulerAngles = rotation;

            yield return null;
            t += Time.deltaTime;
        }
    }

    public void ShakingBasketry ()
    {
        StartCoroutine(BoardShaking());
    }
}
