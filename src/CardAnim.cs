/*
 * Drives one lottery card from click to revealed prize. A click, accepted only after CanSpin and
 * while no spin is running, starts SpinCard. SpinCard looks up the prize for this card's slot,
 * plays a particle chosen by rank, and turns the card face-up while moving it to EndPosition. Near
 * the end of the turn SetOpen builds an info panel for the prize. Update keeps that panel anchored
 * over the card while Gate_SetPos is true, and SetClose fades the panel in before releasing that
 * gate; SetSpin resets the card.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class CardAnim : MonoBehaviour
{
    public int order;

    private bool IsSpin;

    public GameObject Fire1;
    public Vector3 EndPosition;

    public GameObject info;
    public Camera infoCamera;

    public GameObject Parent;

    private GameObject go;
    public bool Gate_SetPos;

    private bool Gate_CanSpin;

    private ItemInfoPart CardItem;

    private static Dictionary<string, int> bde;

    private void OnClick()
    {
        // IsSpin is cleared only by SetSpin, not by the spin itself, so a card flips once until it
        // is reset.
        if (IsSpin) return;
        if (!Gate_CanSpin) return;
        StartCoroutine(SpinCard());
    }

    public IEnumerator SpinCard()
    {
        MusicManager.Instance.PlaySound("opencard");
        Gate_SetPos = false;
        if (NewPlayerTeach.Instance.IsInTeach())
        {
            NewPlayerTeach.Instance.SpinCard();
        }
        var t = 0f;
        IsSpin = true;


        // The prize is matched by the numeric id stored in this card's slot of
        // LotteryLogic.GetItem, with order as the index.
        CardItem = StaticStore<ItemInfo>.Load().Infos
            .Where(e => e.id == int.Parse(LotteryLogic.Instance.GetItem[order].id)).FirstOrDefault();

        ShowPartical();

        GetComponent<TweenPosition>().enabled = false;
        var BeginPos = transform.position;
        // t counts roughly seconds, so the turn lasts about one second: the y angle goes from -180
        // at t=0 through -90 at t=0.5 to 0 at t=1, while the position moves linearly to
        // EndPosition.
        while (t <= 1f)
        {
            transform.eulerAngles = new Vector3(0f, (t - 1f) * 180f, 0f);
            transform.position = BeginPos + (EndPosition - BeginPos) * t;

            t += Time.smoothDeltaTime;
            // Opens the panel once per spin: SetOpen sets Gate_SetPos, and SetClose clears it only
            // after at least 0.8 s, longer than the roughly 0.2 s left in this loop.
            if (t > 0.8f && !Gate_SetPos)
                SetOpen();
            yield return null;
        }

        transform.eulerAngles = Vector3.zero;
        OpenBag.Instance.ShowHeadAndTail();
    }

    public void SetSpin()
    {
        IsSpin = false;
        Gate_CanSpin = false;
    }


    public void ShowPartical()
    {
        Fire1.GetComponent<ParticleSystem>().renderer.material = LuckyResourcesPool.Instance
            .CardMaterials[SelectCardParticle()];
        Fire1.GetComponent<ParticleSystem>().Play();
    }

    public int SelectCardParticle()
    {
        // Money prizes use material 0 and others use rank-1, so rank 1 also maps to material 0 and
        // rank must be at least 1.
        if (CardItem.clazz == "money") return 0;
        return CardItem.rank - 1;
    }

    private void Update()
    {
        if (Gate_SetPos)
            SetPos();
    }


    public void BuildCard()
    {
        // Money prizes use the CardInfo2 prefab with a coin or diamond picture and a plus-value
        // label. Other prizes use CardInfo1, named after the item's self field, with a coloured
        // stat label, the item icon and a rank-coloured glow.
        if (CardItem.clazz == "money")
        {
            for (var i = 0; i < LuckyResourcesPool.Instance.CardInfos.Count; i++)
                if (LuckyResourcesPool.Instance.CardInfos[i].name == "CardInfo2")
                {
                    go = Instantiate(LuckyResourcesPool.Instance.CardInfos[i]) as GameObject;
                    go.name = LuckyResourcesPool.Instance.CardInfos[i].name;
                    break;
                }

            go.GetComponent<UIAnchor>().uiCamera =
                GameObject.FindWithTag("ViewPresenter").GetComponentInChildren<Camera>();
            go.GetComponent<UIStretch>().uiCamera =
                GameObject.FindWithTag("ViewPresenter").GetComponentInChildren<Camera>();
            go.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
            // The panel starts fully transparent and is faded in by SetClose.
            go.GetComponent<UIWidget>().alpha = 0f;

            go.transform.parent = Parent.transform;
            var Pic = go.FindChild("Pic");

            var AddText = go.FindChild("AddText");

            if (CardItem.name.Contains("coin"))
            {
                Pic.GetComponent<UISprite>().spriteName = "gold_03";
                LotteryContext.Instance.Coins.GetComponent<ParticleSystem>().Play();
                MusicManager.Instance.PlaySound("coin");
            }
            else if (CardItem.name.Contains("diamond"))
            {
                Pic.GetComponent<UISprite>().spriteName = "stone_02";
                LotteryContext.Instance.Diamonds.GetComponent<ParticleSystem>().Play();
                MusicManager.Instance.PlaySound("coin");
            }


            AddText.GetComponent<UILabel>().text = "+" + LotteryLogic.Instance.GetItem[order].value;
        }
        else
        {
            for (var i = 0; i < LuckyResourcesPool.Instance.CardInfos.Count; i++)
                if (LuckyResourcesPool.Instance.CardInfos[i].name == "CardInfo1")
                {
                    go = Instantiate(LuckyResourcesPool.Instance.CardInfos[i]) as GameObject;

                    go.name = LuckyResourcesPool.Instance.CardInfos[i].name;
                    break;
                }


            go.name = LotteryLogic.Instance.GetItem[order].self.ToString();

            go.GetComponent<UIAnchor>().uiCamera =
                GameObject.FindWithTag("ViewPresenter").GetComponentInChildren<Camera>();
            go.GetComponent<UIStretch>().uiCamera =
                GameObject.FindWithTag("ViewPresenter").GetComponentInChildren<Camera>();
            go.GetComponent<UIAnchor>().side = UIAnchor.Side.BottomLeft;
            go.GetComponent<UIWidget>().alpha = 0f;

            go.transform.parent = Parent.transform;

            var Rank = go.FindChild("Rank");

            var AddText = go.FindChild("AddText");

            var Shinning = go.FindChild("Shining");

            // For example value_type shoot with value_count 5 gives the green label SHOOT+5.
            AddText.GetComponent<UILabel>().text = CardItem.value_type.ToUpper() + "+" + CardItem.value_count;

            AddText.GetComponent<UIWidget>().color = SetColor(CardItem.value_type);

            Rank.GetComponent<UISprite>().atlas =
                LuckyResourcesPool.Instance.WhichGen(CardItem.name);
            Rank.GetComponent<UISprite>().spriteName = CardItem.icon;

            Shinning.GetComponent<UIWidget>().color = SetParColor(CardItem.rank);
        }

        info = go;
    }

    public void SetPos()
    {
        // The card's screen position becomes a fraction of the screen, e.g. pixel (480, 270) on a
        // 960x540 screen gives (0.5, 0.5), which is used as the anchor's offset from the
        // bottom-left side set in BuildCard.
        var Pos = infoCamera.WorldToScreenPoint(transform.position);
        var AbsolutePos = new Vector2(Pos.x / Screen.width, Pos.y / Screen.height);

        // After DestoryInfo, Unity's overloaded comparison reports the destroyed panel as null, so
        // the panel is left alone.
        if (info != null)
        {
            info.GetComponent<UIAnchor>().relativeOffset = AbsolutePos;
            info.GetCachedComponent<UIAnchor>().enabled = true;
        }
    }


    public void SetOpen()
    {
        // The camera is swapped before the panel exists, so every later SetPos projects through
        // the UI people camera rather than the camera given by BuildCards.
        infoCamera = LotteryContext.Instance.UIPeopleCamera.GetComponent<Camera>();
        Gate_SetPos = true;
        BuildCard();

        StartCoroutine(SetClose());
    }

    public IEnumerator SetClose()
    {
        var t = 0f;
        // Alpha stays 0 for the first 0.1 s, then jumps to about 0.4 and rises as t*4, reaching 1
        // at t=0.25; the assignment after the loop pins it to exactly 1.
        while (t <= 0.3f)
        {
            if (t > 0.1f)
                info.GetComponent<UIWidget>().alpha =
                    t * 4;
            t += Time.deltaTime;
            yield return null;
        }

        info.GetComponent<UIWidget>().alpha = 1f;

        // The panel keeps following the card for another half second before Update stops moving
        // it.
        yield return new WaitForSeconds(0.5f);
        Gate_SetPos = false;
    }

    public void DestoryInfo()
    {
        DestroyImmediate(info);
    }

    public string SetRankBg(int rank)
    {
        switch (rank)
        {
            case 0:
                return "itemframe";
            case 1:
                return "itemframe01";
            case 2:
                return "itemframe02";
            case 3:
                return "itemframe03";
            case 4:
                return "itemframe04";
            default:
                return "itemframe";
        }
    }

    public Color SetColor(string kind)
    {
        var color = Color.black;
        switch (kind)
        {
            case "shoot":
                color = new Color(0.117f, 0.957f, 0.125f);
                break;
            case "block":
                color = new Color(1f, 0.545f, 0.008f);
                break;
            case "steal":
                color = new Color(1f, 0.937f, 0.239f);
                break;
        }

        return color;
    }

    public Color SetParColor(int rank)
    {
        // Ranks other than 1 to 4 give a black glow.
        var color = Color.black;
        switch (rank)
        {
            case 1:
                color = new Color(0.933f, 0.949f, 0.96f);
                break;
            case 2:
                color = new Color(0.239f, 0.694f, 0.98f);
                break;
            case 3:
                color = new Color(0.776f, 0.29f, 0.973f);
                break;
            case 4:
                color = new Color(0.941f, 0.663f, 0.173f);
                break;
        }

        return color;
    }

    public void CanSpin()
    {
        Gate_CanSpin = true;
    }
}
