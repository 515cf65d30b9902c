// Part of the stand-in for the Unity engine: the frame loop (Host), Time, Input, Screen, Application, Debug.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host side: steps frames, feeds input, resets the world.</summary>
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static float fixedLeft;

		/// <summary>One frame of dt seconds: Starts, FixedUpdates (0.02 s steps of scaled time), Update, coroutines, animations, LateUpdate.</summary>
		public static void Step(float dt)
		{
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.started && mb.awoken && Live(mb)) { mb.started = true; Message(mb, "Start"); }
			fixedLeft += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (Time.timeScale > 0 && fixedLeft >= Time.fixedDeltaTime)
			{
				fixedLeft -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
			}
			Time.deltaTime = frameDelta;
			Each("Update");
			foreach (MonoBehaviour mb in behaviours.ToArray())
				foreach (Coroutine co in mb.coroutines.ToArray())
					if (!co.done && co.Ready && mb.gameObject.activeInHierarchy) co.Advance();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Animation a in go.GetComponents<Animation>()) if (a.enabled) a.Tick(Time.deltaTime);
			Each("LateUpdate");
			Input.EndFrame();
			Time.frameCount++;
		}

		/// <summary>Started behaviours that are still enabled, active and not destroyed when their turn comes.</summary>
		static void Each(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && Live(mb)) Message(mb, message);
		}
		static bool Live(MonoBehaviour mb) { return mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy; }

		/// <summary>Runs frames in real time (about 60 a second) until Application.Quit.</summary>
		public static void Run(Action beforeFrame)
		{
			Stopwatch sw = Stopwatch.StartNew();
			double last = 0;
			float dt = 1 / 60f;
			while (!Application.quitting)
			{
				if (beforeFrame != null) beforeFrame();
				if (Application.quitting) break;
				Step(dt);
				double spare = 1000 / 60.0 - (sw.Elapsed.TotalMilliseconds - last);
				if (spare > 0) System.Threading.Thread.Sleep((int)spare);
				double now = sw.Elapsed.TotalMilliseconds;
				dt = Math.Min((float)((now - last) / 1000), 0.1f);
				last = now;
			}
		}

		/// <summary>Destroys every object, clears Time, Input and the quit flag, re-reads PLAYERPREFS_FILE.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Object.DestroyImmediate(go);
			objects.Clear();
			behaviours.Clear();
			fixedLeft = 0;
			Time.Clear();
			Input.Clear();
			Application.quitting = false;
			PlayerPrefs.Load();
		}

		/// <summary>GetKeyDown(key) is true for the next frame only.</summary>
		public static void PressKey(KeyCode key) { Input.keys.Add(key); }

		/// <summary>The named method (public or not) declared on type or a base below the engine's classes.</summary>
		internal static MethodInfo FindMethod(Type type, string name, bool oneParam)
		{
			var key = (type, name, oneParam);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethod && (m.GetParameters().Length == 0 || oneParam && m.GetParameters().Length == 1)) { found = m; break; }
			methods[key] = found;
			return found;
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		/// <summary>A lifecycle message; an IEnumerator it returns runs as a coroutine.</summary>
		internal static void Message(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, false);
			if (m == null || m.GetParameters().Length != 0) return;
			if (Invoke(mb, m, null) is System.Collections.IEnumerator e && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
		}
	}

	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		internal static float time;
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Returns deltaTime as it is, where Unity smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static int frameCount { get; internal set; }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
		internal static void Clear() { deltaTime = 0; time = 0; timeScale = 1; fixedDeltaTime = 0.02f; frameCount = 0; }
	}

	/// <summary>
	/// Only four keys, with Unity's codes.
	/// </summary>
	public enum KeyCode { A = 97, G = 103, T = 116, Escape = 27 }

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool mouseDown, wasDown;
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// Only button 0 can be down here; Unity reports every mouse button.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !mouseDown && wasDown; }
		/// <summary>
		/// There is one touch while the mouse is down, at the mouse position for any index; Unity
		/// reports real touches.
		/// </summary>
		public static int touchCount { get { return mouseDown ? 1 : 0; } }
		public static Touch GetTouch(int index) { return new Touch { position = mousePosition }; }

		/// <summary>A key pressed before a frame is down through that frame only.</summary>
		internal static void EndFrame()
		{
			keys.Clear();
			wasDown = mouseDown;
		}
		internal static void Clear() { keys.Clear(); mouseDown = wasDown = false; mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720 and 320 dpi, where Unity reports the actual screen.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static float dpi { get { return 320; } }
	}

	public static class Application
	{
		internal static bool quitting;
		/// <summary>
		/// Only sets the flag that Host.Run checks; Unity closes the player.
		/// </summary>
		public static void Quit() { quitting = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		internal static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}
}
