using System;
using UnityEngine;

namespace UReact
{
	/// <summary>
	/// What the presenter needs of any value wrapper: the value boxed, its type, and the bindings
	/// to push when it changes.
	/// </summary>
	interface IViewField
	{
		object Boxed { get; set; }
		Type ValueType { get; }
		Action Changed { get; set; }
	}

	/// <summary>
	/// A view value that its layout's bindings follow. The presenter creates every wrapper field of
	/// a view. Setting Value pushes the bindings; DirectValue sets it silently, and the next push
	/// shows it.
	/// </summary>
	public class ViewField<T> : IViewField
	{
		T value;
		Action changed;

		public T Value
		{
			get { return value; }
			set
			{
				this.value = value;
				if (changed != null)
					changed();
			}
		}

		public T DirectValue
		{
			set { this.value = value; }
		}

		Action IViewField.Changed
		{
			get { return changed; }
			set { changed = value; }
		}

		object IViewField.Boxed
		{
			get { return value; }
			set { Value = (T)value; }
		}

		Type IViewField.ValueType
		{
			get { return typeof(T); }
		}

		public static implicit operator T(ViewField<T> field)
		{
			return field.Value;
		}
	}

	public class _int : ViewField<int>
	{
	}

	public class _string : ViewField<string>
	{
	}

	public class _bool : ViewField<bool>
	{
	}

	public class _Color : ViewField<Color>
	{
	}
}
