using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UReact;

/// <summary>
/// Shop page 2: up to three rows showing the offers Shop picks from the Offer table. Offer k (0 to
/// 2) is sold as skuid offer4_99, offer9_99 or offer19_99 (UnityConnectJava's skuid index 12+k),
/// and can be bought once until its next round. A timed offer's round starts when it is first
/// shown, and a new round starts once its update hours have passed.
/// </summary>
public class OnSale : ListItem
{
	public static OnSale Current;

	/// <summary>
	/// How many offers the shop shows.
	/// </summary>
	public int SaleN;

	public Image sale1;
	public Image sale2;
	public Image sale3;
	public _string Items1;
	public _string Items2;
	public _string Items3;
	public _string Price1;
	public _string Price2;
	public _string Price3;
	public Image Flow;

	List<int> ShowList = new List<int>();
	static readonly SKU_ID[] Skus = { SKU_ID.offer4_99, SKU_ID.offer9_99, SKU_ID.offer19_99 };
	static readonly string[] Order = { "First", "Second", "Third" };

	public override void Initialize()
	{
		base.Initialize();
		Current = this;
	}

	public void HowMany(int num)
	{
		SaleN = num;
		List<Image> rows = new List<Image> { sale1, sale2, sale3 };
		for (int i = 0; i < rows.Count; i++) {
			if (i < num) {
				rows[i].Activate();
			} else {
				rows[i].Deactivate();
			}
		}
	}

	/// <summary>
	/// Fills the rows with the offers of TID, in order.
	/// </summary>
	public void SetShowList(List<int> TID)
	{
		ShowList = TID;
		var offers = StaticStore<Offer>.Load().Infos;
		_string[] items = { Items1, Items2, Items3 };
		_string[] prices = { Price1, Price2, Price3 };
		for (int i = 0; i < TID.Count; i++) {
			OfferPart o = offers[TID[i]];
			items[i].Value = o.count_1 + " " + ItemName(o.offer_item_1) + " + " + o.count_2 + " " + ItemName(o.offer_item_2);
			prices[i].Value = "$" + o.offer_price.ToString("0.00") + " (was $" + o.price.ToString("0.00") + ")";
		}
	}

	/// <summary>
	/// Runs after Shop has set the list: starts the round of each timed offer shown for the first
	/// time, or again after its update hours.
	/// </summary>
	public override void OnViewEnabled()
	{
		base.OnViewEnabled();
		var offers = StaticStore<Offer>.Load().Infos;
		var data = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).First();
		foreach (int k in ShowList) {
			if (offers[k].time != -1 && UnityConnectJava.HaveGetServerTime && (ShowTime(data, k) == default(System.DateTime) || Hours(data, k) >= offers[k].update)) {
				Set(data, k, "LimitShowTime", UnityConnectJava.Instance.GetServerTime());
				Set(data, k, "LimitBought", false);
			}
		}
		data.Save();
	}

	/// <summary>
	/// Shows on the main page the seconds left of the first one or two timed offers shown.
	/// </summary>
	public void CountDowm()
	{
		var offers = StaticStore<Offer>.Load().Infos;
		var data = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).First();
		List<int> left = ShowList.Where(k => offers[k].time != -1).Select(k => ShowTime(data, k) == default(System.DateTime) ? offers[k].time * 3600 : (int)((offers[k].time - Hours(data, k)) * 3600)).ToList();
		left.Add(0);
		left.Add(0);
		MainPage.Current.SetLimitTime(SaleN, left[0], left[1]);
	}

	/// <summary>
	/// A row's tap. Test, cheat and free modes grant the offer at once; otherwise the store is asked
	/// and, once paid, calls AddOffer through UnityConnectJava.
	/// </summary>
	public void Buy(View v)
	{
		MusicManager.Instance.ClickButton();
		if (!Skynet.ServiceRef<GameNetService>().GameServerConnected) {
			SelfUIManager.Instance.ShowNoNet();
			return;
		}
		int slot = new List<View> { sale1, sale2, sale3 }.IndexOf(v);
		if (slot < 0 || slot >= ShowList.Count) {
			return;
		}
		int k = ShowList[slot];
		var data = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).First();
		if ((bool)Get(data, k, "LimitBought")) {
			return;
		}
		if (TestData.Instance.Computer || TestData.Instance.CheateMoney || TestData.Instance.IsFree) {
			AddOffer(12 + k, Skus[k].ToString());
		} else {
			AndroidJavaManager.Purchase(Skus[k]);
		}
	}

	/// <summary>
	/// Grants the coins and diamonds of the offer at skuid index i (12 to 14) and marks it bought.
	/// </summary>
	public void AddOffer(int i, string skuid)
	{
		OfferPart o = StaticStore<Offer>.Load().Infos[i - 12];
		int coin = 0;
		int diamond = 0;
		int[] ids = { o.offer_item_1, o.offer_item_2 };
		int[] counts = { o.count_1, o.count_2 };
		for (int j = 0; j < 2; j++) {
			if (ItemName(ids[j]).Contains("coin")) {
				coin += counts[j];
			} else if (ItemName(ids[j]).Contains("diamond")) {
				diamond += counts[j];
			}
		}
		Head.Current.AddCoinAndDiamond(coin, diamond, 1, skuid);
		var data = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).First();
		Set(data, i - 12, "LimitBought", true);
		data.Save();
	}

	static string ItemName(int id)
	{
		return StaticStore<ItemInfo>.Load().Infos.Where(e => e.id == id).First().name;
	}

	static System.DateTime ShowTime(GameData data, int k)
	{
		return (System.DateTime)Get(data, k, "LimitShowTime");
	}

	static double Hours(GameData data, int k)
	{
		return (UnityConnectJava.Instance.GetServerTime() - ShowTime(data, k)).TotalHours;
	}

	/// <summary>
	/// GameData's First, Second or Third (by offer k) property with that suffix.
	/// </summary>
	static object Get(GameData data, int k, string suffix)
	{
		return typeof(GameData).GetProperty(Order[k] + suffix).GetValue(data, null);
	}

	static void Set(GameData data, int k, string suffix, object value)
	{
		typeof(GameData).GetProperty(Order[k] + suffix).SetValue(data, value, null);
	}

	/// <summary>
	/// Sweeps the Flow anchor x offset from -1 to 3.2 over about 5 seconds, as the other shop pages
	/// do.
	/// </summary>
	IEnumerator DoFlow()
	{
		float t = 0;
		Flow.SetRunOnlyOnce(false);
		Flow.GetComponent<UIAnchor>().relativeOffset.x = -1;
		while (t < 1) {
			Flow.GetComponent<UIAnchor>().relativeOffset.x = 4.2f * t - 1;
			t += Time.deltaTime / 5;
			yield return null;
		}
		Flow.SetRunOnlyOnce(true);
	}

	public void FlowLight()
	{
		StartCoroutine(DoFlow());
	}
}
