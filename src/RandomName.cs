/*
 * Declares a serializable entry holding a single name, plus a store class that keeps a list of
 * these names.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using pureSkin;

[Serializable]
public class RandomNamePart
{   
	public string name;
}

public class RandomName: StaticStore<RandomName> {

	public List<RandomNamePart> Infos = new List<RandomNamePart>();
}
