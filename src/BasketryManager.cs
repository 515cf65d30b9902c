/*
 * Keeps a scene-wide instance of the hoop object, sets its collider's bounciness and fires the
 * particle bursts for normal and net shots. Instance is assigned in Awake, so it is null until
 * that has run.
 */
using UnityEngine;

public class BasketryManager : MonoBehaviour
{
    public GameObject Center;

    #region Shot
    public GameObject NormalShot1;
    public GameObject NormalShot2;
    public GameObject NetShot1;
    public GameObject NetShot2;
    #endregion

    #region Instance
    static BasketryManager instance;

    public static BasketryManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake ()
    {
        instance = this;
    }
    #endregion

    void OnTriggerEnter (Collider other)
    {
    }

    void OnCollisionEnter (Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Ball_Wrapper"))
            return;
    }

    public void Bounciness(float bounciness)
    {
        // Clamps to the 0 to 1 range a physic material accepts, so 1.4 becomes 1 and -0.2 becomes
        // 0.
        if (bounciness < 0) bounciness = 0;
        else if (bounciness > 1) bounciness = 1f;

        PhysicMaterial pm = this.gameObject.GetComponent<MeshCollider>().material;
        pm.bounciness = bounciness;
    }

    public void OpenNormalShot ()
    {
        // Each burst emits one particle from the first emitter and fifteen from the second, and
        // OpenNetShot does the same with the net pair.
        NormalShot1.GetComponent<ParticleEmitter>().Emit(1);
        NormalShot2.GetComponent<ParticleEmitter>().Emit(15);
    }

    public void OpenNetShot ()
    {
        NetShot1.GetComponent<ParticleEmitter>().Emit(1);
        NetShot2.GetComponent<ParticleEmitter>().Emit(15);
    }
}
