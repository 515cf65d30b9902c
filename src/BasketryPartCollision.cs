/*
 * Forwards a collision on any hoop part to the BasketryCollision on its parent and ignores trigger
 * entries.
 */
using UnityEngine;

public class BasketryPartCollision : InfoComponent
{
    public override void OnDCollisionEnter (DBody body)
    {
        transform.parent.gameObject.GetComponent<BasketryCollision>().OnDCollisionEnter();
    }

    public override void OnDTriggerEnter (DBody body)
    { }
}
