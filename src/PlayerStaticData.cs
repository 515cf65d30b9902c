/*
 * Scene-wide store of tuning values: experience per quality rank, fixed-point and float copies of
 * the same offsets and ball start positions, and curves and timings for goal, mode, item, coin and
 * player animations. Instance is assigned in Awake, so it is null until that runs.
 */
using UnityEngine;

public class PlayerStaticData : MonoBehaviour
{
    #region Instance
    static PlayerStaticData instance;

    public static PlayerStaticData Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake ()
    {
        instance = this;
    }
    #endregion

    public int Quality1 = 10;
    public int Quality2 = 20;
    public int Quality3 = 30;
    public int Quality4 = 40;

    /// <summary>
    /// Each fixed-point offset holds the same numbers as its float Vector3 below, so changing one
    /// without the other makes the two disagree.
    /// </summary>
    public SerializableVector3F OffsetF2 = new SerializableVector3F { x = new SerializableFix32(1.5f), y = new SerializableFix32(0.5f), z = new SerializableFix32(1.5f) };
    public SerializableVector3F OffsetF3 = new SerializableVector3F { x = new SerializableFix32(1.5f), y = new SerializableFix32(0.5f), z = new SerializableFix32(1.6f) };

    public Vector3 Offset2 = new Vector3(1.5f, 0.5f, 1.5f);
    public Vector3 Offset3 = new Vector3(1.5f, 0.5f, 1.6f);

    /// <summary>
    /// BallInitPosF and BallHookInitPosF hold the same numbers as BallInitPos and BallHookInitPos
    /// below.
    /// </summary>
    public SerializableVector3F BallInitPosF = new SerializableVector3F { x = new SerializableFix32(0f), y = new SerializableFix32(2.53f), z = new SerializableFix32(0.57f) };
    public SerializableVector3F BallHookInitPosF = new SerializableVector3F { x = new SerializableFix32(0.3f), y = new SerializableFix32(2.7f), z = new SerializableFix32(-0.4f) };

    public Vector3 BallInitPos = new Vector3(0f, 2.53f, 0.57f);
    public Vector3 BallHookInitPos = new Vector3(0.3f, 2.7f, -0.4f);

    public int GetExp (int rank)
    {
        // Ranks 1 to 4 map to Quality1 to Quality4, so rank 3 gives 30 with the defaults; any
        // other rank, such as 0 or 5, gives 0.
        switch (rank)
        {
            case 1:
                return Quality1;
            case 2:
                return Quality2;
            case 3:
                return Quality3;
            case 4:
                return Quality4;
            default:
                return 0;
        }
    }

    /// <summary>
    /// The scale, position and alpha of the goal effect each have a curve with a start time and a
    /// duration. By default, begin and end positions 1 are equal, pair 2 differs only in x (197 to
    /// 0) and pair 3 only in y (250 to 300).
    /// </summary>
    public AnimationCurve GetGoalSize;
    public float ScStartTime;
    public float ScDuration;
    public float TotleChangeTime = 1f;
    public Vector3 BeginScale = new Vector3(1f, 1f, 1f);
    public Vector3 EndScale1 = new Vector3(1f, 1f, 1f);
    public AnimationCurve GetGoalOffset;
    public float PosStartTime;
    public float PosDuration;
    public Vector3 BeginPosition1 = new Vector3(0, 200f, 0);
    public Vector3 BeginPosition2 = new Vector3(197, 311f, 0);
    public Vector3 BeginPosition3 = new Vector3(0, 250f, 0f);
    public Vector3 EndPosition1 = new Vector3(0, 200f, 0);
    public Vector3 EndPosition2 = new Vector3(0, 311f, 0f);
    public Vector3 EndPosition3 = new Vector3(0, 300f, 0f);
    public AnimationCurve GetGoalAlpha;
    public float AlphaStartTime;
    public float AlphaDuration;

    public float PerFrameChangeTime = 0.02f;
    public AnimationCurve GetModeOffset;

    public AnimationCurve ItemCurve;
    public AnimationCurve CoinFlyX;
    public AnimationCurve CoinFlyY;
    public AnimationCurve PlayerMove;

    public int XXX;
    public int TestNum;
}
