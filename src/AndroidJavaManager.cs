/*
 * Bridges Unity code to the current Android activity: each call fetches the activity through
 * UnityPlayer.currentActivity, invokes the Java method of the given name on it, and returns its
 * bool, int or string result where one is read. Every wrapper is disposed in a using block right
 * after the call. Some methods first do work on the Unity side: a screen-size check, a
 * notification setting, a PlayerPrefs save, a DPI fallback, or a local purchase shortcut for
 * testing.
 */
using UnityEngine;

public static class AndroidJavaManager {

	/// <summary>
	/// Returns a fresh wrapper each time; callers dispose it, as every method here does through
	/// using.
	/// </summary>
	public static AndroidJavaObject GetActivity()
	{
		AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jobj = jclass.GetStatic<AndroidJavaObject>("currentActivity");
		return jobj;
	}

	public static void MoreGames()
	{
		using(AndroidJavaObject activity = GetActivity()){
			activity.Call("MoreGames");
		}
	}

	public static void Rate()
	{
		using(AndroidJavaObject activity = GetActivity()){
			activity.Call("Rate");
		}
	}
	public static void ShowFeatureViewSmall()
	{
		using(AndroidJavaObject activity = GetActivity()){
			activity.Call("ShowFeatureViewSmall");
		}
	}
	public static void ShowFeatureView()
	{
		_.Log ("@@@@@@@@@@@@@@@ShowFeatureView");
		// Both dimensions must be at most 480x854 for the small view: 480x800 takes it, while
		// 720x1280 or 480x960 opens the full view.
		if(Screen.width <= 480 && Screen.height <= 854)
		{
			ShowFeatureViewSmall();
		}else{
			using(AndroidJavaObject activity = GetActivity()){
				activity.Call("ShowFeatureView");
			}
		}
	}
	public static void CloseFeatureView()
	{
		_.Log ("@@@@@@@@@@@@@@@CloseFeatureView");
		using(AndroidJavaObject activity = GetActivity()){
			activity.Call("CloseFeatureView");
		}
	}

	public static void ShowFullScreenSmall()
	{
		using(AndroidJavaObject activity = GetActivity()){
			activity.Call("ShowFullScreenSmall");
		}
	}
	public static void CloseFullScreenSmall()
	{
		using(AndroidJavaObject activity = GetActivity()){
			activity.Call("CloseFullScreenSmall");
		}
	}

	public static void ShowFullScreenSmallExit()
	{
		using(AndroidJavaObject activity = GetActivity()){
			activity.Call("ShowFullScreenSmallExit");
		}
	}

	public static void CloseFullScreenSmallExit()
	{
		using(AndroidJavaObject activity = GetActivity()){
			activity.Call("CloseFullScreenSmallExit");
		}
	}

	public static bool IsFullScreenSmallShowing()
	{
		using (AndroidJavaObject activity = GetActivity()) {
			return activity.Call<bool>("IsFullScreenSmallShowing");
		}
	}

	public static bool IsFullScreenSmallIsReady()
	{
		using (AndroidJavaObject activity = GetActivity()) {
			bool ret = activity.Call<bool>("IsFullScreenSmallIsReady");
			return ret;
		}
	}

	public static void ShowNotification(int not)
	{
		// Nothing reaches Java when the notifications setting is off.
		if (Settings.Current.GetNoti() == false)
			return;

		using(AndroidJavaObject activity = GetActivity()){
			activity.Call("ShowNotification",not);
		}
	}

	public static int GetDPI()
	{
		// If the Java call throws, the error is logged and Unity's own Screen.dpi is rounded
		// instead, e.g. 160.4 becomes 160.
		try{
			using (AndroidJavaObject activity = GetActivity()) {
				return activity.Call<int>("GetDPI");
			}
            
		}catch(System.Exception e){
			_.Log (e);
			return Mathf.RoundToInt(Screen.dpi);
		}
	}

	public static void GetServerTime()
	{
		using(AndroidJavaObject activity = GetActivity()){
			activity.Call( "GetServerTime");
		}
	}
	public static void CallOnQuit()
	{
		// Pending preferences are written to disk before the Java side handles the quit.
		PlayerPrefs.Save ();
		using(AndroidJavaObject activity = GetActivity()){
			activity.Call("CallOnQuit");
		}
	}

	public static void ShowMsg(string msg)
	{
		PlayerPrefs.Save ();
		using(AndroidJavaObject activity = GetActivity()){
			activity.Call("ShowMsg",(object)msg);
		}
	}

	public static void SharePhoto(string scene_id,string cube_id,string level_name,int attampts,string mode)
	{
		using(AndroidJavaObject activity = GetActivity()){
			// Arguments reach Java in exactly this order, with the attempt count passed as an int.
			activity.Call("SharePhoto",new object[]{scene_id,cube_id,level_name,attampts,mode});
		}
	}

        
	public static void CallToBack()
	{
		using(AndroidJavaObject activity = GetActivity()){
			activity.Call("onBackPressed");
		}
	}

	public static void Purchase(SKU_ID id)
	{
		// With the __UnityHandler object present and the Computer test flag on, the purchase
		// succeeds locally with the numeric id as a string, e.g. id 3 gives "3", and Java is never
		// called.
		if (GameObject.Find ("__UnityHandler") && TestData.Instance.Computer) {
			GameObject.Find("__UnityHandler").GetComponent<UnityHandler>().PurchaseSuccess(((int)id).ToString());
		} else {
			using (AndroidJavaObject activity = GetActivity()) {
				activity.Call ("purchase", (int)id);
			}
		}
	}

	public static void SetNotiReady(int no,bool value)
	{
		using(AndroidJavaObject activity = GetActivity()){
			activity.Call("SetNotiReady",no,value);
		}
	}

	public static void ComsumedPurchase(string skuid)
	{
		using(AndroidJavaObject activity = GetActivity()){
			activity.Call("comsumedPurchase",skuid);
		}
	}

	public static string GetCachedSkuids()
	{
		using(AndroidJavaObject activity = GetActivity()){
			return activity.Call<string>("getCachedSkuids");
		}
	}
}
