/*
 * Declares a serializable purchase entry with text, class and icon fields and coin and diamond
 * prices, plus a StaticStore subclass that keeps a list of entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using pureSkin;

[Serializable]
public class BuyInfoPart
{   
	public string id;
	public string name;
	public string info_1;
	public string info_2;
	public string clazz;
	public int buy_price_coin;
	public int buy_price_diamond;
	public string icon;
}

public class BuyInfo: StaticStore<BuyInfo> {

	public List<BuyInfoPart> Infos = new List<BuyInfoPart>();
}
