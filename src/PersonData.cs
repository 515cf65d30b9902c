/*
 * Holds a person's shoot, block and steal values.
 */
using UnityEngine;

public class PersonData
{
    public int shoot;
    public int block;
    public int steal;
}
