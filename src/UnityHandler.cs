/*
 * Receives a purchase result as a numeric string, converts it to SKU_ID and reports the enum's
 * name to FlurryLogger.
 */
using UnityEngine;

public class UnityHandler : MonoBehaviour {
    private static UnityHandler instance;


    public static UnityHandler Instance
    {
        get { return UnityHandler.instance; }
    }

    void Awake()
    {
        instance = this;
    }
	

    public void PurchaseSuccess(string id)
    {
        // int.Parse throws on non-numeric text; a number with no matching SKU_ID still casts, and
        // ToString then yields the number itself.
        SKU_ID k = (SKU_ID)int.Parse(id);
        switch (k)
        {
            case SKU_ID.coin1_99:
            case SKU_ID.coin4_99:
            case SKU_ID.coin9_99:
            case SKU_ID.coin19_99:
            case SKU_ID.coin49_99:
            case SKU_ID.coin99_99:
                break;
            case SKU_ID.gem1_99:
            case SKU_ID.gem4_99:
            case SKU_ID.gem9_99:
            case SKU_ID.gem19_99:
            case SKU_ID.gem49_99:
            case SKU_ID.gem99_99:
                break;
            case SKU_ID.offer19_99:
            case SKU_ID.offer9_99:
            case SKU_ID.offer4_99:
                break;
            default:
                break;
        }
        FlurryLogger.Instance.Dollar_Purchased(k.ToString());
    }
}
