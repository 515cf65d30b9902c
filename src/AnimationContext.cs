/*
 * Plays short UI and scene tweens as coroutines hosted on one scene-wide instance that Awake
 * publishes through Instance. Each StartAnimN method starts the matching AnimN coroutine and
 * returns at once. The coroutine moves t from 0 toward 1 by Time.deltaTime times a speed factor,
 * so a factor k lasts about 1/k seconds. Each frame it writes scale, anchor offset, alpha or
 * rotation, taken from t or from an AnimationCurve sampled at t. Most coroutines snap to an end
 * state when the loop finishes, and most View and Image variants hold SetRunOnlyOnce at false
 * during the run, setting it back to true before any callback fires.
 */
using UnityEngine;
using System;
using System.Collections;

public class AnimationContext : MonoBehaviour
{
    public AnimationCurve Anim1Curve;
    public AnimationCurve Anim2Curve;
    public AnimationCurve BallPosition;     //小球位置
    public AnimationCurve BallScale;        //小球比例
    public AnimationCurve BallAlpha;        //小球透明度
    public AnimationCurve BallRotation;     //小球旋转
    public AnimationCurve ShadowScale;      //球影比例
    public AnimationCurve ShadowAlpha;      //球影透明度
    public AnimationCurve MainPageBtm;      //主页按钮的动画
    public AnimationCurve SaleAndSpin;      
    public AnimationCurve MoreAndCup;
    public AnimationCurve Profile;
    public AnimationCurve LevelUpAlpha;
    public AnimationCurve LevelUpScale;
    public AnimationCurve LevelUpEffAlpha;
    public AnimationCurve CountDownScale;
    public AnimationCurve CountDownAlpha;
    /// <summary>
    /// Set in Awake, so Instance is null before this component has woken, and a later Awake on
    /// another copy replaces it.
    /// </summary>
    private static AnimationContext instance;
    /// <summary>
    /// StartAnim10 does nothing while this is true, and Anim10 sets it back to false when it
    /// finishes.
    /// </summary>
    private bool Gate_Anim10 = false;
    public static AnimationContext Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// The Start methods return before any frame of the animation has played, so code that must run
    /// after it belongs in the callbacks where they are offered.
    /// </summary>
    public void StartAnim1(GameObject go)
    {
        StartCoroutine(Anim1(go));
    }

    /// <summary>
    /// The speed factor is 3: at 60 fps t grows by about 0.05 per frame, which is about 20 frames.
    /// The final line forces unit scale whatever value Anim1Curve ends on.
    /// </summary>
    public IEnumerator Anim1(GameObject go)
    {
        float t = 0;
        while (t < 1)
        {
            go.transform.localScale = Vector3.one * Anim1Curve.Evaluate(t);
            t += Time.deltaTime * 3;
            yield return null;
        }
        go.transform.localScale = Vector3.one;
    }
    
    public void StartAnim2(GameObject g, GameObject go)
    {
        StartCoroutine(Anim2(g, go));
    }

    /// <summary>
    /// Fades g in linearly from alpha 0 to 1 over about half a second, then pins alpha at exactly
    /// 1.
    /// </summary>
    public IEnumerator Anim2(GameObject g, GameObject go)
    {
        float t = 0;
        while (t <= 1)
        {
            g.GetComponent<UIWidget>().alpha = t;
            t += Time.deltaTime * 2;
            yield return null;
        }
        g.GetComponent<UIWidget>().alpha = 1;
    }
    // 从下往上移动
    public void StartAnim3(View go, Action cb, Action cc = null)
    {
        StartCoroutine(Anim3(go, cb, cc));
    }

    /// <summary>
    /// Rises from y offset -0.14 to 0 while fading in over about 0.38 s (factor 2.6). For example,
    /// at t = 0.5 the offset is -0.07 and alpha is 0.5. cb runs before cc, and either may be null.
    /// </summary>
    public IEnumerator Anim3(View go, Action cb, Action cc)
    {
        float t = 0;
        go.SetRunOnlyOnce(false);
        while (t <= 1)
        {
            go.GetComponent<UIAnchor>().relativeOffset.y = -0.14f + 0.14f * t;
            go.GetComponent<UIWidget>().alpha = t;
            t += Time.deltaTime * 2.6f;
            yield return null;
        }
        go.GetComponent<UIAnchor>().relativeOffset.y = 0;
        go.GetComponent<UIWidget>().alpha = 1;
        // Reset before the callbacks, so they see the finished state.
        go.SetRunOnlyOnce(true);
        if (cb != null)
        {
            cb();
        }
        if (cc != null)
        {
            cc();
        }
    }
    public void StartAnim4(View go, Action cb)
    {
        StartCoroutine(Anim4(go, cb));
    }

    /// <summary>
    /// Reverse of Anim3: drops from y offset 0 to -0.14 while fading out over about 0.5 s. The
    /// offset is snapped to -0.14 afterwards.
    /// </summary>
    public IEnumerator Anim4(View go, Action cb)
    {
        float t = 0;
        go.SetRunOnlyOnce(false);
        while (t <= 1)
        {
            go.GetComponent<UIAnchor>().relativeOffset.y = -0.14f * t;
            go.GetComponent<UIWidget>().alpha = 1 - t;
            t += Time.deltaTime * 2;
            yield return null;
        }
        go.GetComponent<UIAnchor>().relativeOffset.y = -0.14f;
        go.SetRunOnlyOnce(true);
        if (cb != null)
        {
            cb();
        }
    }

    // 从上往下移动
    public void StartAnim5(View go, Action cb)
    {
        StartCoroutine(Anim5(go, cb));
    }
    public void StartAnim5(View go)
    {
        StartCoroutine(Anim5(go, null));
    }
    /// <summary>
    /// Slides down from y offset 0.1 to 0 while fading in over about 0.38 s. The overload without a
    /// callback passes null.
    /// </summary>
    public IEnumerator Anim5(View go, Action cb)
    {
        float t = 0;
        go.SetRunOnlyOnce(false);
        while (t <= 1)
        {
            go.GetComponent<UIAnchor>().relativeOffset.y = 0.1f + -0.1f * t;
            go.GetComponent<UIWidget>().alpha = t;
            t += Time.deltaTime * 2.6f;
            yield return null;
        }
        go.GetComponent<UIAnchor>().relativeOffset.y = 0;
        go.SetRunOnlyOnce(true);
        if (cb != null)
        {
            cb();
        }
    }

    public void StartAnim6(View go, Action cb)
    {
        StartCoroutine(Anim6(go, cb));
    }
    public void StartAnim6(View go)
    {
        StartCoroutine(Anim6(go, null));
    }
    /// <summary>
    /// Reverse of Anim5: rises from y offset 0 to 0.1 while fading out over about 0.5 s, then snaps
    /// to 0.1.
    /// </summary>
    public IEnumerator Anim6(View go, Action cb)
    {
        float t = 0;
        go.SetRunOnlyOnce(false);
        while (t <= 1)
        {
            go.GetComponent<UIAnchor>().relativeOffset.y = 0.1f * t;
            go.GetComponent<UIWidget>().alpha = 1 - t;
            t += Time.deltaTime * 2f;
            yield return null;
        }
        go.GetComponent<UIAnchor>().relativeOffset.y = 0.1f;
        go.SetRunOnlyOnce(true);
        if (cb != null)
        {
            cb();
        }
    }

    public void StartAnim7(View go, Action cb)
    {
        StartCoroutine(Anim7(go, cb));
    }

    /// <summary>
    /// Slides in horizontally from x offset -1.1 to 0 over about 0.5 s, with no alpha change.
    /// </summary>
    public IEnumerator Anim7(View go, Action cb)
    {
        float t = 0;
        go.SetRunOnlyOnce(false);
        while (t <= 1)
        {
            go.GetComponent<UIAnchor>().relativeOffset.x = -1.1f + t * 1.1f;
            t += Time.deltaTime * 2;
            yield return null;
        }
        go.GetComponent<UIAnchor>().relativeOffset.x = 0;
        go.SetRunOnlyOnce(true);
        if (cb != null)
        {
            cb();
        }
    }
    public void StartAnim8(View go)
    {
        StartCoroutine(Anim8(go));
    }

    /// <summary>
    /// Reverse of Anim7: slides from x offset 0 to -1.1 over about 0.5 s, with no callback.
    /// </summary>
    public IEnumerator Anim8(View go)
    {
        float t = 0;
        go.SetRunOnlyOnce(false);
        while (t <= 1)
        {
            go.GetComponent<UIAnchor>().relativeOffset.x = -t * 1.1f;
            t += Time.deltaTime * 2;
            yield return null;
        }
        go.GetComponent<UIAnchor>().relativeOffset.x = -1.1f;
        go.SetRunOnlyOnce(true);
    }
    public void StartAnim9(View go, bool ac)
    {
        StartCoroutine(Anim9(go, ac));
    }

    /// <summary>
    /// With ac true, slides x from 0 to -0.44 over about a third of a second. With ac false, it
    /// snaps x to 0 in the same frame without touching SetRunOnlyOnce. Both branches leave the
    /// anchor enabled.
    /// </summary>
    public IEnumerator Anim9(View go, bool ac)
    {
        float t = 0;
        if (ac)
        {
            go.SetRunOnlyOnce(false);
            while (t <= 1)
            {
                go.GetComponent<UIAnchor>().relativeOffset.x = -0.44f * t;
                t += Time.deltaTime * 3;
                yield return null;
            }
            go.GetComponent<UIAnchor>().relativeOffset.x = -0.44f;
            go.GetComponent<UIAnchor>().enabled = true;
            go.SetRunOnlyOnce(true);
            // Only after the slide completes, and only while the tutorial reports step 24, does it
            // trigger SetStep21Hand.
            if (NewPlayerTeach.Instance.IsInTeach() && NewPlayerTeach.Instance.GetStep() == 24)
            {
                NewPlayerTeach.Instance.SetStep21Hand();
            }
        }
        else
        {
            go.GetComponent<UIAnchor>().relativeOffset.x = 0;
            go.GetComponent<UIAnchor>().enabled = true;
        }
    }

    public void StartAnim10(GameObject go, GameObject g)
    {
        if (Gate_Anim10)
        {
            return;
        }
        StartCoroutine(Anim10(go, g));
    }

    /// <summary>
    /// The starting y is read once, so g rises 0.8 above wherever it began while fading out over
    /// about one second.
    /// </summary>
    public IEnumerator Anim10(GameObject go, GameObject g)
    {
        float t = 0;
        float BeginPos = g.GetComponent<UIAnchor>().relativeOffset.y;
        while (t <= 1)
        {
            g.GetComponent<UIWidget>().alpha = 1 - t;
            UIAnchor ua = g.GetComponent<UIAnchor>();
            ua.relativeOffset.y = BeginPos + 0.8f * t;
            // Re-enabled every frame so the new offset is applied.
            ua.enabled = true;
            t += Time.deltaTime;
            yield return null;
        }
        // go is destroyed immediately, not at frame end. g is only animated.
        DestroyImmediate(go);
        Gate_Anim10 = false;
    }
    //小球与球影动画
    public void StartAnim11(Image ball, Image shadow)
    {
        StartCoroutine(Anim11(ball, shadow));
    }

    /// <summary>
    /// Runs for about one second. The ball's y offset is 0.2 - 0.4 * BallPosition(t), so curve
    /// values 0 and 1 give 0.2 and -0.2. The final snap to -0.2 matches a curve that ends at 1.
    /// </summary>
    public IEnumerator Anim11(Image ball, Image shadow)
    {
        float t = 0;
        ball.SetRunOnlyOnce(false);
        shadow.SetRunOnlyOnce(false);
        while (t <= 1)
        {
            ball.GetComponent<UIAnchor>().relativeOffset.y = -0.4f * (BallPosition.Evaluate(t)) + (0.2f);
            // Maps a curve value c to a scale of 0.3 + 0.7c, so c = 0 gives 0.3 and c = 1 gives
            // full size. The shadow below uses the same mapping.
            ball.transform.localScale = (Vector3.one - Vector3.one * 0.3f) * BallScale.Evaluate(t) + Vector3.one * 0.3f;
            ball.transform.localEulerAngles = new Vector3(0, 0, 360 * BallRotation.Evaluate(t));
            ball.GetComponent<UIWidget>().alpha = 1 * BallAlpha.Evaluate(t);
            // The shadow moves linearly from -0.13 to -0.31, the same value the final snap uses.
            shadow.GetComponent<UIAnchor>().relativeOffset.y = (-0.18f) * t + (-0.13f);
            shadow.transform.localScale = (Vector3.one - Vector3.one * 0.3f) * ShadowScale.Evaluate(t) + Vector3.one * 0.3f;
            shadow.GetComponent<UIWidget>().alpha = 1 * ShadowAlpha.Evaluate(t);
            t += Time.deltaTime;
            yield return null;
        }
        ball.GetComponent<UIAnchor>().relativeOffset.y = -0.2f;
        ball.transform.localScale = Vector3.one;
        ball.GetComponent<UIWidget>().alpha = 1;
        ball.transform.localEulerAngles = Vector3.zero;
        shadow.GetComponent<UIAnchor>().relativeOffset.y = -0.31f;
        shadow.transform.localScale = Vector3.one;
        shadow.GetComponent<UIWidget>().alpha = 1;
        ball.SetRunOnlyOnce(true);
        shadow.SetRunOnlyOnce(true);
    }

    public void StartAnim12(Image go)
    {
        StartCoroutine(Anim12(go));
    }

    /// <summary>
    /// Scales go by MainPageBtm for about one second with no final snap, so the scale stays at the
    /// last sampled curve value.
    /// </summary>
    public IEnumerator Anim12(Image go)
    {
        float t = 0;
        while (t < 1)
        {
            go.transform.localScale = Vector3.one * MainPageBtm.Evaluate(t);
            t += Time.deltaTime;
            yield return null;
        }
    }

    public void StartAnim13(Image go1, Image go2)
    {
        StartCoroutine(Anim13(go1, go2));
    }

    public IEnumerator Anim13(Image go1, Image go2)
    {
        float t = 0;
        go1.SetRunOnlyOnce(false);
        go2.SetRunOnlyOnce(false);
        while (t <= 1)
        {
            // The two images mirror each other: a curve value of 0 puts them at -0.45 and 0.45,
            // and 1 puts them at 0.05 and -0.05, matching the snap below.
            go1.GetComponent<UIAnchor>().relativeOffset.x = 0.5f * SaleAndSpin.Evaluate(t) + -0.45f;
            go2.GetComponent<UIAnchor>().relativeOffset.x = -0.5f * SaleAndSpin.Evaluate(t) + 0.45f;
            t += Time.deltaTime;
            yield return null;
        }
        go1.GetComponent<UIAnchor>().relativeOffset.x = 0.05f;
        go2.GetComponent<UIAnchor>().relativeOffset.x = -0.05f;
        go1.SetRunOnlyOnce(true);
        go2.SetRunOnlyOnce(true);
    }

    public void StartAnim14(Image go1, Image go2)
    {
        StartCoroutine(Anim14(go1, go2));
    }

    public IEnumerator Anim14(Image go1, Image go2)
    {
        float t = 0;
        go1.SetRunOnlyOnce(false);
        go2.SetRunOnlyOnce(false);
        while (t < 1)
        {
            // Mirrored again: a curve value of 0 gives -0.24 and 0.24, and 1 brings both to 0.
            go1.GetComponent<UIAnchor>().relativeOffset.x = 0.24f * MoreAndCup.Evaluate(t) + -0.24f;
            go2.GetComponent<UIAnchor>().relativeOffset.x = -0.24f * MoreAndCup.Evaluate(t) + 0.24f;
            t += Time.deltaTime;
            yield return null;
        }
        go1.GetComponent<UIAnchor>().relativeOffset.x = 0f;
        go2.GetComponent<UIAnchor>().relativeOffset.x = 0f;
        go1.SetRunOnlyOnce(true);
        go2.SetRunOnlyOnce(true);
    }
    public void StartAnim15(Image go)
    {
        StartCoroutine(Anim15(go));
    }

    public IEnumerator Anim15(Image go)
    {
        float t = 0;
        go.SetRunOnlyOnce(false);
        while (t < 1)
        {
            // Maps a curve value c to 0.425 - 0.1c, so c = 1 gives 0.325, the snapped end value.
            go.GetComponent<UIAnchor>().relativeOffset.y = -0.1f * this.Profile.Evaluate(t) + 0.425f;
            t += Time.deltaTime;
            yield return null;
        }
        go.GetComponent<UIAnchor>().relativeOffset.y = 0.325f;
        go.SetRunOnlyOnce(true);
    }
}
