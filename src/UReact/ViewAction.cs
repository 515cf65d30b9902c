using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace UReact
{
	/// <summary>
	/// An input event of a view: Click, DoubleClick, Press, Hover, DragStart or Drag, fired by the
	/// NGUI message of the same name. Each handler is a method, named in a layout, of the view whose
	/// layout declared it.
	/// </summary>
	public class ViewAction
	{
		readonly List<KeyValuePair<View, string>> handlers = new List<KeyValuePair<View, string>>();

		internal bool Bound
		{
			get { return handlers.Count > 0; }
		}

		internal void Add(View owner, string method)
		{
			handlers.Add(new KeyValuePair<View, string>(owner, method));
		}

		/// <summary>
		/// Calls each handler with what its one parameter takes, the action data or the view that
		/// fired, or with nothing when it takes none.
		/// </summary>
		internal void Trigger(View source, object data)
		{
			foreach (KeyValuePair<View, string> h in handlers.ToArray())
			{
				MethodInfo call = null;
				object[] args = null;
				foreach (MethodInfo m in h.Key.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
				{
					if (m.Name != h.Value)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0)
						call = call ?? m;
					else if (ps.Length == 1 && (ps[0].ParameterType.IsInstanceOfType(data) || ps[0].ParameterType.IsInstanceOfType(source)))
					{
						call = m;
						args = new object[] { ps[0].ParameterType.IsInstanceOfType(data) ? data : source };
						break;
					}
				}
				if (call == null)
					Debug.LogError("UReact: " + h.Key.GetType().Name + " has no handler " + h.Value);
				else
					call.Invoke(h.Key, args);
			}
		}
	}
}

namespace UReact.Views
{
	/// <summary>
	/// Press and Hover: whether the pointer went down (or came over).
	/// </summary>
	public class BoolActionData
	{
		public bool state;
	}

	/// <summary>
	/// Drag: the pointer's move since the last Drag, in screen pixels.
	/// </summary>
	public class Vector2ActionData
	{
		public Vector2 delta;
	}
}
