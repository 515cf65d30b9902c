/*
 * Declares a serializable task record with a description, a condition, an operator and a target
 * value, plus a StaticStore subclass that keeps a list of these records.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using pureSkin;

[Serializable]
public class TaskInfoPart
{   
	public string id;
	public string name;
	public string description;
	public string condition;
	public string task_operator;
	public int value;
}

public class TaskInfo: StaticStore<TaskInfo> {

	public List<TaskInfoPart> Infos = new List<TaskInfoPart>();
}
