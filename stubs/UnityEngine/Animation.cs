// Part of the stand-in for the Unity engine: legacy Animation, AnimationState, AnimationClip (timing and events only, no poses).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		/// <summary>Seconds; from the clip's line in Resources/&lt;folder&gt;/assets.txt.</summary>
		public float length;
		/// <summary>Its events: at a time in seconds, a method sent to the animated object (a line's "Method@time" entries).</summary>
		internal List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1, time;
		public bool enabled;
		public float length { get { return clip == null ? 0 : clip.length; } }
		public float normalizedTime
		{
			get { return length > 0 ? time / length : 0; }
			set { time = value * length; }
		}
	}

	/// <summary>Clips play once: a state stops and rewinds when its time passes the clip's length.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip });
		}

		public void RemoveClip(AnimationClip clip) { states.RemoveAll(s => s.clip == clip); }

		/// <summary>Stops the other states; the state goes on from its current time.</summary>
		public bool Play(string name)
		{
			AnimationState st = this[name];
			if (st == null) { Debug.LogError("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			foreach (AnimationState s in states) if (s != st) Stop(s);
			st.enabled = true;
			return true;
		}

		/// <summary>As Play: no blending happens, so the fade is instant.</summary>
		public void CrossFade(string name) { Play(name); }

		public void Stop() { foreach (AnimationState s in states) Stop(s); }
		static void Stop(AnimationState s) { s.enabled = false; s.time = 0; }

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		internal void Tick(float dt)
		{
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled) continue;
				float from = s.time;
				s.time += dt * s.speed;
				if (s.clip != null)
					foreach (KeyValuePair<float, string> e in s.clip.events)
						if (e.Key > from && e.Key <= s.time) gameObject.SendMessage(e.Value);
				if (s.time >= s.length || s.time < 0) Stop(s);
			}
		}

		internal override void Cloned()
		{
			states = states.ConvertAll(s => new AnimationState { name = s.name, clip = s.clip, speed = s.speed, time = s.time, enabled = s.enabled });
		}
	}
}
