/*
 * Base for collider components: holds the shared flags and makes each subclass build its own
 * DCollider.
 */
using UnityEngine;
using FMath;

public abstract class ColliderComponent : MonoBehaviour
{

    public bool isTrigger;
    public bool isDebug;
    public bool drawCollider = true;

    public abstract DCollider RequireCollider();

}
