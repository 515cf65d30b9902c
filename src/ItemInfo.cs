/*
 * Declares a serializable item record with class, subclass, rank, value and upgrade fields,
 * several of them kept as strings, plus a StaticStore subclass that keeps a list of these records.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using pureSkin;

[Serializable]
public class ItemInfoPart
{   
	public int id;
	public string name;
	public string clazz;
	public string subclazz;
	public int rank;
	public string value_type;
	public int value_count;
	public string up_exp;
	public string up_value;
	public string relation;
	public int up_can;
	public string icon;
}

public class ItemInfo: StaticStore<ItemInfo> {

	public List<ItemInfoPart> Infos = new List<ItemInfoPart>();
}
