// Stands in for NGUI 3.x clipping and lists: UIPanel, UIDrawCall.Clipping, UIScrollView, UIDragScrollView, UIGrid's sorts, BetterList and NGUITools.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A clipping panel. Its clip region has no size here, so all four world corners are the clip
/// centre: the panel's position moved by clipOffset.
/// </summary>
public class UIPanel : MonoBehaviour
{
	public delegate void OnClippingMoved(UIPanel panel);

	public Vector2 clipOffset;
	public Vector2 clipSoftness;
	public UIDrawCall.Clipping clipping;
	public int depth;
	public OnClippingMoved onClipMove;

	public Vector3[] worldCorners
	{
		get
		{
			Vector3 c = transform.position + new Vector3(clipOffset.x, clipOffset.y, 0f);
			return new Vector3[] { c, c, c, c };
		}
	}
}

public static class UIDrawCall
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public Movement movement = Movement.Horizontal;
	public bool iOSDragEmulation;
	public bool disableDragIfFits;
	public bool restrictWithinPanel;
}

public class UIDragScrollView : MonoBehaviour
{
}

public static class UIGrid
{
	/// <summary>
	/// Left to right.
	/// </summary>
	public static int SortHorizontal(Transform a, Transform b)
	{
		return a.localPosition.x.CompareTo(b.localPosition.x);
	}

	/// <summary>
	/// Top to bottom.
	/// </summary>
	public static int SortVertical(Transform a, Transform b)
	{
		return b.localPosition.y.CompareTo(a.localPosition.y);
	}
}

public class BetterList<T>
{
	public delegate int CompareFunc(T left, T right);

	List<T> items = new List<T>();

	public int size { get { return items.Count; } }

	public T this[int i] { get { return items[i]; } }

	public void Add(T item)
	{
		items.Add(item);
	}

	public void Clear()
	{
		items.Clear();
	}

	public void Sort(CompareFunc comparer)
	{
		items.Sort((a, b) => comparer(a, b));
	}
}

public static class NGUITools
{
	/// <summary>
	/// The object itself first, then its parents; null when none has a T.
	/// </summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
				return comp;
		}
		return null;
	}

	public static void SetActive(GameObject go, bool state, bool compatibilityMode)
	{
		go.SetActive(state);
	}
}
