/*
 * Plays the bag-opening sequence. A click starts a curve-driven shake; then the bag is hidden,
 * particles fire, and each card flies from FlyPoint to its resting point at its own speed. Start
 * must fill the card list and the card points before SetInit lays the cards out. count and BagMove
 * block new clicks until every animation has ended, and ShowHeadAndTail restores the surrounding
 * UI on its fourth call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OpenBag : MonoBehaviour 
{
    /// <summary>
    /// Per-card flight speeds, paired with Cards by index in GoMove, so at most four cards are
    /// expected.
    /// </summary>
    public float v1;
    public float v2;
    public float v3;
    public float v4;

    public AnimationCurve BagScale;
    public AnimationCurve BagPosX;
    public AnimationCurve BagPosY;
    public AnimationCurve BagPosZ;
    public AnimationCurve A;
    public GameObject BagPartical;
    public GameObject FlyPoint;   //卡牌飞出来时的点
    /// <summary>
    /// Number of card flights in progress; Open ignores clicks while it is above zero.
    /// </summary>
    private int count;
    private int CardNum;
    private bool BagMove;   //正在摇晃
    private List<GameObject> Cards = new List<GameObject>();
    private List<float> vs = new List<float>();
    private Vector3 BagInitPosition = new Vector3();

    private static OpenBag instance;
    public static OpenBag Instance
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

    void Start()
    {
        SetList();
        SetInCardsPoints();
        SetInit();
    }
    void OnClick()
    {
        Open();
    }
    //绑定的onclick
    public void Open()
    {
        if (count > 0)
        {
            return;
        }
        if (BagMove)
        {
            return;
        }
        StartCoroutine(BagShake());
        if(NewPlayerTeach.Instance.IsInTeach())
        {
            NewPlayerTeach.Instance.ClickBag();
        }
    }
    //摇晃
    public IEnumerator BagShake()
    {
        MusicManager.Instance.PlaySound("openpack");
        BagMove = true;
        // TweenScale is turned off so it does not drive the scale while the curves set it below.
        GetComponent<TweenScale>().enabled = false;
        float t = 0;
        // t advances in seconds, so the shake lasts about one second, with each curve value added
        // as an offset to the bag's initial local position.
        while (t <= 1)
        {
            transform.localScale = Vector3.one * BagScale.Evaluate(t);
            transform.localPosition = new Vector3(BagInitPosition.x + BagPosX.Evaluate(t),
                                                  BagInitPosition.y + BagPosY.Evaluate(t),
                                                  BagInitPosition.z + BagPosZ.Evaluate(t));
            t += Time.deltaTime;
            yield return null;
        }
        MusicManager.Instance.StopSound("openpack");
        MusicManager.Instance.PlaySound("reward");
        // Scale zero hides the bag before the cards are launched.
        transform.localScale = Vector3.zero;
        LotteryContext.Instance.DestoryPar();
        BagPartical.GetComponent<ParticleEmitter>().Emit(2);
        GoMove();
        BagMove = false;

    }
    //输出output
    public void GoMove()
    {
        // All flights start in the same frame, each using the speed at the same index in vs.
        for (int i = 0; i < Cards.Count; i++)
        {
            StartCoroutine(Move(Cards[i], vs[i]));
        }
    }

    //卡牌动画
    public IEnumerator Move(GameObject go, float time)
    {
        float t = 0;
        GameObject fo = go;

        // TweenPosition is off during the flight so that only this loop moves the card;
        // EndPosition records the resting spot laid out by SetInit.
        go.GetComponent<TweenPosition>().enabled = false;
        count++;
        go.SetActive(true);
        go.GetComponent<CardAnim>().EndPosition = go.transform.position;

        Vector3 BeginRotation = new Vector3(UnityEngine.Random.Range(-720, -360), UnityEngine.Random.Range(-360, 0), UnityEngine.Random.Range(-320, 0));
        Vector3 TargetRotation = fo.transform.eulerAngles;
        Vector3 TargetPosition = fo.transform.position;

        // Cards start at half size and grow linearly toward 1.8, 1.6, 2 as t goes from 0 to 1.
        fo.transform.localScale = Vector3.one - Vector3.one / 2;
        Vector3 BeginScale = fo.transform.localScale;
        while (t <= 1)
        {
            fo.transform.localScale = BeginScale + (new Vector3(1.8f, 1.6f, 2) - BeginScale) * t;
            fo.transform.eulerAngles = BeginRotation + (TargetRotation - BeginRotation) * t;
            fo.transform.position = FlyPoint.transform.position + (TargetPosition - FlyPoint.transform.position) * t;
            // The step scales with the per-card factor and curve A, e.g. a factor of 2 with A at
            // 0.5 advances t by exactly one frame's deltaTime.
            t += Time.deltaTime * time * A.Evaluate(t);
            yield return null;
        }
        // t ends slightly past 1, so position and rotation are snapped to the exact target.
        fo.transform.position = TargetPosition;
        fo.transform.eulerAngles = TargetRotation;
        go.GetComponent<TweenPosition>().enabled = true;
        go.GetComponent<CardAnim>().CanSpin();
        count--;
        if(NewPlayerTeach.Instance.IsInTeach())
        {
            NewPlayerTeach.Instance.OpenBags();
        }
    }

    /// <summary>
    /// Returns each card to the card point at the same index, resets its spin and info, and hides
    /// it until the next open.
    /// </summary>
    public void SetInit()
    {
        transform.localPosition = BagInitPosition;
        count = 0;
        for (int i = 0; i < Cards.Count; i++)
        {
            Cards[i].transform.position = BuildCards.Instance.cardsPoints[i].transform.position;
            Cards[i].transform.eulerAngles = BuildCards.Instance.cardsPoints[i].transform.eulerAngles;
            Cards[i].GetComponent<CardAnim>().SetSpin();
            Cards[i].GetComponent<CardAnim>().DestoryInfo();
            Cards[i].GetComponent<TweenPosition>().enabled = true;
            Cards[i].SetActive(false);
        }
    }

    public void SetList()
    {
        vs.Clear();
        Cards.Clear();

        Cards = BuildCards.Instance.cards;

        vs.Add(v1);
        vs.Add(v2);
        vs.Add(v3);
        vs.Add(v4);
        // Captured here before SetInit writes it back, which is why Start calls SetList first.
        BagInitPosition = transform.localPosition;
    }

    public void ShowHeadAndTail()
    {
        // Counts calls; on the fourth, the head, tail and booster UI come back and the counter
        // resets to zero.
        CardNum++;
        if (CardNum == 4)
        {
            Head.Current.show();
            Tail.Current.Can_Touch = true;
            Boosters.Current.Show();
            BuyPack.IsShowingPack = false;
            CardNum = 0;
            if(NewPlayerTeach.Instance.IsInTeach())
            {
                NewPlayerTeach.Instance.HaveOpenAllCard();
            }
        }

    }
    //挂载cs的物体不卸载，面板栈修改！！ 尽量不在start中调用
    public void SetInCardsPoints()
    {
        BuildCards.Instance.cardsPoints.Clear();
        // Orders the tagged points by the number in their name: for each i, the first object whose
        // name contains i+1 is taken, e.g. Point2, Point1, Point3 become Point1, Point2, Point3.
        GameObject[] cardsRew = GameObject.FindGameObjectsWithTag("CardPoints");
        for (int i = 0; i < cardsRew.Length; i++)
        {
            for (int j = 0; j < cardsRew.Length; j++)
            {
                if (cardsRew[j].name.Contains((i + 1).ToString()))
                {
                    BuildCards.Instance.cardsPoints.Add(cardsRew[j]);
                    break;
                }
            }
        }
    }
}
