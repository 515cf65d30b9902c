/*
 * Serializable record of one owned item: its keys, names, sprite source, selection and upgrade
 * state, and its skill bonus type and amount.
 */
using System;
using UnityEngine;
using ActiveStore;
using UReact;

[System.Serializable]
public class ItemData {
	public int Key_id;
	public int id;
	public string name;
	public string clazz;
	public string src;
	public bool IsSelect;
	public int rank;
	public bool can_up;
	public int level;
	public int item_exp;
	public int order;
	public string skill;
	public int skillvalue;
}
