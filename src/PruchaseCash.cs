/*
 * Shop list item offering six gem packs. On enable it gathers its price labels and diamond images
 * by reflection on public field names and fills them from the first six Currency entries whose id
 * contains "gold". It also gives each image a drag-to-scroll component. A tap resolves the tapped
 * view's index by name, then either credits the gems directly through Head when a TestData flag is
 * set, or starts a store purchase for the matching SKU. DoFlow slides a highlight across the
 * panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ActiveStore;
using com.GalvaNix.sns;

public class PruchaseCash : ListItem {

	public static PruchaseCash Current;

	public UReact._int Virtual_Price_1;
	public UReact._int Virtual_Price_2;
	public UReact._int Virtual_Price_3;
	public UReact._int Virtual_Price_4;
	public UReact._int Virtual_Price_5;
	public UReact._int Virtual_Price_6;

	public UReact._string Real_Price_1;
	public UReact._string Real_Price_2;
	public UReact._string Real_Price_3;
	public UReact._string Real_Price_4;
	public UReact._string Real_Price_5;
	public UReact._string Real_Price_6;

	public Image diamond1;
	public Image diamond2;
	public Image diamond3;
	public Image diamond4;
	public Image diamond5;
	public Image diamond6;

	List<CurrencyPart> BuyPriceList;
	List<UReact._int> VirtualPrices;
	List<UReact._string> RealPrices;
	List<Image> Cashs;
	public Image Flow;


	/// <summary>
	/// Indexed like the diamond images; the entry at the tapped index is passed to AddDimond as its
	/// sku id.
	/// </summary>
	string[] gems = { "gem1_99", "gem4_99", "gem9_99", "gem19_99", "gem49_99", "gem99_99" };

	public override void Initialize()
	{
		base.Initialize ();
		Current = this;
	}

	public override void OnViewEnabled ()
	{
		base.OnViewEnabled ();
		SetContent ();
	}

	List<CurrencyPart> GetBuyPriceList()
	{
		if (BuyPriceList == null) {
			BuyPriceList = StaticStore<Currency>.Load ().Infos.Where (e => e.id.Contains ("gold")).ToList ();
		}
		return BuyPriceList;
	}

	List<UReact._int> getVirtualPrices()
	{
		if(VirtualPrices == null)
		{
			// Built once and cached. Fields are picked by name substring, so any other public
			// field whose name contains "Virtual_Price_" would join this list.
			VirtualPrices =this.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(e=>e.Name.Contains("Virtual_Price_")).Select(e=>e.GetValue(this) as UReact._int).ToList();
		}
		return VirtualPrices;
	}

	List<UReact._string> getRealPrices()
	{
		if(RealPrices == null)
		{
			RealPrices = this.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(e=>e.Name.Contains("Real_Price_")).Select(e=>e.GetValue(this) as UReact._string).ToList();
		}
		return RealPrices;
	}

	List<Image> getCashs()
	{
		if(Cashs == null)
		{
			Cashs = this.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(e=>e.Name.Contains("diamond")).Select(e=>e.GetValue(this) as Image).ToList();
		}
		return Cashs;
	}

	 public void SetContent()
	{
		GetBuyPriceList ();
		getVirtualPrices ();
		getRealPrices ();
		getCashs ();

		AddDrag ();
		// Expects all three lists and the price list to hold at least six entries; index i ties
		// label i to the i-th matching Currency row.
		for(int i=0;i<6 ;++i)
		{
            VirtualPrices[i].Value = BuyPriceList[i].count;
            RealPrices[i].Value = BuyPriceList[i].price_dollars;
        }
	}


	public void BuyMoney(View v)
	{
		MusicManager.Instance.ClickButton ();
		// Without a server connection, the no-network notice is shown and nothing is granted or
		// purchased.
		if (!Skynet.ServiceRef<GameNetService>().GameServerConnected) {
				SelfUIManager.Instance.ShowNoNet();
				return;
		}

		int where = Check(v.name);

        if (TestData.Instance.Computer || TestData.Instance.CheateMoney)
        {
			// The index is offset by 6 because AddDimond subtracts 6 again. For example, the
			// second pack gives where = 1, so the call is AddDimond(7, "gem4_99") and index 1 is
			// used inside.
			AddDimond(where + 6, gems[where]);
        }
        else if (TestData.Instance.IsFree)
        {
			AddDimond(where + 6, gems[where]);
        }
        else
        {
            switch (where)
            {
                case 0:
					AndroidJavaManager.Purchase(SKU_ID.gem1_99);
                    break;
                case 1:
					AndroidJavaManager.Purchase(SKU_ID.gem4_99);
                    break;
                case 2:
					AndroidJavaManager.Purchase(SKU_ID.gem9_99);
                    break;
                case 3:
					AndroidJavaManager.Purchase(SKU_ID.gem19_99);
                    break;
                case 4:
					AndroidJavaManager.Purchase(SKU_ID.gem49_99);
                    break;
                case 5:
					AndroidJavaManager.Purchase(SKU_ID.gem99_99);
                    break;
            }
        }
	}

	public void AddDimond(int i, string skuid)
	{
		i -= 6;
		// The gem amount is read from the bound virtual price label for this pack, which
		// SetContent filled from the Currency count, so SetContent must have run first.
		int price = (int)VirtualPrices [i];
		Head.Current.AddDimond(price, 1, skuid);
		string price_r = (string)RealPrices [i];
		FlurryLogger.Instance.Diamond_Out ("Shop", price);
	}

	public int Check(string name)
	{
		for (int i = 0; i < Cashs.Count; ++i) {
			if (Cashs [i].name == name) {
				return i;
			}
		}
		return -1;
	}

	public void AddDrag()
	{
		for(int i=0;i<Cashs.Count;++i)
		{
			// A component is added only when one is missing, so repeated OnViewEnabled calls do
			// not stack them.
			if(Cashs[i].GetComponent<UIDragScrollView>() == null)
			{
				Cashs[i].gameObject.AddComponent<UIDragScrollView>();
			}
		}
	}

	public IEnumerator DoFlow()
	{
		float t = 0;
		Flow.SetRunOnlyOnce (false);
		Flow.GetComponent<UIAnchor> ().relativeOffset.x = -1f;
		while (t < 1f) {
			// t grows by deltaTime / 5, so the sweep takes about five seconds and moves the anchor
			// offset from -1 to 3.2 (4.2 * 1 - 1).
			Flow.GetComponent<UIAnchor> ().relativeOffset.x = 4.2f * t - 1; 
			t += Time.deltaTime / 5;
			yield return null;
		}
		Flow.SetRunOnlyOnce (true);
	}

	public void FlowLight()
	{
		StartCoroutine (DoFlow ());
	}

}
