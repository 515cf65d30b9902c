/*
 * Prepares the persisted game data at startup, with Inspector flags that wipe or seed it for
 * testing. Awake registers the instance, pulls the stored repositories, clears the ones whose
 * reset flags are on, and then fills each empty repository with default records: game settings,
 * career groups, owned items, daily missions and ability values. The Create and GetAllThings
 * methods only act while their matching flag is true, so Awake raises each flag around its call
 * and drops it afterwards. The mission table is loaded once and shared by both mission builders.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
public class TestData : MonoBehaviour
{
    // 单体
    private static TestData instance;

    /// <summary>
    /// UnityConnectJava reads this during its own Awake, so this object must wake first.
    /// </summary>
    public static TestData Instance
    {
        get { return TestData.instance; }
    }
    public bool IsDebug;
    public bool IsResetCareerData;
    public bool CloseNewTeach = false;
    public bool OpenMusic = false;
    public bool Computer = false;
    public bool CheateMoney = false;
    public bool IsSetItemName = true;
    public bool IsResetMissionData = true;
    /// <summary>
    /// When set, Awake clears owned items and ability values, and GetAllThings grants the wide item
    /// set instead of only the starter items.
    /// </summary>
    public bool IsGetAllThings = true;
    public bool IsGet00Things = true;
    /// <summary>
    /// 解锁所有生涯挑战
    /// </summary>
    public bool IsUnlockAllCareer = true;
    public string CurrentCloth = null;
    public bool PerfectShoot = false;
    public bool IsOpenCubeMesh = false;
    public bool IsFree;//测试，免费剂
    public TestMode testMode = TestMode.None;

    void Update()
    {
        // Copies IsDebug into _.Logging every frame, so toggling the field in the Inspector takes
        // effect while running.
        _.Logging = IsDebug;
    }

    /// <summary>
    /// 任务数据
    /// </summary>
    private List<MissionInfoPart> MissionDatas;
    /// <summary>
    /// 获得任务数据
    /// </summary>
    /// <returns></returns>
    private List<MissionInfoPart> GetMissionDatas()
    {
        // Loads the mission table on first use and keeps it for every later call.
        if (MissionDatas == null)
        {
            MissionDatas = StaticStore<MissionInfo>.Load().Infos;
        }
        return MissionDatas;
    }
    void Start()
    {

    }

    void Awake()
    {
        instance = this;
        _.Logging = IsDebug;

        // Runs before any repository below is cleared or counted.
        ActiveStore.ActiveStorer.Pull();
        //球员数据(生涯)
        if (IsResetCareerData)
        {
            ActiveStore.ASModel<CareerInfo>.Repository.Clear();
        }

        //任务数据
        if (IsResetMissionData)
        {
            ActiveStore.ASModel<Daily>.Repository.Clear();
            ActiveStore.ASModel<DailyDate>.Repository.Clear();
            // SingleGame.newDay is also one of the conditions the mission check below rebuilds on.
            SingleGame.newDay = true;
        }

        //时装/道具
        if (IsGet00Things || IsGetAllThings)
        {
            // Owned items are refilled by the empty-repository check further down; a fresh ability
            // record is saved here with shoot 20, block 22, steal 20.
            ActiveStore.ASModel<OwnThingsInfo>.Repository.Clear();
            ActiveStore.ASModel<SelfAbilityInfo>.Repository.Clear();
            var qr = new SelfAbilityInfo();
            qr.shoot = 20;
            qr.block = 22;
            qr.steal = 20;
            qr.Save();
        }


        //游戏数据
        if (ActiveStore.ASModel<GameData>.Repository.Count == 0)
        {
            // Seeds the single settings record only when none exists; dates start at DateTime's
            // default, so the first _JudgeNewDay comparison counts as a new day.
            var GD = new GameData();
            GD.FirstPlayGame = true;
            GD.NewMoreGame = true;
            GD.TwentyPack = false;
            GD.FiftyPack = false;
            GD.HundredPack = false;
            GD.SignInTime = new System.DateTime();
            GD.SignInTimes = 0;
            GD.currentEntering = new System.DateTime();
            GD.SlotTime = 0;
            GD.FirstConnectNet = false;
            GD.FirstLoginTime = new System.DateTime();
            GD.TeachStep = 1;
            //限时礼包
            GD.FirstLimitBought = false;
            GD.FirstLimitShowTime = new System.DateTime();
            GD.SecondLimitBought = false;
            GD.SecondLimitShowTime = new System.DateTime();
            GD.ThirdLimitBought = false;
            GD.ThirdLimitShowTime = new System.DateTime();
            //首胜奖励
            GD.FirstWinGame = false;

            if (!OpenMusic)
            {
                GD.Music = false;
                GD.Sound = false;
            }
            else
            {
                GD.Music = true;
                GD.Sound = true;
            }


            GD.Notification = true;
            GD.Save();
        }

        //生涯 & 初始化生涯数据 (因为GroupID为101开始)
        if (ActiveStore.ASModel<CareerInfo>.Repository.Count == 0)
        {

            // CreateCareerData returns at once while IsResetCareerData is false, so the flag is
            // raised only for this call.
            IsResetCareerData = true;

            CreateCareerData();

            IsResetCareerData = false;
        }

        if (ActiveStore.ASModel<OwnThingsInfo>.Repository.Count == 0)
        {
            // With IsGet00Things raised, GetAllThings grants heads plus hair_03, or the full set
            // if IsGetAllThings is on.
            IsGet00Things = true;
            GetAllThings();
            IsGet00Things = false;
        }

        //任务
        if (ActiveStore.ASModel<Daily>.Repository.Count == 0 || ActiveStore.ASModel<DailyDate>.Repository.Count == 0 || SingleGame.newDay)
        {
            // Rebuilds when either mission repository is empty or a new day is flagged.
            IsResetMissionData = true;
            CreateMissionData();
            IsResetMissionData = false;
        }
        if (ActiveStore.ASModel<SelfAbilityInfo>.Repository.Count == 0)
        {
            var qr = new SelfAbilityInfo();
            qr.shoot = 20;
            qr.block = 22;
            qr.steal = 20;
            qr.Save();
        }
        // Next free Key_id is one past the highest stored: keys 1 to 40 give 41. Max throws on an
        // empty sequence, so this relies on at least one owned item existing here.
        SingleGame.cloth_self = ActiveStore.ASModel<OwnThingsInfo>.Repository.Select(e => e.Key_id).ToList().Max() + 1;
    }

    /// <summary>
    /// 创建生涯数据
    /// </summary>
    public void CreateCareerData()
    {
        if (!IsResetCareerData)
        {
            return;
        }

        // Saves four career records with zero progress: group 101, group 201, then two in group 0.
        for (int i = 0; i < 4; i++)
        {
            CareerInfo info = new CareerInfo();

            if (i == 0)
            {
                info.Group = 101;
            }
            else if (i == 1)
            {
                info.Group = 201;
            }
            else
            {
                info.Group = 0;
            }

            info.Pro = 0;
            info.Save();
        }
    }

    /// <summary>
    /// 创建任务数据
    /// </summary>
    public void CreateMissionData()
    {
        if (!IsResetMissionData)
        {
            return;
        }

        // Each builder clears its own repository first, so repeated calls replace rather than add.
        CreateDaily();//第一步
        CreateDailyData();//第二步
    }

    /// <summary>
    /// 任务数据
    /// </summary>
    public void CreateDailyData()
    {
        // Called to fill MissionDatas, which the loop reads directly.
        GetMissionDatas();
        ActiveStore.ASModel<DailyDate>.Repository.Clear();
        for (int i = 0; i < MissionDatas.Count; i++)
        {
            var dd = new DailyDate();

            dd.id = MissionDatas[i].id;
            dd.DailyAmount = 0;

            dd.Save();
        }
    }

    /// <summary>
    /// 任务奖励的数据
    /// </summary>
    public void CreateDaily()
    {
        GetMissionDatas();
        ActiveStore.ASModel<Daily>.Repository.Clear();
        for (int i = 0; i < MissionDatas.Count; i++)
        {

            var d = new Daily();
            // Each mission starts uncompleted and unclaimed, carrying its dp_reward.
            d.ID = MissionDatas[i].id;
            d.uncompleted = true;
            d.completed = false;
            d.received = false;
            d.dp = MissionDatas[i].dp_reward;

            d.Save();
        }
    }


    /// <summary>
    /// 存储测试球员的数据
    /// </summary>
    public void GetCloth()
    {
        CurrentCloth = null;
        var role = ActiveStore.ASModel<Role>.Repository.Where(e => e.UID == 0).FirstOrDefault();
        var pros = role.GetType().GetProperties();

        // Joins every non-null property value except UID, each followed by a comma; with no values
        // CurrentCloth stays null.
        foreach (var item in pros)
        {
            if (item.Name == "UID")
            {
                continue;
            }
            if (item.GetValue(role, null) != null)
            {
                string a = item.GetValue(role, null).ToString();
                CurrentCloth += a + ",";

            }
        }
    }

    public void GetAllThings()
    {
        // With both flags off nothing is granted; this starter path adds items without clearing
        // first.
        if (!IsGetAllThings)
        {
            if (IsGet00Things)
            {
                SingleGame.cloth_self = 1;
                List<ItemInfoPart> thingdatas = StaticStore<ItemInfo>.Load().Infos.ToList();
                for (int i = 0; i < thingdatas.Count; i++)
                {
                    if (thingdatas[i].clazz == "head" || thingdatas[i].name == "hair_03")
                    {

                        var qr = new OwnThingsInfo();
                        qr.Key_id = SingleGame.cloth_self++;
                        qr.id = thingdatas[i].id;
                        qr.exp = PlayerStaticData.Instance.GetExp(thingdatas[i].rank);
                        qr.attribute = thingdatas[i].value_count;
                        // The ten-thousands digit of the id: 123456 % 100000 = 23456, / 10000 = 2.
                        qr.clazz = thingdatas[i].id % 100000 / 10000;
                        qr.Save();
                    }
                }
            }
        }
        else
        {
            ActiveStore.ASModel<OwnThingsInfo>.Repository.Clear();
            SingleGame.cloth_self = 1;
            List<ItemInfoPart> thingdatas = StaticStore<ItemInfo>.Load().Infos.ToList();
            for (int i = 0; i < thingdatas.Count; i++)
            {
                // Grants items outside class hide whose id is not a multiple of 1000, plus every
                // head item; id 205000 is skipped unless it is a head.
                if ((thingdatas[i].clazz != "hide" && thingdatas[i].id % 1000 != 0) || thingdatas[i].clazz == "head")
                {
                    var qr = new OwnThingsInfo();
                    qr.Key_id = SingleGame.cloth_self++;
                    qr.id = thingdatas[i].id;
                    qr.exp = PlayerStaticData.Instance.GetExp(thingdatas[i].rank);
                    qr.attribute = thingdatas[i].value_count;
                    qr.clazz = thingdatas[i].id % 100000 / 10000;
                    qr.Save();
                }
            }
        }
    }

    public void ChangeCubeMesh()
    {
        // Shows or hides every MeshRenderer under objects tagged Point to match IsOpenCubeMesh.
        var pts = GameObject.FindGameObjectsWithTag("Point");
        if (IsOpenCubeMesh)
        {
            for (int i = 0; i < pts.Length; ++i)
            {
                pts[i].GetComponentsInChildren<MeshRenderer>().ToList().ForEach(e => { e.enabled = true; });
            }
        }
        else
        {
            for (int i = 0; i < pts.Length; ++i)
            {
                pts[i].GetComponentsInChildren<MeshRenderer>().ToList().ForEach(e => { e.enabled = false; });
            }
        }
    }

    public void DoJustChange()
    {
        _.Logging = IsDebug;
    }
}
