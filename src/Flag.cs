/*
 * Declares a serializable flag entry with an order, a flag string and a nation string, plus a
 * store that lists them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using pureSkin;

[Serializable]
public class FlagPart
{   
	public int order;
	public string flag;
	public string nation;
}

public class Flag: StaticStore<Flag> {

	public List<FlagPart> Infos = new List<FlagPart>();
}
