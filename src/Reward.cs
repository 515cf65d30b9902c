/*
 * Declares a serializable reward row with a key, an item id, a sample value, a weight and a
 * min-max range, plus a StaticStore subclass that holds these rows in a list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using pureSkin;

[Serializable]
public class RewardPart
{   
	public string id;
	public string name;
	public string key;
	public string item_id;
	public int sample;
	public int weight;
	public int min;
	public int max;
}

public class Reward: StaticStore<Reward> {

	public List<RewardPart> Infos = new List<RewardPart>();
}
