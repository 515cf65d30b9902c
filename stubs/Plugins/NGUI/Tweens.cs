// Stands in for NGUI 3.x tweens (UITweener, TweenPosition, TweenScale); they keep their settings and animate nothing.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style;
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
}

public class TweenScale : UITweener
{
}
