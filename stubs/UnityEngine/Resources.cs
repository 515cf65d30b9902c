// Part of the stand-in for the Unity engine: Resources, TextAsset, ScriptableObject.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			MethodInfo awake = Host.FindMethod(type, "Awake", false);
			// Only a parameterless Awake runs here; Unity also calls OnEnable when a
			// ScriptableObject is created.
			if (awake != null && awake.GetParameters().Length == 0) Host.Invoke(so, awake, null);
			return so;
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
	}

	/// <summary>
	/// Reads Resources/ next to the program: text assets from files, any other asset as a blank placeholder
	/// named in its folder's assets.txt (for clips a line is "name length-seconds").
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path, Type type)
		{
			if (cache.TryGetValue((path, type), out Object hit)) return hit;
			Object o = null;
			if (type == typeof(TextAsset))
			{
				foreach (string ext in new[] { ".json", ".txt", ".bytes" })
				{
					string f = Path.Combine(Root, path + ext);
					if (File.Exists(f)) { o = new TextAsset { name = Path.GetFileName(path), bytes = File.ReadAllBytes(f) }; break; }
				}
			}
			else
			{
				string dir = Path.GetDirectoryName(path), name = Path.GetFileName(path);
				string list = Path.Combine(Root, dir, "assets.txt");
				if (File.Exists(list))
					foreach (string line in File.ReadAllLines(list))
						if (line.Trim().Split(' ')[0] == name) { o = Blank(line.Trim(), type); break; }
			}
			if (o != null) cache[(path, type)] = o;
			return o;
		}

		/// <summary>Every asset of the type in the folder and its subfolders.</summary>
		public static Object[] LoadAll(string path, Type type)
		{
			List<Object> all = new List<Object>();
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return all.ToArray();
			if (type == typeof(TextAsset))
			{
				foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
					if (Path.GetFileName(f) != "assets.txt") all.Add(Load(Path.ChangeExtension(Path.GetRelativePath(Root, f), null).Replace('\\', '/'), type));
				return all.FindAll(o => o != null).ToArray();
			}
			foreach (string list in Directory.GetFiles(dir, "assets.txt", SearchOption.AllDirectories))
			{
				string rel = Path.GetRelativePath(Root, Path.GetDirectoryName(list)).Replace('\\', '/');
				foreach (string line in File.ReadAllLines(list))
					if (line.Trim() != "") all.Add(Load(rel + "/" + line.Trim().Split(' ')[0], type));
			}
			return all.FindAll(o => o != null).ToArray();
		}

		/// <summary>
		/// The object carries only a name, plus a clip's length and events; Unity would load the
		/// asset's real content.
		/// </summary>
		static Object Blank(string line, Type type)
		{
			string[] parts = line.Split(' ');
			Object o;
			if (type == typeof(GameObject)) o = new GameObject(parts[0], false);
			else if (typeof(Component).IsAssignableFrom(type)) o = new GameObject(parts[0], false).AddComponent(type);
			else if (typeof(ScriptableObject).IsAssignableFrom(type)) o = ScriptableObject.CreateInstance(type);
			else o = (Object)Activator.CreateInstance(type, true);
			o.name = parts[0];
			if (o is AnimationClip clip && parts.Length > 1) clip.length = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
			for (int i = 2; o is AnimationClip c && i < parts.Length; i++)
				c.events.Add(new KeyValuePair<float, string>(float.Parse(parts[i].Split('@')[1], System.Globalization.CultureInfo.InvariantCulture), parts[i].Split('@')[0]));
			return o;
		}
	}
}
