using UnityEngine;
using FMath;

/// <summary>
/// Puts this object into DWorld with the collider of its ColliderComponent. While the body moves
/// freely its position is copied to the transform; a fixed body leaves the transform alone.
/// </summary>
public class DBodyComponent : MonoBehaviour {

    private DBody body;

    private void Start() {
        GetDBody();
    }

    // Built on first use, so the ColliderComponent may be added after this one.
    public DBody GetDBody() {
        if (body == null) {
            body = new DBody(this, GetComponent<ColliderComponent>().RequireCollider(), transform.position);
            DWorld.Instance.Add(body);
        }
        return body;
    }

    public void SetPosition(Vector3F pos) {
        GetDBody().SetPosition(pos);
    }

    public void SetIsFixed(bool isFixed) {
        GetDBody().IsFixed = isFixed;
    }

    private void Update() {
        if (body == null || body.IsFixed || DWorld.IsSimulate) {
            return;
        }
        transform.position = (body.PrevPosition + (body.Position - body.PrevPosition) * DWorld.alpha).ToVector3();
    }
}
