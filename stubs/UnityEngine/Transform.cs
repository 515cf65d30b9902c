// Part of the stand-in for the Unity engine: Transform, kept consistent through the hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform up_;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting it keeps the world position, rotation and scale, as Unity's parent setter does.</summary>
		public Transform parent
		{
			get { return up_; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				Detach();
				up_ = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				gameObject.Refresh();
			}
		}
		internal void Attach(Transform p)
		{
			up_ = p;
			p.children.Add(this);
		}
		internal void Detach()
		{
			if (up_ != null) up_.children.Remove(this);
			up_ = null;
		}

		/// <summary>
		/// lossyScale is private in this stub, while Unity's Transform exposes it as a public
		/// read-only property.
		/// </summary>
		Vector3 lossyScale { get { return up_ == null ? localScale : Vector3.Scale(up_.lossyScale, localScale); } }
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		Vector3 ToWorld(Vector3 p)
		{
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return up_ == null ? p : up_.ToWorld(p);
		}
		Vector3 ToLocal(Vector3 p)
		{
			if (up_ != null) p = up_.ToLocal(p);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
		}

		public Vector3 position
		{
			get { return up_ == null ? localPosition : up_.ToWorld(localPosition); }
			set { localPosition = up_ == null ? value : up_.ToLocal(value); }
		}
		public Quaternion rotation
		{
			get { return up_ == null ? localRotation : up_.rotation * localRotation; }
			set { localRotation = up_ == null ? value : Quaternion.Inverse(up_.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void LookAt(Transform target)
		{
			rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
		}

		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws the List's ArgumentOutOfRangeException here, whereas Unity
		/// throws a UnityException for a child index out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		/// <summary>Each part of a '/' path names a direct child; inactive children count.</summary>
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
	}
}
