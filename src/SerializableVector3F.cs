/*
 * Holds three serializable Fix32 components and rebuilds a Vector3F from them; the parameterless
 * constructor leaves x, y and z null until Set assigns them.
 */
using System;
using FMath;

[Serializable]
public class SerializableVector3F
{
    public SerializableFix32 x;
    public SerializableFix32 y;
    public SerializableFix32 z;

    public SerializableVector3F()
    {
    }

    public void Set(Fix32 x, Fix32 y, Fix32 z)
    {
        this.x = new SerializableFix32(x);
        this.y = new SerializableFix32(y);
        this.z = new SerializableFix32(z);
    }

    public Vector3F ToVector3F()
    {
        return new Vector3F(x.ToFix32(), y.ToFix32(), z.ToFix32());
    }
}
