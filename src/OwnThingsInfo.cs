/*
 * Holds one owned entry's integer fields, Key_id, id, exp, attribute and clazz, as an ASModel
 * record.
 */
using UnityEngine;
using ActiveStore;

public class OwnThingsInfo : ASModel<OwnThingsInfo> {
	public OwnThingsInfo(){}
	public int Key_id{ get; set;}
	public int id{ get; set;}
        ///<summary>
        ///  经验值
        ///</summary>
	public int exp{ get;set;}
	public int attribute{ get; set;}
	public int clazz{ get; set;}

}
