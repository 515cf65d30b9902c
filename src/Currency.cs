/*
 * Declares a serializable currency entry with an id, a dollar price kept as a string and a count,
 * plus a store that lists the entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using pureSkin;

[Serializable]
public class CurrencyPart
{   
	public string id;
	public string price_dollars;
	public int count;
}

public class Currency: StaticStore<Currency> {

	public List<CurrencyPart> Infos = new List<CurrencyPart>();
}
