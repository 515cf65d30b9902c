using UnityEngine;

public class SlotShining : MonoBehaviour {

    private bool StartAnim = false;  //用于根据是否播放动画的bool值
    private float t;  //计时器
    public void BeginShine()  //外部调用方法 开始动画
    {
        // Resetting the timer puts the first step 0.2 s after the call.
        t = 0f;  //重置计时器
        StartAnim = true;  //动画状态的bool值
    }

    public void CloseShine()  //外部调用方法 停止动画
    {
        StartAnim = false;  //动画状态的bool值
    }

    void Update()
    {
        if (StartAnim)  //判断bool值
        {
            t += Time.deltaTime;  //时间累计
            // Turns in fixed 22.5-degree steps every 0.2 s rather than smoothly; sixteen steps
            // make one full turn.
            if (t > 0.2f)  //按钮每0.2秒旋转22.5度
            {
                Vector3 angle = transform.eulerAngles;  //获取当前按钮的角度
                angle.z -= 22.5f;  //更改角度
                transform.eulerAngles = angle;  //给按钮设置新的角度
                t = 0f;  //重置计时器
            }
        }
    }
}
