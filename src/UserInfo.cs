/*
 * Holds a user's identity, currencies, rank and per-mode match statistics. From builds it from a
 * sproto user message, and a reflection-based ToString prints it.
 */
using System;
using System.Reflection;
using UnityEngine;
using ActiveStore;


public class UserInfo : ASModel<UserInfo> {
	public UserInfo(){}
	public string userid {get;set;}
	public string token {get;set;}
	public string name {get;set;}
	public string nation {get;set;}
	public int diamond {get;set;}
	public int coin {get;set;}
	public int cup {get;set;}
	public int rank {get;set;}
	public int shoot_matchs {get;set;}
	public int shoot_wins {get;set;}
	public int shoot_coins {get;set;}
	public int shoot_score_top {get;set;}
	public int shoot_goal {get;set;}
	public int shoot_count {get;set;}
	public int battle_matchs {get;set;}
	public int battle_wins {get;set;}
	public int battle_coins {get;set;}
	public string battle_score_top {get;set;}
	public int battle_goal {get;set;}
	public int battle_count {get;set;}
	public int battle_steal{get;set;}
	public int battle_block{get;set;}
	public int shoot {get;set;}
	public int block {get;set;}
	public int steal {get;set;}
	/// <summary>
	/// Copies field by field. userid and token go through ToString, battle_score_top is taken as a
	/// string as it stands, and every other numeric field is narrowed with an explicit int cast. A
	/// null ro throws NullReferenceException on the first member access.
	/// </summary>
	public static UserInfo From(SprotoType.user ro)
	{
		return new UserInfo () {
			userid = ro.userid.ToString(),
			token = ro.token.ToString(), 
			name = ro.name,
			nation = ro.nation, 
			diamond = (int)ro.diamond, 
			coin = (int)ro.coin, 
			cup = (int)ro.cup, 
			rank = (int)ro.rank, 
			shoot_matchs = (int)ro.shoot_matchs,
			shoot_wins = (int)ro.shoot_wins, 
			shoot_coins = (int)ro.shoot_coins, 
			shoot_score_top = (int)ro.shoot_score_top, 
			shoot_goal = (int)ro.shoot_goal,
			shoot_count = (int)ro.shoot_count,
			battle_matchs = (int)ro.battle_matchs, 
			battle_wins = (int)ro.battle_wins, 
			battle_coins = (int)ro.battle_coins, 
			battle_score_top = ro.battle_score_top, 
			battle_goal = (int)ro.battle_goal, 
			battle_count = (int)ro.battle_count, 
			battle_steal = (int)ro.battle_steal, 
			battle_block = (int)ro.battle_block,
			shoot = (int)ro.shoot, 
			block = (int)ro.block, 
			steal = (int)ro.steal
		};
	}
	
	/// <summary>
	/// Lists every public property as Name=Value followed by a space, in the order reflection
	/// returns them, for example "coin=10 cup=3 ". A null value prints as nothing after the equals
	/// sign.
	/// </summary>
	public override string ToString()
	{
		var type = GetType();
		var list = type.GetProperties();
		
		var str = string.Empty;
		foreach (var m in list)
		{
			str += String.Format( "{0}={1} ",m.Name,m.GetValue(this,null));
		}
		return str;
	}
}
