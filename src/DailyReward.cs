/*
 * Declares a serializable daily reward entry naming an item id and an item count, plus a store
 * class that keeps a list of these entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using pureSkin;

[Serializable]
public class DailyRewardPart
{   
	public string id;
	public string name;
	public int item_id;
	public int item_count;
}

public class DailyReward: StaticStore<DailyReward> {

	public List<DailyRewardPart> Infos = new List<DailyRewardPart>();
}
