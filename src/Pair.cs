/*
 * Generic holder for two values of possibly different types.
 */
using UnityEngine;


public class Pair<T1, T2>
{
    public T1 Obj1;
    public T2 Obj2;
}
