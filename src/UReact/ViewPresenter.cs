using System;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

// Layout format. Each View class may have one JSON file, Resources/UReact/<Class>.json, holding what
// every view of the class gets; the root layout passed to ViewPresenter.Build has the same form.
//   { "set": {..}, "actions": {..}, "children": [ element, .. ] }
// An element (comments and trailing commas are allowed):
//   { "id": "CountdownLabel",   GameObject name; fills the owner's field of that name
//     "type": "Label",          class, global or UReact; default: that field's type, else the View
//                               class named like the id (screens), else Group
//     "active": false,          starts hidden (after Initialize); default shown
//     "set": { "Text": "{Countdown}", "Color": "1,0.5,0,1", "UIStretch.relativeSize": "0.37,0.1" },
//     "actions": { "Click": "Back" },
//     "children": [ .. ] }
// The owner is the view whose file holds the element: its fields are filled, its members are the
// binding sources, its methods the handlers. An element of a class that has a file is built from
// that file first; the element's set, actions and children apply after it.
// set: member -> text (or a JSON number/bool), converted to the member's type: numbers, bools, enum
//   names, colours "r,g,b[,a]", vectors "x,y[,z]". "{Name}" alone binds the owner's member Name (a
//   wrapper such as _int, or a field) one way to the member; text holding {Name} or {Name:format}
//   is a format string. "Component.member" ("Transform.localPosition", "UIAnchor.side",
//   "UIWidget.depth", "UIPanel.depth") sets a component's field once, adding the component if
//   missing. Don't set Text or Src on labels and sprites whose UILabel/UISprite the code writes.
// actions: Click, DoubleClick, Press, Hover, DragStart or Drag -> the owner's method, taking
//   nothing, the view that fired (View or a subclass), or BoolActionData / Vector2ActionData.
// A ViewSwitcher's child views are its screens; set its "StartView" to the first one shown.

namespace UReact
{
	/// <summary>
	/// The UI root's component. Build makes the root (tagged ViewPresenter, with children Camera and
	/// PanelRoot, the views under PanelRoot) and sets every view up at once; Start then tells the
	/// views that are visible that they are enabled.
	/// </summary>
	public class ViewPresenter : MonoBehaviour
	{
		Camera uiCamera;

		/// <summary>
		/// Builds the UI from Resources/UReact/&lt;layout&gt;.json and returns its root.
		/// </summary>
		public static GameObject Build(string layout)
		{
			GameObject root = new GameObject("UI");
			root.tag = "ViewPresenter";
			ViewPresenter presenter = root.AddComponent<ViewPresenter>();
			presenter.uiCamera = Child("Camera", root.transform).AddComponent<Camera>();
			presenter.uiCamera.gameObject.AddComponent<UICamera>();
			GameObject panel = Child("PanelRoot", root.transform);
			panel.AddComponent<UIPanel>();
			presenter.Apply(Load(layout), null, null, panel.transform);

			View[] views = panel.GetComponentsInChildren<View>(true);
			Array.Reverse(views);
			foreach (View v in views)
				v.SetDefaultValues();
			foreach (View v in views)
				foreach (Binding b in v.bindings)
					b.Wire();
			foreach (View v in views)
				v.Initialize();
			foreach (View v in views)
			{
				v.UpdateLayout();
				v.UpdateBehavior();
				v.UpdateCollider();
				v.UpdateEnable();
			}
			foreach (ViewSwitcher s in panel.GetComponentsInChildren<ViewSwitcher>(true))
				s.SwitchTo(s.StartView);
			return root;
		}

		void Start()
		{
			View[] views = GetComponentsInChildren<View>(true);
			foreach (View v in views)
				v.ready = true;
			foreach (View v in views)
				v.Tell();
		}

		static GameObject Child(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			return go;
		}

		static JsonElement Load(string name)
		{
			TextAsset file = Resources.Load("UReact/" + name, typeof(TextAsset)) as TextAsset;
			if (file == null)
				throw new ArgumentException("UReact: no layout " + name);
			return JsonDocument.Parse(file.text, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }).RootElement;
		}

		/// <summary>
		/// A class by name, global, in UReact or in UnityEngine.
		/// </summary>
		static Type Find(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UReact." + name) ?? a.GetType("UnityEngine." + name);
				if (t != null)
					return t;
			}
			return null;
		}

		/// <summary>
		/// Applies a layout part to view (null for the root): its members, actions and children.
		/// </summary>
		void Apply(JsonElement e, View view, View owner, Transform parent)
		{
			JsonElement x;
			if (e.TryGetProperty("set", out x))
				foreach (JsonProperty p in x.EnumerateObject())
				{
					string text = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
					int dot = p.Name.IndexOf('.');
					if (dot > 0)
					{
						string type = p.Name.Substring(0, dot);
						Component c = view.GetComponent(type) ?? view.gameObject.AddComponent(Find(type));
						MemberInfo m = View.Member(c.GetType(), p.Name.Substring(dot + 1));
						View.Set(c, m, View.Convert(text, View.TypeOf(m)));
					}
					else if (text.Contains("{"))
						owner.bindings.Add(new Binding(owner, text, view, p.Name));
					else
						view.Assign(p.Name, text, false);
				}
			if (e.TryGetProperty("actions", out x))
				foreach (JsonProperty p in x.EnumerateObject())
					view.Action(p.Name).Add(owner, p.Value.GetString());
			if (e.TryGetProperty("active", out x) && !x.GetBoolean())
				view.Enabled = false;
			if (e.TryGetProperty("children", out x))
				foreach (JsonElement c in x.EnumerateArray())
					Element(c, owner, view != null ? view.transform : parent);
		}

		void Element(JsonElement e, View owner, Transform parent)
		{
			JsonElement x;
			string id = e.TryGetProperty("id", out x) ? x.GetString() : null;
			FieldInfo field = owner != null && id != null ? owner.GetType().GetField(id) : null;
			Type type;
			if (e.TryGetProperty("type", out x))
				type = Find(x.GetString());
			else if (field != null)
				type = field.FieldType;
			else
			{
				type = id != null ? Find(id) : null;
				if (type == null || !typeof(View).IsAssignableFrom(type))
					type = typeof(Group);
			}
			if (type == null || !typeof(View).IsAssignableFrom(type))
				throw new ArgumentException("UReact: " + id + " is no View");
			View view = Create(type, id ?? type.Name, parent);
			if (field != null)
				field.SetValue(owner, view);
			Apply(e, view, owner, parent);
		}

		/// <summary>
		/// A view of the type with the components its class asks for, built from its class's file.
		/// </summary>
		View Create(Type type, string name, Transform parent)
		{
			GameObject go = Child(name, parent);
			View view = (View)go.AddComponent(type);
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (AddComponentAttribute a in t.GetCustomAttributes(typeof(AddComponentAttribute), false))
					if (go.GetComponent(a.Type) == null && !Removed(type, a.Type))
						go.AddComponent(a.Type);
			if (go.GetComponent<UIAnchor>() != null)
				go.GetComponent<UIAnchor>().uiCamera = uiCamera;
			if (go.GetComponent<UIStretch>() != null)
				go.GetComponent<UIStretch>().uiCamera = uiCamera;
			view.Prepare();
			if (Resources.Load("UReact/" + type.Name, typeof(TextAsset)) != null)
				Apply(Load(type.Name), view, view, null);
			return view;
		}

		static bool Removed(Type type, Type component)
		{
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (RemoveComponentAttribute r in t.GetCustomAttributes(typeof(RemoveComponentAttribute), false))
					if (r.Type == component)
						return true;
			return false;
		}
	}
}
