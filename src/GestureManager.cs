/*
 * Draws the pointer's drag path as a trail with a LineRenderer while isEnabled is set. Each frame,
 * Update reads the first touch or the mouse into virtualKeyPosition. While the left mouse button
 * is held, RegisterPoint appends a point once it has moved far enough and places it in the world
 * through GestureCamera. Releasing the button calls ClearGesture, which empties the point list and
 * the renderer together so their counts stay in step.
 */
using UnityEngine;
using System.Collections.Generic;
using GestureRecognizer;

public class GestureManager : MonoBehaviour
{
    #region Instance
    static GestureManager instance;

    public static GestureManager Instance
    {
        get
        {
            return instance;
        }
    }
    #endregion

    // 1、设置显示轨迹的图像相机成员变量  
    public Camera GestureCamera;

    // 2、开关成员变量  
    public bool isEnabled = false;

    // 3、轨迹材质成员变量  
    public Material lineMaterial;

    // 4、两个轨迹原始点搜集的距离变量  
    public float distanceBetweenPoints = 10f;

    // 5、搜集原始点的最少数量，以免识别轨迹过早出问题  
    public int minimumPointsToRecognize = 10;

    // 6、轨迹头部，即开始处点的宽度  
    public float startThickness = 0.25f;

    // 7、轨迹尾部，即结束处点的宽度  
    public float endThickness = 0.05f;

    // 8、轨迹头部，即开始处点的颜色  
    public Color startColor = new Color(0.00f, 0.67f, 1.00f);

    // 9、轨迹尾部，即结束处点的颜色  
    public Color endColor = new Color(0.48f, 0.83f, 1.00f);

    // 10、触屏手势结果枚举成员变量  
    public GestureLimitType gestureLimitType = GestureLimitType.None;

    // 11、轨迹数据存放矩阵成员变量  
    private Rect gestureLimitRect;

    // 12、轨迹渲染器成员变量  
    private LineRenderer gestureRenderer;

    // 13、虚拟的触摸点成员变量  
    private Vector3 virtualKeyPosition = Vector2.zero;

    // 14、搜集触屏的原始点个数变量  
    private List<Vector2> points = new List<Vector2>();

    // 15、搜集触屏的单个原始点变量  
    private Vector2 point;

    // 16、搜集的原始点个数统计变量  
    private int vertexCount = 0;

    // 3、进入场景时，开始调用  
    void Awake ()
    {
        // 给静态实例成员变量赋值  
        instance = this;

        // 把轨迹渲染器添加到游戏物体中，并赋值给轨迹渲染器成员变量  
        gestureRenderer = gameObject.AddComponent<LineRenderer>();

        // 初始化轨迹点的个数   
        gestureRenderer.SetVertexCount(0);

        // 绑定轨迹渲染器的材质  
        gestureRenderer.material = lineMaterial;

        // 绑定轨迹头尾的颜色  
        gestureRenderer.SetColors(startColor, endColor);

        // 绑定轨迹头尾的宽度  
        gestureRenderer.SetWidth(startThickness, endThickness);
    }

    void Start ()
    {
        if (gestureLimitType == GestureLimitType.RectBoundsClamp)
        {
        }
    }

    // 4、相当于游戏引擎每时每刻都在执行的处理函数  
    void Update ()
    {
        // 检测开关量，默认是关闭的，节约源代码执行时CPU的占有  
        if (isEnabled)
        {
            // 判断游戏运行平台，根据不同平台，给虚拟的触摸点赋值  
            if (Utility.IsTouchDevice())
            {
                // With no touch the previous position is kept.
                if (Input.touchCount > 0)
                {
                    // Only touch 0 is followed, and the z of the stored position is zero.
                    virtualKeyPosition = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y);
                }
            }
            else
            {
                // 当鼠标左键按下   
                if (Input.GetMouseButton(0))
                {
                    // 给虚拟触摸点赋值  
                    virtualKeyPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
                }
            }

            // 当鼠标左键按下   
            if (Input.GetMouseButton(0))
            {
                // 根据触屏操作的类型，进行不同类型的处理  
                switch (gestureLimitType)
                {
                    // 如果不操作  
                    case GestureLimitType.None:
                        {
                            // A point counts only when it lies more than distanceBetweenPoints
                            // from the last one; with 10, a move from (100,200) to (105,208) is
                            // about 9.4 and is dropped.
                            RegisterPoint();
                        }
                        break;
                    // 如果是忽视边框  
                    case GestureLimitType.RectBoundsIgnore:
                        {
                            // RectBoundsIgnore records points exactly as None does; only
                            // RectBoundsClamp changes the position first.
                            RegisterPoint();
                        }
                        break;
                    // 如果是钳制边框  
                    case GestureLimitType.RectBoundsClamp:
                        {
                            // 将虚拟的接触点的坐标钳制到限制矩形内  
                            virtualKeyPosition = Utility.ClampPointToRect(virtualKeyPosition, gestureLimitRect);

                            // Clamping before registering means the stored point and the drawn
                            // vertex both use the clamped position.
                            RegisterPoint();
                        }
                        break;
                }
            }

            // 当鼠标左键抬起时  
            if (Input.GetMouseButtonUp(0))
            {
                // Clearing on release makes each press start a new trail.
                ClearGesture();
            }

        }
    }

    // 5、捕捉原始点，并画出手势轨迹的函数  
    private void RegisterPoint ()
    {
        // 虚拟的手势接触点，Y坐标转换到，轨迹渲染器参考系的坐标上  
        point = new Vector2(virtualKeyPosition.x, -virtualKeyPosition.y);

        // 如果还没有点，或与上一个点的距离足够大  
        if (points.Count == 0 || (points.Count > 0 && Vector2.Distance(point, points[points.Count - 1]) > distanceBetweenPoints))
        {
            // 就把虚拟的点加入到数据里  
            points.Add(point);

            // 初始化渲染器的点数  
            gestureRenderer.SetVertexCount(++vertexCount);

            // 把2维的虚拟手势点坐标，转换到3维空间  
            Vector3 tPos = Utility.WorldCoordinateForGesturePoint(virtualKeyPosition, GestureCamera);
            // Stored points keep y negated only for the spacing check, while the drawn vertex
            // comes from the unflipped virtualKeyPosition. Setting z to zero puts every vertex on
            // one plane, and vertexCount - 1 indexes the slot just added.
            tPos.z = 0;

            // 把虚拟的点赋值给轨迹渲染器  
            gestureRenderer.SetPosition((vertexCount - 1), tPos);
        }
    }

    // 6、清除渲染器
    public void ClearGesture ()
    {
        // 清除搜集的原始点数据  
        points.Clear();

        // 清除渲染器的原始点  
        gestureRenderer.SetVertexCount(0);

        // 清除统计的原始点个数  
        vertexCount = 0;
    }
}
