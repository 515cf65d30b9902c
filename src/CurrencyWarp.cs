/*
 * Carry a purchase request: one or two currency amounts, a sku id and a callback that receives a
 * success flag.
 */
using UnityEngine;

public class CurrencyWarp
{
    public string currency;
    public int num;

    public string skuid;
    public System.Action<bool> cb;
}

public class OfferWarp
{
    public string currency1;
    public int num1;

    public string currency2;
    public int num2;

    public string skuid;
    public System.Action<bool> cb;
}
