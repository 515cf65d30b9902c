/*
 * Base for the fixed-point colliders. It stores the collider's type, its owning DBody and its
 * trigger and debug flags. Subclasses supply position, a box container, translation and the two
 * typed intersection tests. The DCollider overload of Intersects picks the typed test from Type,
 * so Type must match the concrete class.
 */
using System;
using UnityEngine;
using FMath;

public abstract class DCollider {

    #region - Property -

    // 碰撞器类型
    private readonly ColliderType type;

    // 碰撞器挂载的载体
    private DBody body;

    // 是否为触发器
    private bool isTrigger;

    // 是否为调试
    private bool isDebug;

    #endregion

    #region - Build -

    // 创建一个碰撞器
    public DCollider(ColliderType type, bool isTrigger, bool isDebug) {
        this.type = type;
        this.isTrigger = isTrigger;
        this.isDebug = isDebug;
    }

    // 将一个碰撞器挂载到刚体中
    public DCollider(ColliderType type, DBody body, bool isTrigger) {
        this.type = type;
        this.body = body;
        this.isTrigger = isTrigger;
    }

    #endregion

    #region - Getter & Setter -
    public ColliderType Type {
        get {
            return type;
        }
    }
    public DBody Body {
        get {
            return body;
        }

        set {
            body = value;
        }
    }

    public bool IsTrigger {
        get {
            return isTrigger;
        }

        set {
            isTrigger = value;
        }
    }

    public bool IsDebug {
        get {
            return isDebug;
        }

        set {
            isDebug = value;
        }
    }
    #endregion

    #region - Function -
    // 抽象方法
    public abstract Vector3F GetPosition();
    public abstract void SetPosition(Vector3F pos);

    public abstract DBox3DCollider GetContainer();

    public abstract void Transform(Vector3F translation);

    public abstract bool Intersects(DBox3DCollider other, out Manifold intersection);

    public abstract bool Intersects(DSphereCollider other, out Manifold intersection);

    // 实体方法
    public bool Intersects(DCollider other, out Manifold intersection) {
        switch (other.Type) {
            case ColliderType.Box3D: {
                    return Intersects((DBox3DCollider)other, out intersection);
                }
            case ColliderType.Sphere:
            default: {
                    return Intersects((DSphereCollider)other, out intersection);
                }
        }
    }
    #endregion
}
