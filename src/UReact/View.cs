using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UReact;
using UReact.Views;

/// <summary>
/// The base of every UReact view. ViewPresenter builds the views from their layouts and then, over
/// the whole tree with children first, runs SetDefaultValues, wires the bindings, and runs
/// Initialize, then UpdateLayout, UpdateBehavior, UpdateCollider and UpdateEnable.
/// OnViewEnabled and OnViewDisabled run, parents first, each time a view really appears or
/// disappears, from the presenter's Start on; a view that starts hidden gets no OnViewDisabled.
/// Framework state stays out of public fields, since views gather children with GetFields.
/// </summary>
[AddComponent(typeof(UIWidget))]
[AddComponent(typeof(UIAnchor))]
[AddComponent(typeof(UIStretch))]
public class View : MonoBehaviour
{
	const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

	internal readonly Dictionary<string, ViewAction> actions = new Dictionary<string, ViewAction>();
	internal readonly List<Binding> bindings = new List<Binding>();
	internal bool ready;
	bool shown;
	float alpha = 1;
	string y;

	/// <summary>
	/// Whether the view is switched on: set by Activate and Deactivate, applied by UpdateEnable.
	/// </summary>
	public bool Enabled { get; set; }

	/// <summary>
	/// Written to the widget at once.
	/// </summary>
	public float Alpha
	{
		get { return alpha; }
		set
		{
			alpha = value;
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
				widget.alpha = value;
		}
	}

	/// <summary>
	/// The vertical position as an element size such as "-900sc"; its number is set as the local y.
	/// </summary>
	public string Y
	{
		get { return y; }
		set
		{
			y = value;
			Vector3 p = transform.localPosition;
			p.y = float.Parse(Regex.Match(value, @"^-?[\d.]+").Value, CultureInfo.InvariantCulture);
			transform.localPosition = p;
		}
	}

	/// <summary>
	/// The view's collider, added on first use.
	/// </summary>
	public BoxCollider BoxCollider
	{
		get { return GetComponent<BoxCollider>() ?? gameObject.AddComponent<BoxCollider>(); }
	}

	public virtual void SetDefaultValues()
	{
	}

	public virtual void Initialize()
	{
	}

	public virtual void UpdateLayout()
	{
	}

	/// <summary>
	/// Pushes every binding this view's layout made.
	/// </summary>
	public virtual void UpdateBehavior()
	{
		foreach (Binding b in bindings)
			b.Push();
	}

	/// <summary>
	/// A view with a bound action gets an enabled collider.
	/// </summary>
	public virtual void UpdateCollider()
	{
		foreach (ViewAction a in actions.Values)
			if (a.Bound)
				BoxCollider.enabled = true;
	}

	public virtual void UpdateEnable()
	{
		gameObject.SetActive(Enabled);
	}

	public virtual void OnViewEnabled()
	{
	}

	public virtual void OnViewDisabled()
	{
	}

	public virtual void LateUpdate()
	{
	}

	protected virtual void Start()
	{
	}

	public void Activate()
	{
		Activate(false);
	}

	/// <summary>
	/// Shows the view at once; the flag is not used.
	/// </summary>
	public void Activate(bool animate)
	{
		Enabled = true;
		UpdateEnable();
		Notify();
	}

	public void Deactivate()
	{
		Deactivate(false);
	}

	/// <summary>
	/// Hides the view at once; the flag is not used.
	/// </summary>
	public void Deactivate(bool animate)
	{
		Enabled = false;
		UpdateEnable();
		Notify();
	}

	/// <summary>
	/// Sets runOnlyOnce on the view's UIAnchor and UIStretch and enables them, so turning it off and
	/// on again makes them place the view once more.
	/// </summary>
	public void SetRunOnlyOnce(bool value)
	{
		UIAnchor anchor = GetComponent<UIAnchor>();
		if (anchor != null)
		{
			anchor.runOnlyOnce = value;
			anchor.enabled = true;
		}
		UIStretch stretch = GetComponent<UIStretch>();
		if (stretch != null)
		{
			stretch.runOnlyOnce = value;
			stretch.enabled = true;
		}
	}

	/// <summary>
	/// Sets a member of this view or of a child view, as in SetValue(() => Child.Y, "-900sc"),
	/// converting the value to the member's type. Only a change runs the member's ChangeHandler and
	/// pushes the bindings that read it.
	/// </summary>
	public void SetValue<T>(Expression<Func<T>> member, object value)
	{
		MemberExpression m = (MemberExpression)member.Body;
		((View)Eval(m.Expression)).Assign(m.Member.Name, value, true);
	}

	static object Eval(Expression e)
	{
		ConstantExpression c = e as ConstantExpression;
		if (c != null)
			return c.Value;
		MemberExpression m = (MemberExpression)e;
		return Get(m.Expression == null ? null : Eval(m.Expression), m.Member);
	}

	/// <summary>
	/// A wrapper member takes the value through its Value, which pushes its own bindings.
	/// </summary>
	internal void Assign(string member, object value, bool handle)
	{
		MemberInfo m = Member(GetType(), member);
		object old = Get(this, m);
		IViewField field = old as IViewField;
		if (field != null)
		{
			field.Boxed = Convert(value, field.ValueType);
			return;
		}
		value = Convert(value, TypeOf(m));
		if (Equals(old, value))
			return;
		Set(this, m, value);
		if (!handle)
			return;
		ChangeHandlerAttribute h = m.GetCustomAttribute<ChangeHandlerAttribute>();
		if (h != null)
			GetType().GetMethod(h.Name, All, null, Type.EmptyTypes, null).Invoke(this, null);
		foreach (Binding b in bindings.ToArray())
			if (Array.IndexOf(b.sources, member) >= 0)
				b.Push();
	}

	/// <summary>
	/// A member's value, a wrapper's unwrapped.
	/// </summary>
	internal object Read(string member)
	{
		object v = Get(this, Member(GetType(), member));
		IViewField field = v as IViewField;
		return field != null ? field.Boxed : v;
	}

	internal ViewAction Action(string name)
	{
		ViewAction a;
		if (!actions.TryGetValue(name, out a))
			actions[name] = a = new ViewAction();
		return a;
	}

	/// <summary>
	/// Creates what Unity's serializer would have: the wrappers, the actions and the lists.
	/// </summary>
	internal void Prepare()
	{
		Enabled = true;
		foreach (FieldInfo f in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType;
			if (f.GetValue(this) != null || !(typeof(IViewField).IsAssignableFrom(t) || t == typeof(ViewAction) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
				continue;
			object v = Activator.CreateInstance(t);
			f.SetValue(this, v);
			if (v is ViewAction)
				actions[f.Name] = (ViewAction)v;
		}
	}

	/// <summary>
	/// Tells each view here, parents first, that it appeared or disappeared since it was last told.
	/// </summary>
	internal void Notify()
	{
		foreach (View v in GetComponentsInChildren<View>(true))
			v.Tell();
	}

	internal void Tell()
	{
		bool on = gameObject.activeInHierarchy;
		if (!ready || on == shown)
			return;
		shown = on;
		if (on)
			OnViewEnabled();
		else
			OnViewDisabled();
	}

	void Fire(string action, object data)
	{
		ViewAction a;
		if (actions.TryGetValue(action, out a))
			a.Trigger(this, data);
	}

	// NGUI's messages, sent by UICamera.

	void OnClick()
	{
		Fire("Click", null);
	}

	void OnDoubleClick()
	{
		Fire("DoubleClick", null);
	}

	void OnPress(bool pressed)
	{
		Fire("Press", new BoolActionData { state = pressed });
	}

	void OnHover(bool over)
	{
		Fire("Hover", new BoolActionData { state = over });
	}

	void OnDragStart()
	{
		Fire("DragStart", null);
	}

	void OnDrag(Vector2 delta)
	{
		Fire("Drag", new Vector2ActionData { delta = delta });
	}

	internal static MemberInfo Member(Type type, string name)
	{
		MemberInfo m = (MemberInfo)type.GetField(name, All) ?? type.GetProperty(name, All);
		if (m == null)
			throw new MissingMemberException(type.Name, name);
		return m;
	}

	internal static Type TypeOf(MemberInfo m)
	{
		FieldInfo f = m as FieldInfo;
		return f != null ? f.FieldType : ((PropertyInfo)m).PropertyType;
	}

	static object Get(object target, MemberInfo m)
	{
		FieldInfo f = m as FieldInfo;
		return f != null ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
	}

	internal static void Set(object target, MemberInfo m, object value)
	{
		FieldInfo f = m as FieldInfo;
		if (f != null)
			f.SetValue(target, value);
		else
			((PropertyInfo)m).SetValue(target, value);
	}

	/// <summary>
	/// Text is read as a number, a bool, an enum name, a colour "r,g,b[,a]" or a vector "x,y[,z]".
	/// </summary>
	internal static object Convert(object value, Type type)
	{
		if (value == null || type.IsInstanceOfType(value))
			return value;
		IFormatProvider inv = CultureInfo.InvariantCulture;
		if (type == typeof(string))
			return System.Convert.ToString(value, inv);
		string s = value as string;
		if (s == null)
			return System.Convert.ChangeType(value, type, inv);
		if (type.IsEnum)
			return Enum.Parse(type, s);
		if (type == typeof(Color) || type == typeof(Vector2) || type == typeof(Vector3))
		{
			float[] n = Array.ConvertAll(s.Split(','), x => float.Parse(x, inv));
			if (type == typeof(Vector2))
				return new Vector2(n[0], n[1]);
			if (type == typeof(Vector3))
				return new Vector3(n[0], n[1], n[2]);
			return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
		}
		return System.Convert.ChangeType(s, type, inv);
	}
}

namespace UReact
{
	/// <summary>
	/// One way, from members of the owner (the view whose layout made it) to a member of the target:
	/// a single member, or several through a format string.
	/// </summary>
	class Binding
	{
		static readonly Regex Reference = new Regex(@"\{(\w+)(:[^}]*)?\}");

		readonly View owner, target;
		readonly string member, format;
		readonly BindingType type;
		internal readonly string[] sources;

		/// <summary>
		/// "{Name}" alone is a single binding; any other text with {Name} or {Name:format} in it is a
		/// format string.
		/// </summary>
		internal Binding(View owner, string text, View target, string member)
		{
			this.owner = owner;
			this.target = target;
			this.member = member;
			List<string> names = new List<string>();
			format = Reference.Replace(text, m =>
			{
				names.Add(m.Groups[1].Value);
				return "{" + (names.Count - 1) + m.Groups[2].Value + "}";
			});
			sources = names.ToArray();
			type = format == "{0}" ? BindingType.SingleBinding : BindingType.MultiBindingFormatString;
		}

		/// <summary>
		/// Follows the wrappers among the sources; plain fields are pushed by the owner's SetValue
		/// and UpdateBehavior.
		/// </summary>
		internal void Wire()
		{
			foreach (string name in sources)
			{
				IViewField field = View.Member(owner.GetType(), name) is FieldInfo f ? f.GetValue(owner) as IViewField : null;
				if (field != null)
					field.Changed += Push;
			}
		}

		internal void Push()
		{
			object value = type == BindingType.SingleBinding ? owner.Read(sources[0]) : string.Format(CultureInfo.InvariantCulture, format, Array.ConvertAll(sources, owner.Read));
			target.Assign(member, value, true);
		}
	}
}
