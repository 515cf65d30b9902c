/*
 * Holds a character's appearance as one string per body part or accessory slot, with paired L and
 * R fields for two-sided items. From builds a Role from a sproto role message.
 */
using UnityEngine;
using ActiveStore;

public class Role : ASModel<Role> {
	public Role(){}
	 public string body { get; set;}
	 public string eye { get; set;}
	public string head { get; set;}
	public string hair { get; set;}
	public string coat { get; set;}
	public string beard { get; set; }
	public string pants { get; set; }
    public string shoe { get; set; }
	//手套
	public string bracerL { get; set; }
	public string bracerR { get; set; }
	//头箍
	public string headband {get; set; }
	//头套
	public string headgear { get; set; }
	//头耳机
	public string headphone { get; set; }
	//臂套
	public string armbandL { get; set; }
	public string armbandR { get; set; }
	//护膝（膝盖以下）
	public string kneepadL { get; set; }
	public string kneepadR { get; set; }
	//护膝（膝盖以上）
	public string kneebraceL { get; set; }
	public string kneebraceR { get; set; }
	public string elbowpadL { get; set; }
	public string elbowpadR { get; set; }
	public string necklace{ get; set; }
	public string glass{ get; set; }
	public string cap{ get; set; }
	public string tattoo{ get; set; }
	public string ball{ get; set; }

	/// <summary>
	/// Copies every slot by matching name into a new Role, so a new slot must be added both as a
	/// property and here. A null ro throws NullReferenceException, because each field is read from
	/// it directly.
	/// </summary>
	public static Role From(SprotoType.role ro)
	{
		return new Role() {
			body = ro.body,
			eye = ro.eye, 
			head = ro.head,
			hair = ro.hair, 
			coat = ro.coat, 
			beard = ro.beard, 
			pants = ro.pants, 
			shoe = ro.shoe, 
			bracerL = ro.bracerL, 
			bracerR = ro.bracerR, 
			headband = ro.headband ,
			headgear = ro.headgear, 
			headphone = ro.headphone, 
			armbandL = ro.armbandL, 
			armbandR = ro.armbandR, 
			kneepadL = ro.kneepadL ,
			kneepadR = ro.kneepadR, 
			kneebraceL = ro.kneebraceL ,
			kneebraceR = ro.kneebraceR, 
			elbowpadR = ro.elbowpadR, 
			elbowpadL = ro.elbowpadL, 
			necklace = ro.necklace , 
			glass = ro.glass, 
			cap = ro.cap, 
			tattoo = ro.tattoo, 
			ball = ro.ball
		};
	}
}
