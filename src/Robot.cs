/*
 * Declares a serializable robot entry with name, flag, cloth, range and ai_info fields, plus a
 * store class that keeps a list of these entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using pureSkin;

[Serializable]
public class RobotPart
{   
	public string id;
	public string name;
	public string flag;
	public string cloth;
	public string range;
	public int ai_info;
}

public class Robot: StaticStore<Robot> {

	public List<RobotPart> Infos = new List<RobotPart>();
}
