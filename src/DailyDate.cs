/*
 * Holds an integer id and a DailyAmount integer as an ASModel record.
 */
using UnityEngine;
using ActiveStore;

public class DailyDate : ASModel<DailyDate> {
	public DailyDate(){}
	public int id {get;set;}
	public int DailyAmount {get;set;}
}
