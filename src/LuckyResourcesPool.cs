/*
 * Loads and holds the art used when packs are opened, each part from its own fixed Resources
 * folder: bag particles, bag prefabs, NGUI icon atlases, card info prefabs, the card prefab and
 * card materials. Load fills every list in one pass, and other code reads the results through the
 * public fields. WhichGen depends on the atlas order that LoadUIGen adds in.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class LuckyResourcesPool : MonoBehaviour
{
    
    public UIAtlas Flow_UIGen;
    public GameObject _Card;
    public List<UIAtlas> UIGen = new List<UIAtlas>();
    public List<GameObject> Bags = new List<GameObject>();
    public List<GameObject> BagPartical = new List<GameObject>();
    public List<GameObject> CardInfos = new List<GameObject>();
    public List<Material> CardMaterials = new List<Material>();

    private static LuckyResourcesPool instance;
    public static LuckyResourcesPool Instance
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

    public void Load()
    {
        LoadParticle();
        LoadBagMaterials();
        LoadUIGen();
        LoadCards();
        LoadCardMaterials();
    }
    //从某目录下加载为gameobject，粒子为预制体
    public void LoadParticle()
    {
        BagPartical.Clear();
        UnityEngine.Object[] obj = Resources.LoadAll("BagParticle", typeof(GameObject));

        BagPartical = obj.Cast<GameObject>().ToList();
    }
    //加载展开前袋子材质
    public void LoadBagMaterials()
    {
        Bags.Clear();
        UnityEngine.Object[] obj = Resources.LoadAll("BagMaterials", typeof(GameObject));

        Bags = obj.Cast<GameObject>().ToList();
    }
    //加载NGUI图集
    public void LoadUIGen()
    {
        UIGen.Clear();

        // WhichGen relies on this index order: 0 Icon_UI, 1 Icon2_UI, 2 Icon3_UI, 3 Icon4_UI, 4
        // Icon5_UI; the New_UI atlases follow at 5 and 6.
        UIGen.Add(Resources.Load("UI_Gen/Icon_UI", typeof(UIAtlas)) as UIAtlas);
        UIGen.Add(Resources.Load("UI_Gen/Icon2_UI", typeof(UIAtlas)) as UIAtlas);
        UIGen.Add(Resources.Load("UI_Gen/Icon3_UI", typeof(UIAtlas)) as UIAtlas);
        UIGen.Add(Resources.Load("UI_Gen/Icon4_UI", typeof(UIAtlas)) as UIAtlas);
        UIGen.Add(Resources.Load("UI_Gen/Icon5_UI", typeof(UIAtlas)) as UIAtlas);
        UIGen.Add(Resources.Load("UI_Gen/New_UI", typeof(UIAtlas)) as UIAtlas);
        UIGen.Add(Resources.Load("UI_Gen/New_UI2", typeof(UIAtlas)) as UIAtlas);
        Flow_UIGen = Resources.Load("UI_Gen/FlowUI", typeof(UIAtlas)) as UIAtlas;
    }
    //加载卡牌逻辑
    public void LoadCards()
    {
        CardInfos.Clear();
        _Card = null;
        UnityEngine.Object[] obj = Resources.LoadAll("CardThings", typeof(GameObject));
        // Info prefabs are those whose name contains Info; _Card is the one named exactly card, or
        // null if none is found.
        CardInfos = obj.Cast<GameObject>().Where(e => e.name.Contains("Info")).ToList();
        _Card = obj.Cast<GameObject>().Where(e => e.name == "card").FirstOrDefault();
    }
    //加载卡牌材质
    public void LoadCardMaterials()
    {
        CardMaterials.Clear();
        UnityEngine.Object[] obj = Resources.LoadAll("CardParticleMaterials", typeof(Material));
        CardMaterials = obj.Cast<Material>().ToList();
    }
    //判断物品属于哪个Gen图集（获得开包获得的道具对应的UI图片）
    public UIAtlas WhichGen(string name)
    {
        // The checks run in order and the first match wins, so a name containing headband goes to
        // atlas 0 before the head_ test is reached; names that match nothing fall through to atlas
        // 4.
        if (name.Contains("armband") || name.Contains("elbowpad")
           || name.Contains("glass") || name.Contains("headband")
           || name.Contains("kneebrace"))
        {
            return UIGen[0];
        }
        if (name.Contains("bracer") || name.Contains("cap_") || name.Contains("shoe"))
        {
            return UIGen[1];
        }
        if (name.Contains("beard_"))
        {
            return UIGen[2];
        }
        if (name.Contains("coat_") || name.Contains("head_") || name.Contains("headgear_"))
        {
            return UIGen[3];
        }
        if (name.Contains("pants"))
        {
            // A pants name needs a number in its second underscore segment, e.g. pants_45 gives 45
            // > 30 and atlas 1, while pants_12 gives atlas 3.
            string[] st = name.Split(new Char[] { '_' });
            int i = int.Parse(st[1]);
            if (i > 30)
                return UIGen[1];
            else
            {
                return UIGen[3];
            }
        }
        return UIGen[4];
    }
}
