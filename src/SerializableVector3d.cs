/*
 * Wraps three string-backed longs for serialization; ToVector3d builds a Vector3d from their
 * values, each of which caches its own parse.
 */
using System;
using Locksync;

[Serializable]
public class SerializableVector3d
{
    public SerializableLong x;
    public SerializableLong y;
    public SerializableLong z;

    private Vector3d _v;
    private bool isChange;

    public SerializableVector3d()
    {
    }

    public Vector3d ToVector3d()
    {
        if (!isChange)
        {
            _v = new Vector3d(x.ToLong(), y.ToLong(), z.ToLong());
        }

        return _v;
    }
}
