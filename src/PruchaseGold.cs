/*
 * Fills six gold-pack slots with coin counts and dollar prices from the stored Currency entries
 * whose id contains "cash". A tap on a pack image either grants gold at once (computer, cheat or
 * free mode) or starts a store purchase by SKU. The price bindings and pack images are gathered
 * lazily by reflection over public fields, and their positions must line up with each other, with
 * the golds SKU array and with the cash entries. SetContent, which runs when the view is enabled,
 * must come before BuyMoney or AddGold, since those read the lists it fills.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UReact;

public class PruchaseGold: ListItem
{
	public static PruchaseGold Current;

	public _int Virtual_Price_1;
	public _int Virtual_Price_2;
	public _int Virtual_Price_3;
	public _int Virtual_Price_4;
	public _int Virtual_Price_5;
	public _int Virtual_Price_6;

	public _string Real_Price_1 ;
	public _string Real_Price_2 ;
	public _string Real_Price_3 ;
	public _string Real_Price_4 ;
	public _string Real_Price_5 ;
	public _string Real_Price_6 ;

	public Image gold1;
	public Image gold2;
	public Image gold3;
	public Image gold4;
	public Image gold5;
	public Image gold6;

	public Image Flow;

	List<CurrencyPart> BuyPriceList;

	List<_int> VirtualPrices;

	List<_string> RealPrices;
	List<Image> Diamonds;

	/// <summary>
	/// SKU names in slot order: index i here pairs with VirtualPrices[i], RealPrices[i] and
	/// Diamonds[i].
	/// </summary>
	string[] golds = new string[]{"coin1_99","coin4_99","coin9_99","coin19_99","coin49_99","coin99_99"};

	override public void Initialize()
	{
		base.Initialize ();
		Current = this;
	}

	override public void OnViewEnabled ()
	{
		base.OnViewEnabled ();
		SetContent ();
	}

	/// <summary>
	/// Loads on the first call and caches the result, so later changes to the store are not picked
	/// up.
	/// </summary>
	List<CurrencyPart> GetBuyPriceList()
	{
		if (BuyPriceList == null) {

			BuyPriceList = StaticStore<Currency>.Load ().Infos.Where (e => e.id.Contains ("cash")).ToList ();		

		}
		return BuyPriceList;
	}


	List<_int> getVirtualPrices()
	{
		if (VirtualPrices == null) {
			// Collects the fields whose names contain "Virtual_Price_"; the list holds the binding
			// objects themselves, so setting .Value later updates the fields' bound display.
			VirtualPrices = (from e in this.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)			                
			                 where e.Name.Contains("Virtual_Price_") select e.GetValue(this) as _int).ToList();						
		}
		return VirtualPrices;
	}

	List<_string> getRealPrices()
	{
		if (RealPrices == null) {
			RealPrices = (from e in this.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)			                
			              where e.Name.Contains("Real_Price_") select e.GetValue(this) as _string).ToList();						
		}
		return RealPrices;
	}

	List<Image> getDiamonds()
	{
		if (Diamonds == null) {
			Diamonds = (from e in this.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)
				where e.Name.Contains("gold") select e.GetValue(this) as Image).ToList();						
		}
		return Diamonds;
	}

	public void SetContent()
	{
		GetBuyPriceList ();
		getVirtualPrices ();
		getRealPrices ();
		getDiamonds ();
		AddDrag ();

		// The fixed count of six needs at least six cash entries and six fields of each kind, or
		// the indexing throws.
		for (int i = 0; i < 6; i++) {
			VirtualPrices[i].Value = BuyPriceList[i].count;
			RealPrices[i].Value = BuyPriceList[i].price_dollars;
		}
	}

	/// <summary>
	/// v.name must match one of the pack image names; Check maps it to the slot index.
	/// </summary>
	public void BuyMoney(View v)
	{
		
		MusicManager.Instance.ClickButton();

		if(!Skynet.ServiceRef<GameNetService>().GameServerConnected)
		{
			SelfUIManager.Instance.ShowNoNet();
			return;
		}
		int i = Check (v.name);
		if (TestData.Instance.Computer ||TestData.Instance.CheateMoney) {
			AddGold (i,golds [i]);		
		} else if(TestData.Instance.IsFree){
			AddGold (i,golds [i]);
		}else{
			// Only starts a store purchase for the slot's SKU; no gold is added here.
			switch (i) {
			case 0:
				AndroidJavaManager.Purchase(SKU_ID.coin1_99);
				break;
			case 1:
				AndroidJavaManager.Purchase(SKU_ID.coin4_99);
				break;
			case 2:
				AndroidJavaManager.Purchase(SKU_ID.coin9_99);
				break;
			case 3:
				AndroidJavaManager.Purchase(SKU_ID.coin19_99);
				break;
			case 4:
				AndroidJavaManager.Purchase(SKU_ID.coin49_99);
				break;
			case 5:
				AndroidJavaManager.Purchase(SKU_ID.coin99_99);
				break;
				
			}
		}
	
	}
	public void AddGold(int i,string skuid){
		// The implicit conversions from _int and _string give the values SetContent wrote.
		int value = VirtualPrices [i];
		// Grants the slot's coin count tagged with the SKU, then logs the gold amount and the
		// price string prefixed with "gold".
		Head.Current.AddGold (value,1,skuid);
		string price = RealPrices [i];
		FlurryLogger.Instance.Gold_Out ("Shop", value);
		FlurryLogger.Instance.Dollar_Purchased ("gold" + price);
	}
	/// <summary>
	/// Linear scan by GameObject name; returns -1 when no image matches.
	/// </summary>
	public int Check(string name)
	{
		for (int i = 0; i < Diamonds.Count; i++) {
			if (Diamonds[i].name == name) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Gives each pack image a UIDragScrollView so dragging on a pack scrolls the surrounding list;
	/// the null check keeps repeat calls from adding duplicates.
	/// </summary>
	public void AddDrag()
	{
		for (int i = 0; i < Diamonds.Count; i++) {
			if (Diamonds[i].gameObject.GetComponent<UIDragScrollView>() == null)
			{
				Diamonds[i].gameObject.AddComponent<UIDragScrollView>();
			}
		}
	}
	/// <summary>
	/// t goes from 0 to 1 over about five seconds (deltaTime/5 per frame), so the anchor x offset
	/// moves linearly from -1 to 3.2; at t = 0.5 it is 1.1. Run-only-once is off during the sweep
	/// and restored afterwards.
	/// </summary>
	public IEnumerator DoFlow()
	{		
		float t = 0;
		Flow.SetRunOnlyOnce (false);
		Flow.gameObject.GetComponent<UIAnchor>().relativeOffset.x = -1;
		while(t < 1)
		{
			Flow.gameObject.GetComponent<UIAnchor>().relativeOffset.x = 4.2f*t - 1;
			t += Time.deltaTime/5.0f;
			yield return null;
		}
		Flow.SetRunOnlyOnce (true);
	}

	/// <summary>
	/// Also runnable from the inspector context menu entry "Test".
	/// </summary>
	[ContextMenu("Test")]
	public void FlowLight()
	{
		StartCoroutine (DoFlow());
	}
}
