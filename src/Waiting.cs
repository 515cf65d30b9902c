using UnityEngine;

/// <summary>
/// The busy indicator SelfUIManager shows while the game waits on the server or the store.
/// </summary>
public class Waiting : View {

	public static Waiting Current;

	public override void Initialize()
	{
		base.Initialize();
		Current = this;
	}

	public void Show()
	{
		Activate();
	}

	public void Hide()
	{
		Deactivate();
	}
}
