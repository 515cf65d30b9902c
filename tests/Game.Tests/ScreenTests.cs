/*
 * Builds the scene without logging in and checks, by reflection, that every view's public view and
 * UReact value fields are filled. It also checks that MainPage is shown first and that a tab click
 * reaches Career.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The screens as the start builds them from their layouts (Resources/UReact/UI.json and the
/// views' own files).
/// </summary>
public class ScreenTests
{
	[Fact]
	public void EveryViewIsFilledAndMainPageIsShownFirst()
	{
		using (TestGame game = new TestGame(login: false))
		{
			game.Step(0.02f, false);
			// Passing true includes inactive views; a field counts if it is a View or a UReact
			// type with a Value property.
			foreach (View v in GameObject.FindWithTag("ViewPresenter").GetComponentsInChildren<View>(true))
				foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					if (typeof(View).IsAssignableFrom(f.FieldType) || f.FieldType.Namespace == "UReact" && f.FieldType.GetProperty("Value") != null)
						Assert.True(f.GetValue(v) != null, v.GetType().Name + "." + f.Name);
			Assert.Equal("MainPage", ViewSwitcher.GetSwitcher("Change").CurrentViewId);
		}
	}

	[Fact]
	public void TailTabSwitchesToItsPage()
	{
		using (TestGame game = new TestGame(login: false))
		{
			game.Step(0.02f, false);
			// Sends OnClick straight to the button rather than through a typed command.
			UICamera.Notify(GameObject.Find("HomePageBtm1"), "OnClick", null);
			Assert.Equal("Career", ViewSwitcher.GetSwitcher("Change").CurrentViewId);
			Assert.True(Career.Current.gameObject.activeInHierarchy);
		}
	}
}
