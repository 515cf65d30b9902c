// Part of the stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool da = Dead(a), db = Dead(b);
			return da || db ? da && db : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>A GameObject (or a component's object) is cloned with its children, components and field values.</summary>
		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return Cloner.Clone(go);
			if (original is Component c) return Cloner.Clone(c.gameObject).GetComponents<Component>()[c.gameObject.components.IndexOf(c)];
			Object copy = (Object)original.MemberwiseClone();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		/// <summary>
		/// Destroy removes the object at once here, just like DestroyImmediate; Unity's Destroy
		/// waits until the end of the current frame, so code after the call still sees the object
		/// alive.
		/// </summary>
		public static void Destroy(Object o) { DestroyImmediate(o); }

		public static void DestroyImmediate(Object o)
		{
			if (Dead(o)) return;
			if (o is GameObject go) go.Kill();
			else if (o is Component c) c.Kill();
			else o.destroyed = true;
		}

		/// <summary>
		/// Empty in this stub; Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true;
		/// <summary>False for prefab templates kept outside the scene (Resources).</summary>
		internal bool inScene = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			this.inScene = inScene;
			tf = new Transform { gameObject = this };
			components.Add(tf);
			if (inScene) Host.objects.Add(this);
		}

		readonly Transform tf;
		public Transform transform { get { return tf; } }
		public GameObject gameObject { get { return this; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Light light { get { return GetComponent<Light>(); } }

		/// <summary>A cube or sphere with a mesh and renderer; the cube also gets a BoxCollider.</summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>().mesh = new Mesh();
			go.AddComponent<MeshRenderer>();
			// Only the cube gets a collider here; Unity's CreatePrimitive also gives a sphere a
			// SphereCollider.
			if (type == PrimitiveType.Cube) go.AddComponent<BoxCollider>();
			return go;
		}
		public string tag = "Untagged";
		public int layer;
		public bool CompareTag(string t) { return tag == t; }

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy
		{
			get { return self && inScene && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		/// <summary>Deactivation stops the subtree's coroutines; activation wakes the components not yet awoken.</summary>
		public void SetActive(bool value)
		{
			if (self == value) return;
			self = value;
			Refresh();
		}

		public void SetActiveRecursively(bool value)
		{
			self = value;
			foreach (Transform t in transform) t.gameObject.SetActiveRecursively(value);
			Refresh();
		}

		/// <summary>
		/// Activation here only runs Awake and deactivation only stops coroutines; Unity also calls
		/// OnEnable and OnDisable on the behaviours.
		/// </summary>
		internal void Refresh()
		{
			bool on = activeInHierarchy;
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour mb)) continue;
				if (!on) mb.StopAllCoroutines();
				else mb.WakeUp();
			}
			foreach (Transform t in transform) t.gameObject.Refresh();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb)
			{
				Host.behaviours.Add(mb);
				if (activeInHierarchy) mb.WakeUp();
			}
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
		/// <summary>Matches the component's class name.</summary>
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>() { List<T> l = new List<T>(); foreach (Component c in components) if (c is T t) l.Add(t); return l.ToArray(); }

		/// <summary>Self first, then children depth first; inactive objects only when asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> l = new List<T>();
			Collect(l, includeInactive);
			return l.ToArray();
		}
		void Collect<T>(List<T> l, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T t) l.Add(t);
			foreach (Transform ch in transform) ch.gameObject.Collect(l, includeInactive);
		}
		public T GetComponentInChildren<T>() { T[] a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default(T); }
		public Component GetComponentInChildren(Type type)
		{
			foreach (Component c in GetComponentsInChildren<Component>()) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		/// <summary>Calls methodName (public or not, with no or one parameter) on every component of an active object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A method that no component has is silently skipped here, while Unity's SendMessage
			// by default logs an error that the message has no receiver.
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = Host.FindMethod(c.GetType(), methodName, true);
				if (m == null || c.destroyed) continue;
				ParameterInfo[] ps = m.GetParameters();
				object arg = value ?? (ps.Length == 1 && ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null);
				Host.Invoke(c, m, ps.Length == 0 ? null : new object[] { arg });
			}
		}

		public static GameObject Find(string name)
		{
			// Only an exact name matches; Unity's GameObject.Find also accepts a path such as
			// parent/child.
			foreach (GameObject go in Host.objects) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			// A tag that is not defined just matches nothing in this stub, unlike Unity, which
			// throws.
			foreach (GameObject go in Host.objects) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		internal void Kill()
		{
			foreach (Transform t in transform) t.gameObject.Kill();
			transform.Detach();
			foreach (Component c in components.ToArray()) c.Kill(true);
			destroyed = true;
			Host.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Animation animation { get { return go.GetComponent<Animation>(); } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }
		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

		/// <summary>After Instantiate copied the fields: an engine component makes its own state its own.</summary>
		internal virtual void Cloned() { }

		internal void Kill(bool withObject = false)
		{
			if (this is Transform && !withObject) return;
			if (this is MonoBehaviour mb) { mb.StopAllCoroutines(); Host.behaviours.Remove(mb); }
			go.components.Remove(this);
			destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so switching it calls nothing; Unity's enabled property calls
		/// OnEnable or OnDisable.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal void WakeUp()
		{
			if (awoken) return;
			awoken = true;
			Host.Message(this, "Awake");
		}

		/// <summary>Runs to the first yield at once; returns null on an inactive object.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Advance();
			return co;
		}

		public void StopCoroutine(Coroutine co)
		{
			if (co != null && coroutines.Remove(co)) co.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines) co.done = true;
			coroutines.Clear();
		}
	}
}

namespace UnityEngine
{
	/// <summary>Instantiate: the tree, its components and their inspector (public) fields, references inside the tree pointing at the copies.</summary>
	static class Cloner
	{
		internal static GameObject Clone(GameObject src)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = Tree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component c && !(c is Transform)) Fields(c, (Component)p.Value, map);
			foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>()) mb.WakeUp();
			return root;
		}

		static GameObject Tree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name) { self = src.self, tag = src.tag, layer = src.layer };
			Transform t = go.transform, st = src.transform;
			if (parent != null) t.Attach(parent);
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				if (copy is MonoBehaviour mb) Host.behaviours.Add(mb);
				map[c] = copy;
			}
			foreach (Transform ch in st) Tree(ch.gameObject, t, map);
			return go;
		}

		static void Fields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				// User classes get only their public, writable, non-NonSerialized fields copied
				// (engine classes get all fields); Unity also copies private fields marked
				// SerializeField.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((engine || f.IsPublic) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(dst, Remap(f.GetValue(src), map));
			}
			dst.Cloned();
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) copy.Add(Remap(e, map));
				return copy;
			}
			// Any other reference, such as an object of a plain class, is shared between original
			// and copy here; Unity deep-copies serializable class fields.
			return v;
		}
	}
}
