/*
 * Keeps a long as a decimal string for serialization, parses it on the first ToLong call and
 * caches the result.
 */
using System;

[Serializable]
public class SerializableLong
{
    public string value;
    private long _value;
    private bool is_change;

    public SerializableLong(long l)
    {
        value = l.ToString();
    }

    public SerializableLong()
    {
        value = 0.ToString();
        _value = 0;
    }

    public void Set(long l)
    {
        value = l.ToString();
        _value = l;
    }

    public long ToLong()
    {
        if (!is_change)
        {
            // long.Parse throws if value holds a non-numeric string.
            _value = long.Parse(value);
            is_change = true;
        }

        return _value;
    }
}
