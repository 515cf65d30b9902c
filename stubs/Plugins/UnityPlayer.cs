// Stands in for the game's Android activity (com.unity3d.player.UnityPlayer.currentActivity): a store with nothing paid, notifications, ads and links recorded and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		/// <summary>
		/// The activity behind currentActivity; a test may put a fresh one here.
		/// </summary>
		public static UnityPlayerActivity activity = new UnityPlayerActivity();

		public static AndroidJavaObject currentActivity
		{
			get { return new AndroidJavaObject(activity); }
		}

		/// <summary>
		/// Calls the method on every component of the object with that name, as Java calls back
		/// into the game.
		/// </summary>
		public static void UnitySendMessage(string objectName, string method, string arg)
		{
			GameObject go = GameObject.Find(objectName);
			if (go == null)
				Debug.LogWarning("UnitySendMessage: no object " + objectName + " for " + method);
			else
				go.SendMessage(method, arg);
		}
	}

	/// <summary>
	/// The activity's methods, called by name through AndroidJavaManager. Every call is recorded in
	/// Calls and logged. The store charges nothing: purchase answers nothing, and only a test's own
	/// MarkPaid makes a purchase paid. The game's receiver is the object named UnityConnectJava
	/// (the scripts never name it).
	/// </summary>
	public class UnityPlayerActivity
	{
		const string Receiver = "UnityConnectJava";

		public List<string> Calls = new List<string>();
		List<string> cached = new List<string>();

		void Record(string call)
		{
			Calls.Add(call);
			Debug.Log("Activity: " + call);
		}

		/// <summary>
		/// Unpaid: nothing is charged, credited or called back.
		/// </summary>
		public void purchase(int id) { Record("purchase " + id + " (unpaid)"); }

		/// <summary>
		/// A test's own call: the store pays skuid, keeps it cached until consumed and tells the game.
		/// </summary>
		public void MarkPaid(string skuid)
		{
			Record("MarkPaid " + skuid);
			cached.Add(skuid);
			UnityPlayer.UnitySendMessage(Receiver, "PurchaseInfoToServerToVerify", skuid);
		}

		public void comsumedPurchase(string skuid)
		{
			Record("comsumedPurchase " + skuid);
			cached.Remove(skuid);
		}

		/// <summary>
		/// Paid purchases not yet consumed, joined with '|'; "" when there are none.
		/// </summary>
		public string getCachedSkuids()
		{
			Record("getCachedSkuids");
			return string.Join("|", cached);
		}

		/// <summary>
		/// Answers with the machine's clock in seconds since 1970 (UTC).
		/// </summary>
		public void GetServerTime()
		{
			Record("GetServerTime");
			UnityPlayer.UnitySendMessage(Receiver, "getServerTime", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
		}

		public void SetNotiReady(int no, bool value) { Record("SetNotiReady " + no + " " + value); }
		public void ShowNotification(int no) { Record("ShowNotification " + no); }
		public void MoreGames() { Record("MoreGames"); }
		public void Rate() { Record("Rate"); }
		public void ShowFeatureView() { Record("ShowFeatureView"); }
		public void ShowFeatureViewSmall() { Record("ShowFeatureViewSmall"); }
		public void CloseFeatureView() { Record("CloseFeatureView"); }
		public void ShowFullScreenSmall() { Record("ShowFullScreenSmall"); }
		public void CloseFullScreenSmall() { Record("CloseFullScreenSmall"); }
		public void ShowFullScreenSmallExit() { Record("ShowFullScreenSmallExit"); }
		public void CloseFullScreenSmallExit() { Record("CloseFullScreenSmallExit"); }

		/// <summary>
		/// No ad is ever shown or loaded.
		/// </summary>
		public bool IsFullScreenSmallShowing() { Record("IsFullScreenSmallShowing"); return false; }
		public bool IsFullScreenSmallIsReady() { Record("IsFullScreenSmallIsReady"); return false; }

		/// <summary>
		/// A medium-density screen.
		/// </summary>
		public int GetDPI() { Record("GetDPI"); return 160; }
		public void CallOnQuit() { Record("CallOnQuit"); }
		public void ShowMsg(string msg) { Record("ShowMsg " + msg); }
		public void SharePhoto(string sceneId, string cubeId, string levelName, int attempts, string mode) { Record("SharePhoto " + sceneId + " " + cubeId + " " + levelName + " " + attempts + " " + mode); }
		public void onBackPressed() { Record("onBackPressed"); }
	}
}
