/*
 * Declares a serializable offer with two item id and count pairs, a base price and an offer price,
 * an offer count, and time and update fields, plus a store that lists the offers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using pureSkin;

[Serializable]
public class OfferPart
{   
	public string id;
	public int offer_item_1;
	public int count_1;
	public int offer_item_2;
	public int count_2;
	public float price;
	public float offer_price;
	public int offer_num;
	public int time;
	public int update;
}

public class Offer: StaticStore<Offer> {

	public List<OfferPart> Infos = new List<OfferPart>();
}
