/*
 * Shows three purchasable packs, fills their text and prices from stored buy info, and turns three
 * shine images while the view is visible. GetPackDatas loads the entries whose clazz is "PACK"
 * once and caches them, and Init hands those entries to SetContent for display. Buy finds the
 * tapped pack by its view name, picks coin or diamond pricing, and asks GameContextService to make
 * the purchase. On success it switches to the Boosters view and starts that pack's lottery; on
 * failure it opens the shop's gold or diamond position. The static IsShowingPack flag blocks a
 * second purchase while one is under way.
 */
using UnityEngine;
using UReact;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BuyPack :ListItem 
{
    public _string PackName1;
    public _string PackName2;
    public _string PackName3;
    public _string Info1_1;
    public _string Info1_2;
    public _string Info2_1;
    public _string Info2_2;
    public _string Info3_1;
    public _string Info3_2;
    public Image shine_one;
    public Image shine_two;
    public Image shine_three;
    public _int Price_1;
    public _int Price_2;
    public _int Price_3;
    public _string PriceIcon1;
    public _string PriceIcon2;
    public _string PriceIcon3;
    public Image pack_01;
    public Image pack_02;
    public Image pack_03;
    public Image Flow;
    /// <summary>
    /// Static, so it is shared across instances; Buy sets it, and this class clears it only after a
    /// failed purchase or when there is no server connection.
    /// </summary>
    public static bool IsShowingPack=false;

    /// <summary>
    /// Set in Initialize to the most recently initialized instance.
    /// </summary>
    public static BuyPack Current = null;

    public string ThisPack;
    public string PackMode;
    public int PackVal;
	public void GoBack()
	{
		ViewSwitcher.GetSwitcher("Change").SwitchToPrev();
	}
    public override void Initialize()
    {
        base.Initialize();
        Current=this;
    }
    public override void SetDefaultValues()
    {
        base.SetDefaultValues();
		Init();
    }
    /// <summary>
    /// Set true in OnViewEnabled and false in OnViewDisabled, so the shines only turn while the
    /// view is shown.
    /// </summary>
    private bool Gate_Shine=false;
    public override void LateUpdate()
    {
        base.LateUpdate();
        if (!Gate_Shine)
        {
            return;
        }

        // Each shine turns 10 degrees per second about z; at 60 fps, deltaTime is about 0.0167,
        // which adds about 0.17 degrees per frame.
        Vector3 rotation = shine_one.transform.localEulerAngles;
        rotation.z = rotation.z + Time.deltaTime * 10;
        shine_one.transform.localEulerAngles = rotation;

        Vector3 rotation1 = shine_two.transform.localEulerAngles;
        rotation1.z = rotation1.z + Time.deltaTime * 10;
        shine_two.transform.localEulerAngles = rotation1;

        Vector3 rotation2 = shine_three.transform.localEulerAngles;
        rotation2.z = rotation2.z + Time.deltaTime * 10;
        shine_three.transform.localEulerAngles = rotation2;
    }
	/// <summary>
	/// Filled on the first GetPackDatas call and kept afterwards; nothing in this class clears it.
	/// </summary>
	private List<BuyInfoPart> PackDatas=null;
	private List<BuyInfoPart> GetPackDatas(){
        if (PackDatas==null){
            PackDatas = StaticStore<BuyInfo>.Load().Infos.Where(e => e.clazz == "PACK").ToList();
        }
        return PackDatas;
	}
    public override void OnViewEnabled()
    {
        base.OnViewEnabled();
		Init();
        Gate_Shine = true;
        AddDrag();
    }
    public override void OnViewDisabled()
    {
        base.OnViewDisabled();
        Gate_Shine = false;
    }
	public void Init(){
		GetPackDatas();
		SetContent();
	}

	/// <summary>
	/// Needs at least three PACK entries; slots 1 to 3 take indices 0 to 2 in load order.
	/// </summary>
	public void SetContent()
	{
		PackName1.Value = PackDatas[0].name;
		Info1_1.Value = PackDatas[0].info_1;
		Info1_2.Value = PackDatas[0].info_2;
        // A zero coin price means the pack costs diamonds; for example, coin 0 and diamond 50
        // shows the jewel icon with price 50.
        if (PackDatas[0].buy_price_coin == 0)
        {
            PriceIcon1.Value = "jewel";
            Price_1.Value = PackDatas[0].buy_price_diamond;
        }
        else {
            PriceIcon1.Value = "gold";
            Price_1.Value = PackDatas[0].buy_price_coin;
        }

        PackName2.Value = PackDatas[1].name;
		Info2_1.Value = PackDatas[1].info_1;
        Info2_2.Value = PackDatas[1].info_2;

        if (PackDatas[1].buy_price_coin == 0)
        {
            PriceIcon2.Value = "jewel";
            Price_2.Value = PackDatas[1].buy_price_diamond;
        }
        else
        {
            PriceIcon2.Value = "gold";
            Price_2.Value = PackDatas[1].buy_price_coin;
        }

        PackName3.Value = PackDatas[2].name;
		Info3_1.Value = PackDatas[2].info_1;
        Info3_2.Value = PackDatas[2].info_2;

        if (PackDatas[2].buy_price_coin == 0)
        {
            PriceIcon3.Value = "jewel";
            Price_3.Value = PackDatas[2].buy_price_diamond;
        }
        else
        {
            PriceIcon3.Value = "gold";
            Price_3.Value = PackDatas[2].buy_price_coin;
        }
	}
    public void Buy(View view)
    {
        // Ignores taps while a purchase is already in progress.
        if (IsShowingPack)
        {
            return;
        }
        IsShowingPack = true;
		MusicManager.Instance.ClickButton ();
        GetPackDatas();

        // The tapped view's GameObject name has to equal a pack id.
        BuyInfoPart info =  PackDatas.Where(e => e.id == view.name).FirstOrDefault();
        // Coin pricing is checked first, the same as in SetContent, so the charged currency
        // matches the shown icon.
        if (info.buy_price_coin != 0)
        {
            PackMode = "coin";
            PackVal = info.buy_price_coin;
        }
        else
        {
            PackMode = "diamond";
            PackVal = info.buy_price_diamond;
        }

        if (Skynet.ServiceRef<GameNetService>().GameServerConnected)
        {
            Skynet.From<UIService>().To<GameContextService>((ss) =>
            {
                return ss.Purchase(PackMode, PackVal, (state) =>
                {
                    if (state)
                    {
                        ViewSwitcher.GetSwitcher("Change").SwitchTo("Boosters", true, true);
                        // Drops the first five characters of the view name to get the slot
                        // position; for example, "abcde2" gives "2".
                        string packPos = view.name.Remove(0, 5);
                        LotteryContext.Instance.SetInView(packPos, true);
                        Tail.Current.hide();
                        Head.Current.hide();
			        	LotteryLogic.Instance.PackLottery(view.name);

                        Boosters.Current.InByBuyPack = true;
                        Skynet.From<UIService>().To<DailyDataService>((sss) =>
                        {
				            return sss._OpenBag();
                        });
                        if (this.PackMode == "coin")
                        {
                            FlurryLogger.Instance.Gold_Spent("BuyPack", PackVal.ToString());
                        }
                        else
                        {
                            FlurryLogger.Instance.Diamond_Spent("BuyPack", PackVal.ToString());
                        }
                        ThisPack = view.name;

                        Tail.Current.Page = -1;
                    }
                    else
                    {
                    	// Clearing the guard lets the player retry after the failed purchase.
                    	IsShowingPack=false;
                        if (this.PackMode == "coin")
                        {
                            Shop.Current.GoldPos(false);
                        }
                        else
                        {
                            Shop.Current.DimondPos(false);
                        }
                    }
                });
            });
        }
        else
        {
            // With no game server connection, shows the no-network notice and releases the guard.
            SelfUIManager.Instance.ShowNoNet();
            IsShowingPack = false;
        }
    }
    /// <summary>
    /// Adds a drag-scroll component to each pack image so that drags on a pack move the scroll
    /// view; the null checks stop a duplicate being added each time the view is enabled.
    /// </summary>
    public void AddDrag()
    {
        if (pack_01.GetComponent<UIDragScrollView>() == null)
        {
            pack_01.gameObject.AddComponent<UIDragScrollView>();
        }
        if (pack_02.GetComponent<UIDragScrollView>() == null)
        {
            pack_02.gameObject.AddComponent<UIDragScrollView>();
        }
        if (pack_03.GetComponent<UIDragScrollView>() == null)
        {
            pack_03.gameObject.AddComponent<UIDragScrollView>();
        }
    }
    
    /// <summary>
    /// Slides Flow's anchor x offset from -1 toward 3.2 over about five seconds: t grows by
    /// deltaTime/5 per frame and offset = 4.2t - 1, so t = 0.5 gives 1.1.
    /// </summary>
    public IEnumerator DoFlow()
    {
        float t = 0;
        // Switched off for the duration of the sweep and back on once t reaches 1.
        Flow.SetRunOnlyOnce(false);
        Flow.GetComponent<UIAnchor>().relativeOffset.x = -1;
        while (t < 1)
        {
            Flow.GetComponent<UIAnchor>().relativeOffset.x = 4.2f * t + -1;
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
