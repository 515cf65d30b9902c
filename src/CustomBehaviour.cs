/*
 * Holds plain data classes: one with an Action and owner references, one with a MethodInfo target
 * and timing fields, plus an empty MonoBehaviour subclass.
 */
using System;
using System.Reflection;
using UnityEngine;

public class FrameFunc
{
	public Action func;
	public GameObject ower;
	public CustomBehaviour behaviour;
}

public class InvokeData
{
	public object obj;
	public MethodInfo methodInfo;
	public int delayTime;
	public int repeatRate;
	public int repeatFrameAt;
	public bool isCancel;
}

public class CustomBehaviour : MonoBehaviour
{
}
