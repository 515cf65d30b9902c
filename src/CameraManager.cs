/*
 * Places the main camera relative to the player and plays a short position shake. Awake and Start
 * both record the camera's offset from Player. ResetToInit rebuilds the position from that offset
 * along the player's own axes. ResetCameraParent moves the camera under Base_Parent and starts a
 * shake, which Update then drives from three curves until it ends.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    #region Instance
    static CameraManager instance;

    public static CameraManager Instance
    {
        get
        {
            // Falls back to the main camera's component when Instance is read before Awake has
            // run.
            if (instance == null) instance = Camera.main.GetComponent<CameraManager>();
            return instance;
        }
    }
    #endregion

    public Transform Target;

    public Vector3 CameraOffset;

    public GameObject Player;

    public GameObject Base_Parent;

    public AnimationCurve X_Curve;
    public AnimationCurve Y_Curve;
    public AnimationCurve Z_Curve;

    void Awake ()
    {
        instance = this;
        CameraOffset = transform.position - Player.transform.position;
    }

    void Start ()
    {
        CameraOffset = transform.position - Player.transform.position;
    }

    public void ResetToInit ()
    {
        // The x offset is applied along the negative right axis, so with the player facing +z, a
        // camera recorded one unit to its right ends up one unit to its left.
        transform.position = Player.transform.position + Player.transform.forward * 1 * CameraOffset.z +
                             Player.transform.up * 1 * CameraOffset.y +
                             Player.transform.right * -1 * CameraOffset.x;
        if (Player)
            transform.transform.eulerAngles = Player.transform.eulerAngles;
    }

    public void ResetCameraParent ()
    {
        transform.parent = Base_Parent.gameObject.transform;
        Dunk_Shake();
    }

    bool IsShake = false;
    float t = 0;

    Vector3 v = new Vector3();
    Vector3 InitRot = new Vector3();

    Vector3 vv = new Vector3();
    Vector3 InitPos = new Vector3();
    public void Dunk_Shake ()
    {
        // A shake that is already running is not restarted, so repeated calls keep the original
        // rest position.
        if (IsShake) return;
        t = 0;

        IsShake = true;
        v = transform.eulerAngles;
        InitRot = transform.eulerAngles;

        vv = transform.position;
        InitPos = transform.position;
    }

    void Update ()
    {
        if (IsShake)
        {
            if (t <= 1)
            {
                // t advances at twice the frame time, so the shake lasts about half a second, with
                // the curves scaled by 0.05, 0.2 and 0.1 units on x, y and z.
                vv.x = InitPos.x + 0.05f * X_Curve.Evaluate(t);
                vv.y = InitPos.y + 0.2f * Y_Curve.Evaluate(t);
                vv.z = InitPos.z + 0.1f * Z_Curve.Evaluate(t);
                transform.position = vv;
                t += Time.deltaTime * 2;
            }
            else
            {
                // Snaps back to the position saved when the shake started.
                transform.position = InitPos;
                IsShake = false;
            }
        }
    }
}
