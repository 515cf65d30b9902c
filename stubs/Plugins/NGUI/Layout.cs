// Stands in for NGUI 3.x UIAnchor and UIStretch: the offsets and sizes are kept as plain fields; nothing is laid out.
using UnityEngine;

/// <summary>
/// Anchors an object to a side of the camera; relativeOffset is in screen fractions.
/// </summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
	public bool runOnlyOnce = true;
}

/// <summary>
/// Sizes an object to a fraction of the camera; relativeSize is in screen fractions.
/// </summary>
public class UIStretch : MonoBehaviour
{
	public Camera uiCamera;
	public Vector2 relativeSize = Vector2.one;
	public bool runOnlyOnce = true;
}
