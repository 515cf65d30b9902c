/*
 * Holds three integer stats, shoot, block and steal, as an ASModel record.
 */
using UnityEngine;
using ActiveStore;

public class SelfAbilityInfo : ASModel<SelfAbilityInfo>
{
    public SelfAbilityInfo(){}
    public int shoot { get; set; }
    public int block { get; set; }
    public int steal { get; set; }
}
