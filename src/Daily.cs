/*
 * Holds one daily entry's integer ID and dp plus three bool status flags as an ASModel record.
 */
using UnityEngine;
using ActiveStore;

public class Daily : ASModel<Daily> {
	public Daily(){}
	public int ID {get;set;}
	public bool  received {get;set;}
	public bool  completed {get;set;}
	public bool  uncompleted {get;set;}
    public int dp { get; set; }
}
