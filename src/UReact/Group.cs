/*
 * A container view with a Click action whose box collider follows UseCollider.
 */
using UnityEngine;
using SimpleJSON;

namespace UReact
{
    [InternalView]
    public class Group : View
    {
        public ViewAction Click;
        public bool UseCollider;
        public Group()
        {
        }
        public override void UpdateCollider()
        {
            // Base setup runs first, so UseCollider decides last whether the collider is on.
            base.UpdateCollider();
            if (UseCollider) {
                BoxCollider.enabled = true;
            } else {
                BoxCollider.enabled = false;
            }
        }
    }
}
