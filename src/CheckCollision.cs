/*
 * Passes the game object of any body entering this trigger to the goal-checking service;
 * collisions do nothing.
 */
using UnityEngine;

public class CheckCollision : InfoComponent
{
    public override void OnDCollisionEnter (DBody body)
    { }

    public override void OnDTriggerEnter (DBody body)
    {
        Skynet.From<FrameService>().To<CheckGoalService>(s => s.OnTrigger(body.BodyComponent.gameObject));
    }
}
