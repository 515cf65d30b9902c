/*
 * Bridges the Android layer: it receives server time and purchase results as string messages,
 * keeps a running server clock, and hands purchases to shop components by product index. Awake
 * loads the currency and offer tables and requests the time, which reaches getServerTime either
 * from Android or, with the Computer test flag, from the local clock. A valid time sets the day,
 * starts the clock that Update advances, shows sign-in and runs the new-day check against stored
 * GameData.
 */
using System;
using System.Linq;

using UnityEngine;

/// <summary>
/// Unity连接Android
/// </summary>
public class UnityConnectJava : MonoBehaviour
{
    /// <summary>
    /// 是否连接网络
    /// </summary> 
    private bool IsConnected = false;
    private DateTime serverDayTime = new DateTime();    
    private DateTime serverTime = new DateTime();    
    /// <summary>
    /// Unix seconds, or -1 until a time arrives; Update only advances it after that.
    /// </summary>
    private long TIME = -1;//最新时间
    private long Temp_time = -1;//起初时间
    private float at = 0;//计算
    /// <summary>
    /// 单体
    /// </summary>
    public static bool HaveGetServerTime = false;
    private static UnityConnectJava instance;
    public static UnityConnectJava Instance
    {
        get { return UnityConnectJava.instance; }
    }

    /// <summary>
    /// 商品Sku(用以取出市场商品信息，包括定价等等)
    /// </summary>
    private string[] skuids = new string[]
    {
        "coin1_99", "coin4_99", "coin9_99", "coin19_99", "coin49_99", "coin99_99",
        "gem1_99", "gem4_99", "gem9_99", "gem19_99", "gem49_99", "gem99_99",
        "offer4_99", "offer9_99", "offer19_99"
    };

    private Currency currency;
    private Offer offer;

    void Awake()
    {
        currency = StaticStore<Currency>.Load();
        offer = StaticStore<Offer>.Load();

        instance = this;

        // Needs TestData.Instance already set, since GetTime reads its Computer flag.
        GetTime();
    }

    /// <summary>
    /// 卸载时执行。3秒内的购买记录会被检查（因为有可能结果还没返回就退出了游戏）
    /// </summary>
    public void CheckPurchase()
    {
        try
        {
            string skuids = AndroidJavaManager.GetCachedSkuids();
            UnityEngine.Debug.Log("###### checkPurchase:" + skuids);

            if (!string.IsNullOrEmpty(skuids))
            {
                // Cached SKUs are joined by '|'; each one's position in skuids is also its row in
                // the Currency table, so gem1_99 at position 6 reads row 6. Offers pass the
                // position itself, 12 to 14.
                string[] sku = skuids.Split('|');

                foreach (string s in sku)
                {
                    
                    if (s.Contains("coin"))
                    {
                        Head.Current.AddGold(StaticStore<Currency>.Load().Infos[this.skuids.ToList().IndexOf(s)].count, 3, s);
                    }
                    else if (s.Contains("gem"))
                    {
                        Head.Current.AddDimond(StaticStore<Currency>.Load().Infos[this.skuids.ToList().IndexOf(s)].count, 3, s);
                    }
                    else if (s.Contains("offer"))
                    {
                        OnSale.Current.AddOffer(this.skuids.ToList().IndexOf(s), s);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception ends the replay and is only logged.
            UnityEngine.Debug.Log("##### " + ex);
        }
    }

    void Update()
    {
        if (TIME != -1)
        {
            at += Time.deltaTime;
            // Server time 1000 with at = 2.7 gives TIME 1002, since the elapsed seconds are
            // truncated.
            TIME = (long)at + Temp_time;
        }
    }

    /// <summary>
    /// 经Android转成Unity知道时间,外部调用
    /// </summary>
    public void getServerTime(string servertime)
    {
        // The string holds Unix seconds; -1 marks no connection and leaves the stored times as
        // they were.
        long serverT = long.Parse(servertime);
        if (serverT == -1)
        {
            IsConnected = false;
            HaveGetServerTime = false;
        }
        else
        {
            IsConnected = true;
            // Adds the seconds to 1970-01-01 00:00:00 and keeps a midnight copy for day
            // comparisons; the running clock restarts from this value.
            DateTime temp = (DateTime.Parse(new DateTime().ToString("1970-01-01 00:00:00")).AddSeconds(serverT));
            serverDayTime = new DateTime(temp.Year, temp.Month, temp.Day, 0, 0, 0);
            TIME = serverT;
            Temp_time = serverT;
            at = 0;
            serverTime = temp;

            HaveGetServerTime = true;
            SignIn.ShowSignIn();
            _JudgeNewDay();
        }
    }

    /// <summary>
    /// 判断是否是新的一天
    /// </summary>
    public void _JudgeNewDay()
    {
        GameData gameData = ActiveStore.ASModel<GameData>.Repository.Where(e => e.UID == 0).FirstOrDefault();

        if (gameData == null)
        {
            return;
        }

        // Whole days from the stored entry date to today's midnight; a same-day sync gives 0.
        TimeSpan t = serverDayTime - gameData.currentEntering;
        double days = t.Days;

        if (days > 0)
        {
            // Storing today makes later checks on the same day find no new day.
            gameData.currentEntering = serverDayTime;
            SingleGame.newDay = true;
            if (RedPointManager.Instance)
            {
                RedPointManager.Instance.Gate_NewSignIn = true;
            }
            if (Mission.Current && Mission.Current.Enabled)
            {
                //出现新任务提示
                Mission.Current.InMissionPage();
            }
            else if (Mission.Current)
            {
                // Left to the page's next visit, the reset would wipe what was counted until then.
                Mission.Current.SetNewDay();
            }
            if (TestData.Instance)
            {
                // Skipped in Computer mode, where GetTime also bypasses Android.
                if (!TestData.Instance.Computer)
                {
                    AndroidJavaManager.SetNotiReady(2, true);
                }
            }
        }

        // FirstLoginTime is stamped once, on the first successful sync.
        if (!gameData.FirstConnectNet)
        {
            gameData.FirstConnectNet = true;
            gameData.FirstLoginTime = serverTime;
        }

        gameData.Save();
    }

    /// <summary>
    /// 得到服务器时间(天)
    /// </summary>
    public DateTime GetServerDayTime()
    {
        return serverDayTime;
    }

    /// <summary>
    /// 得到服务器时间
    /// </summary>
    /// <returns></returns>
    public DateTime GetServerTime()
    {
        // Before any sync TIME is -1, which gives one second before 1970.
        return DateTime.Parse(new DateTime().ToString("1970-01-01 00:00:00")).AddSeconds(TIME);
    }

    /// <summary>
    /// Android translator Unity ,External calls
    /// </summary>
    public void GetTime()
    {
        // In Computer mode, seconds since 1970-01-01 are taken from DateTime.Now and passed to
        // getServerTime as if received.
        if (!TestData.Instance.Computer)
        {
            AndroidJavaManager.GetServerTime();
        }
        else
        {
            TimeSpan nowTsp = (DateTime.Now - new System.DateTime(1970, 1, 1, 0, 0, 0));
            getServerTime(((long)nowTsp.TotalSeconds).ToString());
        }
    }

    /// <summary>
    /// 检查前台
    /// </summary>
    public void CheckIsConnected()
    {
        Skynet.From<FrameService>().To<GameContextService>(s => s.onFront());
    }


    #region---【Android接收购买信息】-----
    /// <summary>
    /// Android传来的购买券的访求,外部调用
    /// </summary>
    /// <param name="skuid">商品Sku</param>
    public void PurchaseInfoToServerToVerify(string skuid)
    {
        Debug.Log("###### PurchaseInfoToServerToVerify:" + skuid);

        // Indices follow the skuids order: coins 0 to 5, gems 6 to 11, offers 12 to 14; unknown
        // SKUs are ignored.
        switch (skuid)
        {
            case "coin1_99":
                PruchaseGold.Current.AddGold(0,skuid);
                break;
            case "coin4_99":
                PruchaseGold.Current.AddGold(1, skuid);
                break;
            case "coin9_99":
                PruchaseGold.Current.AddGold(2, skuid);
                break;
            case "coin19_99":
                PruchaseGold.Current.AddGold(3, skuid);
                break;
            case "coin49_99":
                PruchaseGold.Current.AddGold(4, skuid);
                break;
            case "coin99_99":
                PruchaseGold.Current.AddGold(5, skuid);
                break;
            case "gem1_99":
                PruchaseCash.Current.AddDimond(6, skuid);
                break;
            case "gem4_99":
                PruchaseCash.Current.AddDimond(7, skuid);
                break;
            case "gem9_99":
                PruchaseCash.Current.AddDimond(8, skuid);
                break;
            case "gem19_99":
                PruchaseCash.Current.AddDimond(9, skuid);
                break;
            case "gem49_99":
                PruchaseCash.Current.AddDimond(10, skuid);
                break;
            case "gem99_99":
                PruchaseCash.Current.AddDimond(11, skuid);
                break;
            case "offer4_99":
                OnSale.Current.AddOffer(12, skuid);
                break;
            case "offer9_99":
                OnSale.Current.AddOffer(13, skuid);
                break;
            case "offer19_99":
                OnSale.Current.AddOffer(14, skuid);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// 取消匹配
    /// </summary>
    public void CancelMatch()
    {
        // Cancels only while the Change switcher shows the MatchGame view.
        if (ViewSwitcher.GetSwitcher("Change").CurrentViewId == "MatchGame")
        {
            MatchGame.Current.CancelMatch();
        }
    }
    #endregion
}
