/*
 * Runs the daily slot wheel. RandomTH picks a weighted row among the reward rows whose key
 * contains daily_slot_ plus the current kind, saves that reward, and spins the wheel so it stops
 * inside that row's 45-degree sector. StartRoll eases the rotation over about four seconds, after
 * which StopRoll restores the UI and switches to the Lottery view. IsPlaying keeps RandomTH from
 * starting a second spin while one is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class RollAndRoll : MonoBehaviour
{
    public GameObject slot;
    public AnimationCurve RollLine;
    private bool IsPlaying;

    public int IGetIt;
    private string CurrentSlotKind = "free";
    private List<RewardPart> DailyList = new List<RewardPart>();
    private Vector3 EndRotation = new Vector3();

    #region
    private static RollAndRoll instance;
    public static RollAndRoll Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void RandomTH()
    {
        if (IsPlaying)
        {
            return;
        }
        SetInit();

        DailyList = StaticStore<Reward>.Load().Infos.Where(e => e.key.Contains("daily_slot_" + CurrentSlotKind)).ToList();
        int val = 0;
        for (int i = 0; i < DailyList.Count; i++)
        {
            val += DailyList[i].weight;
        }
        // Range excludes val, so rand falls in 0..val-1; the cumulative walk picks the first row
        // whose running total exceeds rand, e.g. weights 2, 3, 5 with rand 4 pick index 1.
        int rand = UnityEngine.Random.Range(0, val);
        int test = 0;
        for (int i = 0; i < DailyList.Count; i++)
        {
            test += DailyList[i].weight;
            if (rand < test)
            {
                IGetIt = i;
                SaveLuckyThings();
                break;
            }
        }
        // Row i owns degrees 45*i to 45*(i+1), and margins of 5 and 4 degrees keep the stop off
        // the sector edges, e.g. i = 1 gives 50..84, plus 5 or 6 full turns.
        int Z = UnityEngine.Random.Range(45 * IGetIt + 5, 45 * (IGetIt + 1) - 4);
        int Zz = UnityEngine.Random.Range(5, 7);
        EndRotation = new Vector3(0, 0, Zz * 360 + Z);

        IsPlaying = true;
        StartCoroutine(StartRoll());
    }

    /// <summary>
    /// Spins again to the current IGetIt with 3 or 4 turns, drawing nothing new and not checking
    /// IsPlaying.
    /// </summary>
    public void RollSlot()
    {
        SetInit();
        int Z = UnityEngine.Random.Range(45 * IGetIt + 5, 45 * (IGetIt + 1) - 4);
        int Zz = UnityEngine.Random.Range(3, 5);
        EndRotation = new Vector3(0, 0, Zz * 360 + Z);

        IsPlaying = true;
        StartCoroutine(StartRoll());
    }
    //将转盘置为初值
    public void SetInit()
    {
        slot.transform.localEulerAngles = new Vector3(0, 0, 0);
    }

    public void StopRoll()
    {
        MusicManager.Instance.StopSound("spin");
        Tail.Current.Can_Touch = true;
        Head.Current.show();
        DailySlot.Current.BackBtm.Activate(false);
        ViewSwitcher.GetSwitcher("Change").Show("Lottery", true, true);
        Lottery.Current.PrePage = "Slot";
    }
    //幸运转盘保存信息
    public void SaveLuckyThings()
    {
        ItemInfoPart ip;
        if (DailyList[IGetIt].name.Contains("random_"))
        {
            List<RewardPart> clothes = new List<RewardPart>();
            string getClo = DailyList[IGetIt].name;
            //循环判断是否可掉本 不可掉载 防止跳进random 中字符串长度不足6位退出梭哈
            do
            {
                clothes = StaticStore<Reward>.Load().Infos.Where(e => e.key == getClo).ToList();
                getClo = randomCloth(clothes);

            } while (getClo.Length != 6);
            ip = StaticStore<ItemInfo>.Load().Infos.Where(e => e.id == int.Parse(getClo)).FirstOrDefault();
        }
        else
        {
            ip = StaticStore<ItemInfo>.Load().Infos.Where(e => e.id == int.Parse(DailyList[IGetIt].item_id)).FirstOrDefault();
        }
        Lottery.Current.Rew = ip;
        // The amount granted is the row's min value.
        int num = DailyList[IGetIt].min;
        Lottery.Current.Rew_Amout = num;

        LotteryContext.Instance.WheelLucky(ip, num, "Spin");
    }

    //转动
    public IEnumerator StartRoll()
    {
        MusicManager.Instance.PlaySound("spin");
        float t = 0;
        while (t <= 1)
        {
            // The curve scales the full end rotation, so the wheel lands on EndRotation when the
            // curve reaches 1; dividing deltaTime by 4 stretches the spin to about four seconds.
            slot.transform.localEulerAngles = EndRotation * RollLine.Evaluate(t);
            t += Time.deltaTime / 4;
            yield return null;
        }
        StopRoll();
        IsPlaying = false;
    }
    #endregion

    //随机转盘道具
    public string randomCloth(List<RewardPart> rp)
    {
        // Returned when no row is picked, as with an empty list.
        string itid = "121002";
        int val = 0;
        for (int i = 0; i < rp.Count; i++)
        {
            val += rp[i].weight;
        }
        int rand = UnityEngine.Random.Range(0, val);
        int test = 0;
        for (int i = 0; i < rp.Count; i++)
        {
            test += rp[i].weight;
            if (rand < test)
            {
                itid = rp[i].item_id;
                break;
            }
        }
        return itid;
    }

    public void SetRollKind(string kind)
    {
        CurrentSlotKind = kind;
    }
}
