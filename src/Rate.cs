/*
 * Rating screen: RateUs opens the Android rate flow, and Back returns to the page named in the
 * static PrePage.
 */
using UnityEngine;

public class Rate : View {

	public static string PrePage;

	public void RateUs()
	{
		AndroidJavaManager.Rate ();
	}

	public void Back()
	{
		// After a career end or failure it switches to FreeXML and shows that window on top;
		// otherwise it goes to the previous view.
		if (PrePage == "CareerEndWindow" || PrePage == "CareerFailed") {
			
			ViewSwitcher.GetSwitcher ("Change").SwitchTo ("FreeXML");
			ViewSwitcher.GetSwitcher ("Change").Show (PrePage);
		} else {
			
			ViewSwitcher.GetSwitcher ("Change").SwitchToPrev();
		}
	}
}
