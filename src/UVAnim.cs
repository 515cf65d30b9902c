/*
 * Scrolls the ADs material's texture sideways in quarter steps, each eased over about a second,
 * then pauses a second before the next. The coroutine and Update hand off through wait and timer
 * t, and IsPlaying keeps two runs from overlapping.
 */
using UnityEngine;
using System.Collections;

public class UVAnim : MonoBehaviour {
    private bool IsPlaying; //是否播放动画
    private Vector2 offset; //滑稽的贴图的属性
    private Vector2 offset2; //广告承载面两个uv之间切换
    private Material mat;

    public GameObject ADs;

    // Use this for initialization
    void Start () {
        mat = ADs.GetComponent<MeshRenderer>().material;
        offset = mat.mainTextureOffset;
        offset2 = mat.mainTextureOffset;

        wait = false;
        IsPlaying = false;
        t = 0f;

        StartCoroutine(MoveAnim());
    }

    //广告时间切换
    private bool wait; //计时开始
    private float t; //计时器
                    // Update is called once per frame
    void Update()
    {
        if (wait)
        {
            t += Time.deltaTime;
            if (t > 1f)
            {
                StartCoroutine(MoveAnim());
                wait = false;
            }
        }
    }

    public IEnumerator MoveAnim()
    {
        if (IsPlaying)
        {
            yield break;
        }
        IsPlaying = true;
        float tt = 0f;
        while(tt <= 1f)
        {
            offset.x = 0.25f * tt+ offset2.x;
            mat.mainTextureOffset = offset;
            tt += Time.deltaTime;
            yield return null;
        }
        // Snaps to exactly a quarter past the previous stop and wraps at 1: from 0.75 it reaches
        // 1.0 and becomes 0.
        offset.x =offset2.x + 0.25f;
        if (offset.x >= 1f)
        {
            offset.x -= 1f;
        }
        offset2 = offset;
        mat.mainTextureOffset = offset;
        IsPlaying = false;

        //广告轮换开始
        t = 0f;
        wait = true;
    }
}
