/*
 * UpdateItem callback type that receives a Transform, its index and a direction string.
 */
using UnityEngine;

public delegate void UpdateItem(Transform item, int index, string dir);
