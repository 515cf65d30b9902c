/*
 * Declares a serializable mission record with a condition, an operator and a target value, dp and
 * coin rewards, and jump and icon strings, plus a StaticStore subclass that holds a list of them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using pureSkin;

[Serializable]
public class MissionInfoPart
{   
	public int id;
	public string mission_name;
	public string mission_info;
	public string condition;
	public string task_operator;
	public int value;
	public int dp_reward;
	public int coin_reward;
	public string jump;
	public string icon;
}

public class MissionInfo: StaticStore<MissionInfo> {

	public List<MissionInfoPart> Infos = new List<MissionInfoPart>();
}
