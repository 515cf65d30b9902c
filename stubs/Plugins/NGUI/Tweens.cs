// Stands in for NGUI 3.x tweens (UITweener, TweenPosition, TweenScale), with this game's UITweenerStyle name; they keep their settings and animate nothing.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum UITweenerStyle { Once, Loop, PingPong }

	public UITweenerStyle style;
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
}

public class TweenScale : UITweener
{
}
