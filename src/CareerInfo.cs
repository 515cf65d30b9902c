/*
 * Holds three integers, Group, Pro and DeadLine, as an ASModel record.
 */
using UnityEngine;
using ActiveStore;

public class CareerInfo : ASModel<CareerInfo> {
	public CareerInfo(){}
    public int Group { get; set; }
    public int Pro { get; set; }
    public int DeadLine { get; set; }
}
