/*
 * Confirmation dialog: after a click sound, Yes asks GameContextService to stop the game and No
 * asks it to resume; Initialize stores the instance in Current.
 */
using UnityEngine;
using UReact;

public class QuitComfirm : View {
	
	public ViewAction Click;

	public static QuitComfirm Current;

	public override void Initialize()
	{
		base.Initialize();
		Current = this;
	}

	public void Yes()
	{
		MusicManager.Instance.ClickButton();
		Skynet.From<UIService>().To<GameContextService>(s=>s.StopGame());		
	}

	public void No()
	{
		MusicManager.Instance.ClickButton();
		Skynet.From<UIService>().To<GameContextService>(s=>s.ResumeGame());		
	}
}
