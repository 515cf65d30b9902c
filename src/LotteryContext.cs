/*
 * A scene-wide hub for the lottery view, reached through a static instance set in Awake. It shows
 * and hides the slot machine by playing the people camera's path forward or backward, and shows a
 * prize bag with its mesh and particle effect. It also hands out wheel rewards: packs go to
 * LotteryLogic, coins and diamonds go to the player's balance with logging, and other visible
 * items are saved as owned items with a red-point notice.
 */
using System;
using System.Linq;
using UnityEngine;


public class LotteryContext : MonoBehaviour
{
    public GameObject SlotGO;
    public GameObject Pack;
    public GameObject UIPeopleCamera;
    public GameObject Coins;
    public GameObject Diamonds;
    public GameObject par;
    private static LotteryContext instance;

    public static LotteryContext Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        instance = this;
        SlotGO.SetActive(false);
    }

    private void Start()
    {
        UIPeopleCamera.SetActive(true);
    }

    #region --抽奖界面--

    public void SetSlotActive(Action cb)
    {
        SlotGO.SetActive(true);

        UIPeopleCamera.GetComponent<UIPeopleCameraManager>().PlaySlotPath(cb);

        RollAndRoll.Instance.SetInit();
    }

    public void SetSlotDeActive(Action cb)
    {
        UIPeopleCamera.GetComponent<UIPeopleCameraManager>().BackwardPlaySlotPath(cb);
    }

    public void SetInView(string Bag, bool Have_Tween = true)
    {
        var result = -1;
        // Only 01, 02 and 03 select their own bag, and any other string uses bag 1; for example 02
        // parses to 2 and loads Bags[1].
        if (Bag == "01" || Bag == "02" || Bag == "03")
            result = int.Parse(Bag);
        else
            result = 1;

        Pack.SetActive(true);
        Tail.Current.Can_Touch = false;
        // The bag prefab is cloned only to borrow its mesh, and the clone is destroyed right
        // after.
        var aa = Instantiate(LuckyResourcesPool.Instance.Bags[result - 1]) as GameObject;
        Pack.GetComponent<MeshFilter>().mesh = aa.GetComponent<MeshFilter>().mesh;
        DestroyImmediate(aa);
        ShowParticle(result);
        if (Have_Tween)
        {
            Pack.GetComponent<TweenScale>().enabled = true;
        }
        else
        {
            Pack.GetComponent<TweenScale>().enabled = false;
            Pack.transform.localScale = Vector3.one * 1.2f;
        }
    }

    public void ShowParticle(int Baglevel)
    {
        var Par = Instantiate(LuckyResourcesPool.Instance.BagPartical[Baglevel - 1]) as GameObject;
        Par.transform.parent = Pack.transform.parent;

        Par.transform.position = Pack.transform.position;
        // The offset is added in the parent's space after the effect is placed at the pack's world
        // position, so it sits 0.06 up and 0.3 along z from the bag.
        Par.transform.localPosition += new Vector3(0f, 0.06f, 0.3f);

        Par.transform.localEulerAngles = Vector3.zero;
        Par.transform.localScale = Vector3.one;
        Par.SetActive(true);
        // Only the latest effect is kept here, so DestoryPar removes just that one.
        par = Par;
    }

    public void DestoryPar()
    {
        DestroyImmediate(par);
    }
    #endregion

    public void WheelLucky(ItemInfoPart reward, int num, string type)
    {
        // The name checks run in order, so a name containing both pack and coin is treated as a
        // pack; items of class hide get nothing.
        if (reward.name.Contains("pack"))
        {
            LotteryLogic.Instance.PackLottery(reward.name);
        }
        else if (reward.name.Contains("coin"))
        {
            Head.Current.AddGold(num, 2, string.Empty);
            FlurryLogger.Instance.Gold_Out(type, num);
        }
        else if (reward.name.Contains("diamond"))
        {
            Head.Current.AddDimond(num, 2, string.Empty);
            FlurryLogger.Instance.Diamond_Out(type, num);
        }
        else if (reward.clazz != "hide")
        {
            new OwnThingsInfo
            {
                // Key_id takes the current counter, which is then incremented. The class digit
                // comes from the id: for 1230456, 1230456 % 100000 = 30456, and 30456 / 10000 = 3.
                Key_id = SingleGame.cloth_self++,
                id = reward.id,
                exp = PlayerStaticData.Instance.GetExp(reward.rank),
                attribute = reward.value_count,
                clazz = (reward.id % 100000) / 10000
            }.Save();
            RedPointManager.Instance.SetRedPoint(reward.clazz, true);
            Tail.Current.RefreshClothRed();
        }
    }
}
