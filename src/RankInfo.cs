/*
 * Plain data holder for a leaderboard entry's number, nation, name and rank.
 */
using UnityEngine;

public class RankInfo {

	public int Number;
	public string Nation;
	public string Name;
	public int RankNum;
}
