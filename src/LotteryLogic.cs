/*
 * Resolves a reward pack into a shuffled list of concrete items and then grants them. PackLottery
 * takes the rows of weight -1 without a draw and draws the rest by weight. HandlePackThings saves
 * each row whose item_id has six characters and counts every other id as a nested reward key.
 * RAndom draws from those keys and feeds the results back into HandlePackThings, until Once items
 * are saved or no keys remain. EndLottery then shuffles GetItem, and AddThings credits money or
 * creates owned-item records. The draw helpers write into the shared fields YesConformItem and
 * NoConformItem, so callers copy the results out before the next draw clears them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class LotteryLogic : MonoBehaviour
{
    //抽奖逻辑
    #region
    private int Once;
    private List<RewardPart> packs = new List<RewardPart>();
    public List<RewardPart> P = new List<RewardPart>();
    public List<RewardsValue> GetItem = new List<RewardsValue>();
    private List<RewardsValue> m_GetItem = new List<RewardsValue>();
    private List<RewardPart> YesConformItem = new List<RewardPart>();
    private List<RewardPart> NoConformItem = new List<RewardPart>();
    public List<string> ShowList = new List<string>();
    private bool End; //停止循环

    /// <summary>
    /// Parallel lists filled by HandlePackThings: key[j] is a nested reward key and value[j] is how
    /// often it came up, e.g. ids A, B, A give key [A, B] and value [2, 1].
    /// </summary>
    private List<string> key = new List<string>();
    private List<int> value = new List<int>();

    private static LotteryLogic instance;

    public static LotteryLogic Instance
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

    public void PackLottery(string pack)
    {
        P.Clear();
        GetItem.Clear();
        ShowList.Clear();
        End = false;
        int Index = 0;
        // The first row's sample sets the draw count through its absolute value and, through its
        // sign, the replacement mode.
        packs = StaticStore<Reward>.Load().Infos.Where(e => e.key == pack).ToList();
        Index = Mathf.Abs(packs[0].sample);
        Once = Index;
        // Walks backwards so RemoveAt does not shift rows not yet visited; each weight -1 row goes
        // to P without a draw and uses up one draw, so a sample of 4 with one such row leaves 3
        // weighted draws.
        for (int i = packs.Count-1; i >=0; i--)
        {
            if (packs[i].weight == -1)
            {
                P.Add(packs[i]);
                packs.RemoveAt(i);
                Index--;
            }
        }
        if (Index != 0)
        {
            // The sign is read from the first row left after removal: positive draws with
            // replacement, zero or negative draws without.
            if (packs[0].sample > 0)
            {
                BackLottery(packs,Index);
                for (int i=0;i<YesConformItem.Count;i++)
                {
                    P.Add(YesConformItem[i]);
                }
            }
            else
            {
                NoBackLottery(packs, Index);
                for (int i = 0; i < NoConformItem.Count; i++)
                {
                    P.Add(NoConformItem[i]);
                }
            }
        }
        HandlePackThings(P);
        // HandlePackThings calls EndLottery itself when Once is reached, so this call covers runs
        // that finish short of it.
        if (!End)
        {
            EndLottery();
        }
    }
    //若为实物，直接保存数值，若不为实物，查询关键字，记录相同关键字的数量
    public void HandlePackThings(List<RewardPart> need)
    {
        key.Clear();
        value.Clear();
        bool flag = false;

        for (int i = 0;i<need.Count;i++)
        {
            flag = false;
            // A six-character item_id is a concrete item; any other id is a reward key that RAndom
            // draws from later.
            if (need[i].item_id.Length == 6)
            {
                SaveVal(need[i]);
                // Checked right after each save, so saving stops as soon as GetItem reaches Once
                // and the remaining rows in need are dropped.
                if (GetItem.Count == Once)
                {
                    End = true;
                    break;
                }
            }
            else
            {
                for (int j = 0; j < key.Count; j++)
                {
                    if (key[j] == need[i].item_id)
                    {
                        value[j]++;
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    key.Add(need[i].item_id);
                    value.Add(1);
                }
            }
        }
        if (End)
        {
            EndLottery();
        }
        else
        {
            RAndom();
        }
    }
    //保存实物值，判断是否已满
    public void SaveVal(RewardPart rs)
    {
        RewardsValue rv = new RewardsValue();
        rv.id = rs.item_id;
        rv.value = RandValue(rs.min, rs.max);
        rv.self = -1;
        GetItem.Add(rv);
    }
    //遍历关键字List，返回1个List
    public void RAndom()
    {
        List<RewardPart> RConformItem = new List<RewardPart>();
        List<RewardPart> RNoConformItem = new List<RewardPart>();
        for (int i = 0; i < key.Count; i++)
        {
            // Each counted key is drawn value[i] times in its own replacement mode; the results
            // are copied out because the next draw clears the shared result list.
            List<RewardPart> key_pack = StaticStore<Reward>.Load().Infos.Where(e => e.key == key[i]).ToList();
            if (key_pack[0].sample > 0)
            {
                BackLottery(key_pack, value[i]);
                for(int j=0;j<YesConformItem.Count;j++)
                {
                    RConformItem.Add(YesConformItem[j]);
                }
            }
            else
            {
                NoBackLottery(key_pack, value[i]);
                for (int j=0;j< NoConformItem.Count;j++)
                {
                    RNoConformItem.Add(NoConformItem[j]);
                }
            }
        }
        // With-replacement results are resolved first; the without-replacement batch is skipped if
        // the first batch already reached Once.
        if (RConformItem.Count!=0)
        {
            HandlePackThings(RConformItem);
        }
        if (RNoConformItem.Count!=0 && !End)
        {
            HandlePackThings(RNoConformItem);
        }
    }
    //无放回抽奖
    private List<RewardPart> NoBackLottery(List<RewardPart> item, int times)
    {
        NoConformItem.Clear();
        int sum = 0;
        int over = 0;
        for (int i = 0; i < item.Count; i++)
        {
            sum += item[i].weight;
        }
        // A repeated pick is discarded, but every attempt counts toward over, which caps the loop
        // at 201 tries.
        while (times > 0 && over <= 200)
        {
            // The int Range excludes its upper bound, so rand falls in 1..sum; the walk subtracts
            // each weight until one covers rand, e.g. weights 3, 5, 2 with rand 7 skip the first
            // (7 - 3 = 4) and pick the second.
            int rand = UnityEngine.Random.Range(1, sum + 1);
            over++;
            for (int j = 0; j < item.Count; j++)
            {
                if (item[j].weight >= rand)
                {
                    if (!NoConformItem.Contains(item[j]))
                    {
                        NoConformItem.Add(item[j]);
                        times--;
                    }
                    break;
                }
                rand -= item[j].weight;
            }
        }
        // If the cap was hit, the remaining picks are filled with unpicked rows in list order;
        // when times exceeds the row count, the result is shorter.
        for (int k = 0; k < item.Count; k++)
        {
            if (times <= 0)
            {
                break;
            }
            if (!NoConformItem.Contains(item[k]))
            {
                NoConformItem.Add(item[k]);
                times--;
            }
        }
        return NoConformItem;
    }
    //有放回抽奖
    private List<RewardPart> BackLottery(List<RewardPart> item, int times)
    {
        YesConformItem.Clear();
        int sum = 0;
        for (int i = 0; i < item.Count; i++)
        {
            sum += item[i].weight;
        }
        // Uses the same weighted walk as NoBackLottery but keeps repeats, so the list holds one
        // entry per draw.
        for (int i = 0; i < times; i++)
        {
            int rand = UnityEngine.Random.Range(1, sum + 1);
            for (int j = 0; j < item.Count; j++)
            {
                if (item[j].weight >= rand)
                {
                    YesConformItem.Add(item[j]);
                    break;
                }
                rand -= item[j].weight;
            }
        }
        return YesConformItem;
    }
    public int RandValue(int min, int max)
    {
        if (min == max)
        {
            return min;
        }
        else
        {
            // Adding 1 to max makes the exclusive int Range inclusive, e.g. 5 and 10 give 5..10.
            return UnityEngine.Random.Range(min, max + 1);
        }
    }
    public void EndLottery()
    {
        Disorganize();
    }
    //Disorganize the contents
    public void Disorganize()
    {
        m_GetItem.Clear();
        // time fixes the loop to the starting count while GetItem shrinks; each pass moves a
        // random remaining entry into m_GetItem, and the entries are then copied back in that new
        // order.
        for (int time = GetItem.Count, i = 0; i < time; i++)
        {
            int m_time = UnityEngine.Random.Range(0, GetItem.Count);
            m_GetItem.Add(GetItem[m_time]);
            GetItem.RemoveAt(m_time);
        }
        for (int i = 0; i < m_GetItem.Count; i++)
            GetItem.Add(m_GetItem[i]);
        AddThings();
    }
    /// <summary>
    /// Runs a draw of pack_02 from the component's Inspector context menu.
    /// </summary>
    [ContextMenu("test")]
    public void Test()
    {
        PackLottery("pack_02");
    }
    #endregion

    //将抽出来的东西保存处理
    #region
    public void AddThings()
    {
        for(int i=0;i< GetItem.Count;i++)
        {
            ShowList.Add(GetItem[i].id);
            //金钱
            ItemInfoPart ip = StaticStore<ItemInfo>.Load().Infos.Where(e => e.id == int.Parse(GetItem[i].id)).FirstOrDefault();
            if (ip.clazz == "money")
            {
                // Money is told apart by name: coin goes to gold and diamond goes to diamonds,
                // each logged as a pack payout; other money names grant nothing here.
                if (ip.name.Contains("coin"))
                {
                    Head.Current.AddGold(GetItem[i].value, 3, string.Empty);
                    FlurryLogger.Instance.Gold_Out("OpenPack", GetItem[i].value);

                }
                else if (ip.name.Contains("diamond"))
                {
                    Head.Current.AddDimond(GetItem[i].value, 3, string.Empty);
                    FlurryLogger.Instance.Diamond_Out("OpenPack", GetItem[i].value);
                }
            }
            //衣服
            else if (ip.clazz != "hide")
            {
                OwnThingsInfo oi = new OwnThingsInfo();
                GetItem[i].self = SingleGame.cloth_self;
                oi.Key_id = SingleGame.cloth_self;
                SingleGame.cloth_self++;
                oi.id = ip.id;
                oi.exp = PlayerStaticData.Instance.GetExp(ip.rank);
                oi.attribute = ip.value_count;
                // The category is the ten-thousands digit of the id, e.g. 345678 / 10000 = 34 and
                // 34 % 10 = 4.
                oi.clazz = ip.id / 10000 % 10;
                oi.Save();
                RedPointManager.Instance.SetRedPoint(ip.clazz, true);
                Tail.Current.RefreshClothRed();
            }
        }
    }
    #endregion
}

//用于保存道具信息
public class RewardsValue
{
    public string id;
    public int value;
    /// <summary>
    /// Stays -1 until AddThings assigns an owned-record key.
    /// </summary>
    public int self;

    public RewardsValue() { ;}
}
