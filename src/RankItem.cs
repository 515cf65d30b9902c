/*
 * One leaderboard row: SetContent writes the rank position and the player's name, nation and cups
 * into bound fields, and keeps the player so Rank.ShowProfile can open their profile. Rank sorts
 * rows by order.
 */
using UnityEngine;
using UReact;

public class RankItem : ListItem {
	
	public ViewAction Click;

	public int order;


	public _int Number;
	public _int UserCup;
	public _string UserNation;
	public _string UserName;

	public UserInfo User;

	public void SetContent(int RI,UserInfo player)
	{
		Number.Value = RI;
		UserName.Value = player.name;
		UserNation.Value = player.nation;
		UserCup.Value = player.cup;
		User = player;
	}
}
