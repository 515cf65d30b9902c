/*
 * Destroys its own game object once more than five seconds have accumulated.
 */
using UnityEngine;

public class FakeBallManager : MonoBehaviour
{
    float t = 0;
    void Update ()
    {
        t += Time.deltaTime;
        if (t > 5)
            DestroyImmediate(gameObject);
    }
}
