/*
 * Runs in edit mode too and turns the object toward Target about the y axis only: it looks at the
 * target, keeps the new yaw and restores the old pitch and roll.
 */
using UnityEngine;
using Locksync;

[ExecuteInEditMode]
public class P : MonoBehaviour
{
    public Vector3d Pos;
    public Vector3d Forward;
    public Vector3d Right;
    public Vector3d Up;

    public GameObject Target;
    void Update ()
    {

        if (Target)
        {
            Vector3 config = this.transform.eulerAngles;
            this.transform.LookAt(Target.transform);

            config.y = this.transform.eulerAngles.y;
            this.transform.eulerAngles = config;
        }
    }
}
