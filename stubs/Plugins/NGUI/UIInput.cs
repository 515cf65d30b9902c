// Stands in for NGUI 3.x UIInput and EventDelegate: the text is kept, and onChange runs when it changes.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// An input field. Setting value to a new text shows it on the label and runs onChange; setting
/// the same text again does nothing.
/// </summary>
public class UIInput : MonoBehaviour
{
	public enum OnReturnKey { Default, Submit, NewLine }
	public enum Validation { None, Integer, Float, Alphanumeric, Username, Name }
	public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public UILabel label;
	public int characterLimit;
	public Validation validation;
	public KeyboardType keyboardType;
	public OnReturnKey onReturnKey;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value)
				return;
			mValue = value;
			if (label != null)
				label.text = value;
			foreach (EventDelegate d in onChange)
				d.Execute();
		}
	}
}

/// <summary>
/// A call of a parameterless method, public or not, on a target.
/// </summary>
public class EventDelegate
{
	MonoBehaviour target;
	string methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute()
	{
		MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		m.Invoke(target, null);
	}
}
