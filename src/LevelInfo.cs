/*
 * Declares a serializable level record with scene, mode, robot, time, ball, mission and reward
 * fields, some numeric values kept as strings, plus a StaticStore subclass that holds these
 * records in its Infos list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using pureSkin;

[Serializable]
public class LevelInfoPart
{   
	public string id;
	public string name;
	public int roll;
	public int group;
	public string scene;
	public int mode;
	public string robot;
	public int firstpoint;
	public string point;
	public int time;
	public int ball;
	public string mission;
	public string mission_num;
	public int reward_id;
	public int reward_count;
	public string pic_id;
}

public class LevelInfo: StaticStore<LevelInfo> {

	public List<LevelInfoPart> Infos = new List<LevelInfoPart>();
}
