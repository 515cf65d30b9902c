using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows its child views by id (the GameObject name). The history is a list of states, each the
/// ids visible, the topmost last: SwitchTo(X) makes [X], Show(X) lays X over the current state,
/// and SwitchToPrev / SwitchToPrevPrev go back one or two states. A state equal to the current one
/// changes nothing and is not recorded. CurrentViewId, PrevViewId and PrevPrevViewId are the
/// topmost ids of the last three states.
/// </summary>
public class ViewSwitcher : View
{
	public string StartView;

	readonly List<List<string>> states = new List<List<string>>();

	/// <summary>
	/// The active switcher with that id, or null.
	/// </summary>
	public static ViewSwitcher GetSwitcher(string id)
	{
		GameObject go = GameObject.Find(id);
		return go != null ? go.GetComponent<ViewSwitcher>() : null;
	}

	public string CurrentViewId
	{
		get { return Top(1); }
	}

	public string PrevViewId
	{
		get { return Top(2); }
	}

	public string PrevPrevViewId
	{
		get { return Top(3); }
	}

	string Top(int back)
	{
		int i = states.Count - back;
		return i >= 0 ? states[i][states[i].Count - 1] : null;
	}

	/// <summary>
	/// Hides every other view, overlays included. The flags are not used.
	/// </summary>
	public void SwitchTo(string id, bool animate = true, bool remember = true)
	{
		Go(new List<string> { id });
	}

	/// <summary>
	/// Shows the view over the current ones, which stay enabled. The flags are not used.
	/// </summary>
	public void Show(string id, bool animate = true, bool remember = true)
	{
		List<string> state = new List<string>(states.Count > 0 ? states[states.Count - 1] : new List<string>());
		state.Remove(id);
		state.Add(id);
		Go(state);
	}

	public void SwitchToPrev()
	{
		Back(1);
	}

	public void SwitchToPrevPrev()
	{
		Back(2);
	}

	void Back(int steps)
	{
		if (states.Count <= steps)
			return;
		states.RemoveRange(states.Count - steps, steps);
		Apply(states[states.Count - 1]);
	}

	void Go(List<string> state)
	{
		if (states.Count > 0 && string.Join("/", states[states.Count - 1]) == string.Join("/", state))
			return;
		states.Add(state);
		Apply(state);
	}

	/// <summary>
	/// Hides the views left out first, then shows the state's views in order.
	/// </summary>
	void Apply(List<string> state)
	{
		List<View> views = new List<View>();
		foreach (Transform child in transform)
			if (child.GetComponent<View>() != null)
				views.Add(child.GetComponent<View>());
		foreach (View v in views)
			if (!state.Contains(v.name))
				v.Deactivate();
		foreach (string id in state)
			foreach (View v in views)
				if (v.name == id)
					v.Activate();
	}
}
