using UnityEngine;
using UReact;
using Xunit;

/// <summary>
/// A screen for the UReact tests (layout Resources/UReact/TestScreen.json): Score is bound to
/// ScoreLabel's text; Shown counts OnViewEnabled.
/// </summary>
public class TestScreen : View
{
	public _int Score;
	public Label ScoreLabel;
	public int Shown;

	public override void OnViewEnabled()
	{
		Shown++;
	}
}

public class UReactTests
{
	/// <summary>
	/// Builds TestRoot: the switcher Change holding TestScreen (shown first, with a button to Other)
	/// and Other (with a button back).
	/// </summary>
	static ViewSwitcher Boot(out TestScreen[] screens)
	{
		Host.Reset();
		screens = ViewPresenter.Build("TestRoot").GetComponentsInChildren<TestScreen>(true);
		Host.Step(0.02f);
		return ViewSwitcher.GetSwitcher("Change");
	}

	[Fact]
	public void ButtonGotoSwitchesAndPrevGoesBack()
	{
		ViewSwitcher change = Boot(out TestScreen[] screens);
		UICamera.Notify(GameObject.Find("ToOther"), "OnClick", null);
		Assert.Equal("Other", change.CurrentViewId);
		Assert.False(screens[0].gameObject.activeInHierarchy);
		UICamera.Notify(GameObject.Find("Back"), "OnClick", null);
		Assert.Equal("TestScreen", change.CurrentViewId);
		Assert.True(screens[0].gameObject.activeInHierarchy);
		Assert.False(screens[1].Enabled);
	}

	[Fact]
	public void ShowKeepsTheViewUnderEnabledAndSwitchToHidesIt()
	{
		ViewSwitcher change = Boot(out TestScreen[] screens);
		change.Show("Other");
		Assert.True(screens[0].Enabled && screens[1].Enabled);
		change.SwitchTo("Other");
		Assert.False(screens[0].Enabled);
	}

	[Fact]
	public void BoundIntReachesTheLabelText()
	{
		Boot(out TestScreen[] screens);
		Assert.Equal("0 pts", screens[0].ScoreLabel.GetComponent<UILabel>().text);
		screens[0].Score.Value = 7;
		Assert.Equal("7 pts", screens[0].ScoreLabel.GetComponent<UILabel>().text);
	}

	[Fact]
	public void SwitchToTheShownViewDoesNotFireOnViewEnabledAgain()
	{
		ViewSwitcher change = Boot(out TestScreen[] screens);
		change.Show("Other");
		change.SwitchTo("TestScreen");
		change.SwitchTo("TestScreen");
		Assert.Equal(1, screens[0].Shown);
		Assert.Equal(1, screens[1].Shown);
	}
}
