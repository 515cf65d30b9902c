// Stands in for NGUI 3.x UICamera: no raycasts; Notify delivers NGUI's event messages to an object.
using UnityEngine;

/// <summary>
/// Events reach an object through Notify as NGUI's messages (OnClick, OnDoubleClick, OnPress(bool),
/// OnDrag(Vector2), OnDragStart, OnHover(bool)); the object last sent OnPress(true) counts as pressed
/// until it is sent OnPress(false).
/// </summary>
public class UICamera : MonoBehaviour
{
	public bool allowMultiTouch = true;

	static GameObject mPressed;

	public static bool IsPressed(GameObject go)
	{
		return go != null && go == mPressed;
	}

	/// <summary>
	/// Sends the message to every component of go; an inactive or missing object gets nothing.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy)
			return;
		if (funcName == "OnPress")
			mPressed = (bool)obj ? go : null;
		go.SendMessage(funcName, obj);
	}
}
