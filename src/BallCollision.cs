/*
 * Plays impact sounds when the ball's body reports a collision, choosing the clip by the other
 * object's name. Collision enter forwards the hit object to OnTrigger, while trigger enter does
 * nothing. Rim and ground hits set a busy flag that a delayed coroutine clears, so repeats inside
 * that window are dropped. Board hits play every time, and IsOpenSound false mutes them all.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 球与障碍物等碰撞声音的组件
/// </summary>
public class BallCollision : InfoComponent
{
    private bool IsBallSound = false;

    private bool IsRimSound = false;

    public bool IsOpenSound = true;

    public override void OnDCollisionEnter(DBody body)
    {
        OnTrigger(body.BodyComponent.gameObject);
    }
    public override void OnDTriggerEnter(DBody body)
    {

    }
    void OnTrigger(GameObject other)
    {
        if (!IsOpenSound) { return; }
        if (other.name.Equals("Board"))
        {
            MusicManager.Instance.PlaySound("board");
        }
        if (other.name.Contains("Sphere_"))
        {
            if (IsRimSound)
            {
                // This return leaves the whole method, so the later name checks are skipped as
                // well.
                return;
            }
            IsRimSound = true;
            MusicManager.Instance.PlaySound("rim");
            StartCoroutine(WaitRim());
        }
        if (other.name.Equals("Groud"))
        {
            if (IsBallSound)
            {
                return;
            }
            IsBallSound = true;
            MusicManager.Instance.PlaySound("ball");
            StartCoroutine(Wait());
        }
    }
    public IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.5f);
        IsBallSound = false;
    }
    public IEnumerator WaitRim()
    {
        yield return new WaitForSeconds(0.2f);
        IsRimSound = false;
    }
}
