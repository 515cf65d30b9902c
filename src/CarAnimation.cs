/*
 * Moves each of two cars 100 units sideways again and again, snapping it back to its start after
 * every pass. Awake stores the start and target positions. FixedUpdate starts a pass whenever that
 * car's Open flag is true. Each coroutine clears its flag immediately, so only one pass per car
 * runs at a time, and sets it again once done. PauseCar and ResumeCar zero and restore the speeds
 * those coroutines read each frame.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 观众席Z方向汽车动画
/// </summary>
public class CarAnimation : MonoBehaviour
{
    public GameObject LeftCar;
    public GameObject RightCar;
    public float LeftSpeed;
    private float SaveLeftSpeed;
    public float RightSpeed;
    private float SaveRightSpeed;
    private Vector3 LeftInitPosition; //左汽车初始化位置
    private Vector3 LeftTargetPosition;//左汽车目标位置
    private Vector3 RightInitPosition;//右汽车初始化位置
    private Vector3 RightTargetPosition;//右汽车目标位置
    private bool OpenLeft = false; //是否开启左动画
    private bool OpenRight = false;//是否开启右动画
    private static CarAnimation instance;

    public static CarAnimation Instance
    {
        get { return instance; }
    }
    void Awake()
    {
        instance = this;
        // If either car is unassigned, both flags stay false and no pass ever starts.
        if (LeftCar == null || RightCar == null) { return; }
        LeftInitPosition = LeftCar.transform.localPosition;
        RightInitPosition = RightCar.transform.localPosition;
        RightTargetPosition = new Vector3(RightInitPosition.x + 100, RightInitPosition.y, RightInitPosition.z);
        LeftTargetPosition = new Vector3(LeftInitPosition.x - 100, LeftInitPosition.y, LeftInitPosition.z);
        OpenLeft = true;
        OpenRight = true;
    }
    public IEnumerator LeftAnim()
    {
        OpenLeft = false;
        float t = 0;
        // t grows by the speed once per rendered frame, not scaled by time, so a pass lasts about
        // 1/speed frames. The saved copy is what ResumeCar restores.
        LeftSpeed = SaveLeftSpeed = Random();
        while (t <= 1)
        {
            LeftCar.transform.localPosition = (LeftTargetPosition - LeftInitPosition) * t + LeftInitPosition;
            t += LeftSpeed;
            yield return null;
        }
        LeftCar.transform.localPosition = LeftInitPosition;
        OpenLeft = true;
    }
    public IEnumerator RightAnim()
    {
        OpenRight = false;
        float t = 0;
        RightSpeed = SaveRightSpeed = Random();
        while (t <= 1)
        {
            RightCar.transform.localPosition = (RightTargetPosition - RightInitPosition) * t + RightInitPosition;
            t += RightSpeed;
            yield return null;
        }
        RightCar.transform.localPosition = RightInitPosition;
        OpenRight = true;
    }
    void FixedUpdate()
    {
        if (OpenLeft)
        {
            StartCoroutine(LeftAnim());

        }
        if (OpenRight)
        {
            StartCoroutine(RightAnim());

        }
    }
    /// <summary>
    /// Integer Range excludes 26, giving 10 to 25, that is 0.0010 to 0.0025 per frame. For example,
    /// 0.002 gives about 500 frames per pass.
    /// </summary>
    public float Random()
    {
        return UnityEngine.Random.Range(10, 26) / 10000f;
    }
    /// <summary>
    /// 暂停汽车
    /// </summary>
    public void PauseCar()
    {
        // Running passes keep yielding but t stops growing, which freezes both cars in place.
        RightSpeed = 0;
        LeftSpeed = 0;
    }
    /// <summary>
    /// 恢复汽车
    /// </summary>
    public void ResumeCar()
    {
        RightSpeed = SaveRightSpeed;
        LeftSpeed = SaveLeftSpeed;
    }

}
