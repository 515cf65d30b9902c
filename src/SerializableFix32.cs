/*
 * Stores a Fix32 for serialization as its raw 64-bit value split into two ints, with a float copy
 * kept for display. ToFix32 rebuilds the value from the raw parts only, so show_value never feeds
 * back into the value.
 */
using System;
using FMath;

[Serializable]
public class SerializableFix32
{
    public SLong save_value;
    public float show_value;

    public SerializableFix32(Fix32 v)
    {
        save_value = new SLong(v.GetRawValue());
        show_value = (float) (Fix32.FromRawValue(save_value.ToLong()));
    }

    public SerializableFix32()
    {
        save_value = new SLong(0L);
        show_value = (float) (Fix32.FromRawValue(0L));
    }

    public void Set(Fix32 v)
    {
        save_value = new SLong(v.GetRawValue());
        show_value = (float) (Fix32.FromRawValue(save_value.ToLong()));
    }

    public Fix32 ToFix32()
    {
        return Fix32.FromRawValue(save_value.ToLong());
    }
}

[Serializable]
public class SLong
{
    public int Low;
    public int High;

    public SLong()
    {
        Low = 0;
        High = 0;
    }

    /// <summary>
    /// Low holds the bottom 32 bits and High the top 32 bits; for example, -1 gives Low=-1 and
    /// High=-1.
    /// </summary>
    public SLong(long l)
    {
        Low = (int) ((ulong) l & 0xFFFFFFFF);
        High = (int) ((ulong) l >> 32);
    }

    public long ToLong()
    {
        // Low is widened through uint so a negative Low does not sign-extend over the high word.
        var v = ((ulong) High << 32) | (uint) Low;
        return (long) v;
    }
}
