/*
 * Tells the player they lack a currency. NoCoins or NoGens records which one and sets the bound
 * label and icon values, and GoShop later reads that record to open the matching top-up. Current
 * holds the last initialized instance.
 */
using UnityEngine;
using UReact;

public class NoMoneyWindow : View
{
    public static NoMoneyWindow Current = null;

    public string MoneyKind;
    public _string MoneyKind2 = null;
    public _string MoneyKind3 = null;
    public _string MoneyIcon = null;

    // Use this for initialization
    public override void Initialize ()
    {
        base.Initialize ();
        Current = this;
    }

    public void NoCoins()
    {
        MoneyKind = "coins";
        MoneyKind2.Value = "COINS";
        MoneyKind3.Value = "COINS";
        MoneyIcon.Value = "gold_01";
    }

    public void NoGens()
    {
        MoneyKind = "gems";
        MoneyKind2.Value = "GEMS";
        MoneyKind3.Value = "COINS";
        MoneyIcon.Value = "stone_01";
    }

    public void GoShop()
    {
        // Both previous-view checks run independently, first restoring the screen the window was
        // opened from.
        if(ViewSwitcher.GetSwitcher("Change").PrevViewId == "Boosters")
        {
            Tail.Current.ShopClick();
            Tail.Current.show();
        }
        if(ViewSwitcher.GetSwitcher("Change").PrevViewId == "DailySlot")
        {
            Tail.Current.show();
            DailySlot.Current.DeAcLucky();
        }
        // Any other value, including null if neither setter ran, opens the diamond top-up.
        if(MoneyKind == "coins")
        {
            Head.Current.ToAddGold();
        }
        else
        {
            Head.Current.ToAddDiamond();
        }
    }

    public void CloseWindow()
    {
        ViewSwitcher.GetSwitcher("Change").SwitchToPrev();
    }
}
