/*
 * Drives the basketball. It parents the ball to the hand, the player or a second anchor, and
 * switches its deterministic physics body between fixed and free. Launches use a fixed-point
 * velocity chosen so that a projectile under gravity -10 reaches the target in time t. Play starts
 * a real flight, while Simulate runs the same launch through LockStepManager, sorts the contacts
 * into bank shot, normal shot, net or miss, and then pins the body again. Update spins the ball,
 * counts flight time and redirects a blocked ball once. The Change methods pick ball materials
 * from RolePartsManager and record the choice in the Role store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActiveStore;
using FMath;
using UnityEngine;

public class BallManager : MonoBehaviour
{
    public GameObject Ring;
    public DBodyComponent body;
    public GameObject parent;
    public GameObject parent2;
    public GameObject Player;
    public GameObject fire;
    public GameObject BallBody;
    public GameObject DunkShine;
    public GameObject DunkFly;
    
    public bool IsMain;
    /// <summary>
    /// Set by Blocked. It makes Play aim at BlockPoint and lets Update deflect the ball.
    /// </summary>
    public bool blocked;
    /// <summary>
    /// Makes sure the deflection in Update happens only once per flight. BallInHand clears it.
    /// </summary>
    public bool doBlocked;
    public bool flying;
    /// <summary>
    /// Seconds since the last Play, counted in Update while flying is set.
    /// </summary>
    public float flyingT;
    public GameObject BlockPoint;

    private bool rotate;
    /// <summary>
    /// Local position the hand anchor is reset to in BallInHand.
    /// </summary>
    private Vector3 parentInitLocalPos = new Vector3(-10, 13.6f, -1.7f);
    private Fix32 T;
    private Vector3F Start;

    public RolePartsManager sources;

    void Awake()
    {
        body = this.gameObject.GetComponent<DBodyComponent>();
        fire.SetActive(false);
        DunkFly.SetActive(false);
    }

    public void BallInHand()
    {
        // The anchor is reset first, so the body position below comes from its resting place.
        parent.transform.localPosition = parentInitLocalPos;
        transform.parent = parent.transform;
        transform.localScale = Vector3.one;
        transform.localEulerAngles = Vector3.zero;
        blocked = false;
        doBlocked = false;
        flying = false;
        flyingT = 0;
        // The body is fixed before it is moved, so physics does not carry it off the hand.
        ClosePhysical();
        body.SetPosition(new Vector3F(parent.transform.position));
        transform.localPosition = Vector3.zero;;
        rotate = false;
    }

    public void BallOutHand()
    {
        transform.parent = Player.transform;
        transform.localEulerAngles = Vector3.zero;
        // Gives the visible mesh a random orientation each time the ball leaves the hand.
        BallBody.transform.localRotation = Quaternion.Euler(new Vector3(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360)));
    }

    public void FlyUp()
    {
        body.SetPosition(new Vector3F(Ring.transform.position + Vector3.up * 0.2f));
        body.SetIsFixed(false);
        // Forces are cleared so that only the velocity set next drives the new flight.
        body.GetDBody().ClearForces();

        // A pop off the ring: 5 up plus -2 on both x and z.
        body.GetDBody().Velocity = Vector3F.Up * 5 + new Vector3F(-2, 0, -2);
    }

    public void FlyDown()
    {
        body.SetPosition(new Vector3F(Ring.transform.position));
        body.SetIsFixed(false);
        body.GetDBody().ClearForces();

        body.GetDBody().Velocity = Vector3F.Down * 2;
    }

    public void ClosePhysical()
    {
        body.SetIsFixed(true);
    }

    public void OpenPhysical()
    {
        body.SetIsFixed(false);
    }

    public void BallMeshManage(bool active)
    {
        if (active)
        {
            GetComponentInChildren<MeshRenderer>().enabled = true;
        }
        else
        {
            GetComponentInChildren<MeshRenderer>().enabled = false;
        }
    }

    public void SelectParent2()
    {
        transform.parent = parent2.transform;
        transform.localScale = Vector3.one;
        transform.localEulerAngles = Vector3.zero;
        transform.localPosition = Vector3.zero;
    }

    public void Play(Vector3F start, Vector3F end, Fix32 t)
    {
        Start = start;
        T = t;
        flyingT = 0;
        flying = true;

        if (!blocked)
        {
            Fix32 dz = end.z - start.z;
            Fix32 dx = end.x - start.x;
            Fix32 dy = end.y - start.y;

            // The horizontal speeds cover the distance in t. The vertical speed solves dy = vy·t +
            // g·t²/2. Example: dy = 2 and t = 1 give vy = 2 + 5 = 7, and 7 - 5 puts the ball back
            // at +2 after one second.
            Fix32 velocityZ = dz / t;
            Fix32 velocityX = dx / t;
            Fix32 g = new Fix32(-10);
            Fix32 velocityY = (dy - t * t * g / 2) / t;


            Vector3F velocity = new Vector3F(velocityX, velocityY, velocityZ);

            body.SetPosition(start);
            body.SetIsFixed(false);
            body.GetDBody().ClearForces();

            body.GetDBody().Velocity = velocity;
            rotate = true;
        }
        else
        {
            // A blocked shot flies for 0.3 s toward BlockPoint; with dy = 0 this gives vy = 0.45 /
            // 0.3 = 1.5. The body is not moved to start here, so the flight begins from its
            // current position, while start is still used for the velocity.
            t = 0.3f;
            end = new Vector3F(BlockPoint.transform.position);
            Fix32 dz = end.z - start.z;
            Fix32 dx = end.x - start.x;
            Fix32 dy = end.y - start.y;

            Fix32 velocityZ = dz / t;
            Fix32 velocityX = dx / t;
            Fix32 g = new Fix32(-10);
            Fix32 velocityY = (dy - t * t * g / 2) / t;


            Vector3F velocity = new Vector3F(velocityX, velocityY, velocityZ);


            body.SetIsFixed(false);
            body.GetDBody().ClearForces();

            body.GetDBody().Velocity = velocity;
        }
    }

    void Update()
    {
        if (rotate)
        {
            // Turns -8 degrees about local x each frame, so the spin rate follows the frame rate.
            transform.localRotation *= Quaternion.Euler(-8, 0, 0);
        }

        if (flying)
        {
            flyingT += Time.deltaTime;
        }

        // A blocked ball is deflected to (1, 1, -2) once it has flown for 0.2 s.
        if (blocked && !doBlocked && flyingT > 0.2f)
        {
            body.GetDBody().Velocity = new Vector3F(Fix32.One, Fix32.One, Fix32.One * -2);
            doBlocked = true;

            _.Log("********************************doBlocked");
        }
    }

    public ShootState Simulate(Vector3F start, Vector3F end, Fix32 t)
    {
        Fix32 dz = end.z - start.z;
        Fix32 dx = end.x - start.x;
        Fix32 dy = end.y - start.y;

        Fix32 velocityZ = dz / t;
        Fix32 velocityX = dx / t;
        Fix32 g = new Fix32(-10);
        Fix32 velocityY = (dy - t * t * g / 2) / t;


        Vector3F velocity = new Vector3F(velocityX, velocityY, velocityZ);

        body.SetPosition(start);
        body.SetIsFixed(false);
        body.GetDBody().ClearForces();
        body.GetDBody().Velocity = velocity;

        bool manifoldBoard = false;
        bool manifoldSphere = false;
        bool manifoldCheck = false;
        // The callback returns true only for a contact between this ball and a body named "Groud".
        HashSet<Manifold> contacts = LockStepManager.Instance.Simulate(10, (Manifold mf) =>
        {
            if (mf.GetA().BodyComponent == body)
            {
                return mf.GetB().BodyComponent.name.Equals("Groud");
            }
            else if (mf.GetB().BodyComponent == body)
            {
                return mf.GetA().BodyComponent.name.Equals("Groud");
            }
            return false;
        });

        // The ball is pinned again and returned to its parent's origin, so a simulated shot leaves
        // the real ball where it was.
        body.SetIsFixed(true);
        body.transform.localPosition = Vector3.zero;

        // A Board contact counts only if no Check contact has come earlier in this loop. With both
        // present, the result depends on the set's enumeration order.
        foreach (Manifold m in contacts)
        {
            if (m.GetA().BodyComponent == body)
            {
                if (m.GetB().BodyComponent.name.Equals("Board") && !manifoldCheck)
                {
                    manifoldBoard = true;
                }
                else if (m.GetB().BodyComponent.name.StartsWith("Sphere_"))
                {
                    manifoldSphere = true;
                }
                else if (m.GetB().BodyComponent.name.Equals("Check"))
                {
                    manifoldCheck = true;
                }
            }
            else if (m.GetB().BodyComponent == body)
            {
                if (m.GetA().BodyComponent.name.Equals("Board") && !manifoldCheck)
                {
                    manifoldBoard = true;
                }
                else if (m.GetA().BodyComponent.name.StartsWith("Sphere_"))
                {
                    manifoldSphere = true;
                }
                else if (m.GetA().BodyComponent.name.Equals("Check"))
                {
                    manifoldCheck = true;
                }
            }

        }

        // A Check contact is needed for any score. Board outranks Sphere_ contacts, and a Check
        // contact with neither is reported as Net.
        if (manifoldCheck)
        {
            if (manifoldBoard)
            {
                return ShootState.BankShot;
            }
            else if (manifoldSphere)
            {
                return ShootState.NormalShot;
            }
            else
            {
                return ShootState.Net;
            }
        }
        else
        {
            return ShootState.Miss;
        }
    }

    public void Blocked()
    {
        _.Log("********************************Blocked");
        blocked = true;
    }
    public void Stealed()
    {
        // Knocks the ball away at (1, 2, -6) and sets it spinning.
        body.GetDBody().Velocity = new Vector3F(Fix32.One, Fix32.One * 2, Fix32.One * -6);
        rotate = true;
    }

    #region 临时换构造

    /// <summary>
    ///  换颜色
    /// </summary>
    /// <param name="name"></param>
    /// <param name="key"></param>
    public void Change(string name, int key)
    {

        // Role UID 0 receives the material name and Role UID 1 the key, as in
        // AvatarManager.HandleRels.
        var reqs = ASModel<Role>.Repository;
        Role r = reqs.Where(e => e.UID == 0).FirstOrDefault();
        Role r2 = reqs.Where(e => e.UID == 1).FirstOrDefault();

        // Only the first material with a matching name is used. With no match the material stays
        // unchanged, but the Role records are still written.
        for (var i = 0; i < this.sources.Balls.Count; i++)
        {
            if (this.sources.Balls[i].name == name)
            {
                GetComponentInChildren<MeshRenderer>().material = this.sources.Balls[i];
                break;
            }
        }
        var list = typeof(Role).GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).ToList();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Name == "ball")
            {
                list[i].SetValue(r, name, null);
                list[i].SetValue(r2, key.ToString(), null);
                break;
            }
        }
        r.Save();
        r2.Save();
    }

    /// <summary>
    /// 机器人换球
    /// </summary>
    /// <param name="ball"></param>
    public void RobotChangeBall(string ball)
    {
        for (var i = 0; i < this.sources.Balls.Count; i++)
        {
            if (this.sources.Balls[i].name == ball)
            {
                // GetComponentInChildren without arguments skips inactive objects. An inactive
                // ball is therefore switched on just long enough to set its material.
                if (gameObject.activeSelf)
                {
                    GetComponentInChildren<MeshRenderer>().material = this.sources.Balls[i];
                }
                else
                {
                    gameObject.SetActive(true);
                    GetComponentInChildren<MeshRenderer>().material = this.sources.Balls[i];
                    gameObject.SetActive(false);
                }
                break;
            }
        }
    }

    public void ChangeBallMaterial(string name)
    {
        for (var i = 0; i < this.sources.Balls.Count; i++)
        {
            if (this.sources.Balls[i].name == name)
            {
                GetComponentInChildren<MeshRenderer>().material = this.sources.Balls[i];
                break;
            }
        }
    }
    #endregion
}
