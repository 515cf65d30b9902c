/*
 * Holds app-wide flags and timestamps as one ASModel record: New-prefixed flags, a sign-in count
 * and time, a first-connection flag and login time, a step counter, three pairs of a bought flag
 * with its show time, and music, sound and notification switches.
 */
using System;
using ActiveStore;

public class GameData : ASModel<GameData> {
	public GameData(){}
	public bool FirstPlayGame {get;set;}



	public bool NewDaily {get;set;}
	public bool NewMission {get;set;}
	public bool NewCloth {get;set;}
	public bool NewCareer{get;set;}
	public bool NewMoreGame {get;set;}
	public bool Newhair{get;set;}
	public bool Newcoat{get;set;}
	public bool Newpant{get;set;}
	public bool Newshoe{get;set;}
	public bool Newheadgear{get;set;}
	public bool Newprotect{get;set;}
	public bool Newball{get;set;}
	public bool TwentyPack{get;set;}
	public bool FiftyPack{get;set;}
	public bool HundredPack{get;set;}
	public bool NewSignIn {get;set;}
	public DateTime SignInTime { get; set;}
	public int SignInTimes {get;set;}
	public DateTime currentEntering{get; set;}
	public int SlotTime { get; set;}
	public bool FirstConnectNet {get;set;}
	public DateTime FirstLoginTime { get; set;}

        public int TeachStep{get;set;}
        public bool FirstLimitBought { get; set; }
	/// <summary>
	/// Each of the three tiers pairs a bought flag with a DateTime, which stays at
	/// DateTime.MinValue until it is set.
	/// </summary>
	public DateTime FirstLimitShowTime{get;set;}
	public bool SecondLimitBought{get;set;}
	public DateTime SecondLimitShowTime{get;set;}
	public bool ThirdLimitBought{get;set;}
	public DateTime ThirdLimitShowTime{get;set;}
	
	public bool FirstWinGame{get;set;}

	public bool Music{get;set;}
	public bool Sound{get;set;}
	public bool Notification{get;set;}


}
