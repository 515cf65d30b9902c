/*
 * Replaces every clip on the object's legacy Animation component with the clips loaded from the
 * RoleAnims resource folder. It keeps one blend weight per clip, and on start it plays idle_02.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class ClothPlayerAnimManager : MonoBehaviour {

    public List<AnimationClip> Clips;

    public List<float> Blend;

    void Start () {
        animation.Play("idle_02");
    }
	
    public void Load()
    {
        //从资源文件中加载
        Clips = (from AnimationClip a in Resources.LoadAll("RoleAnims", typeof(AnimationClip))select a).ToList();
        foreach(AnimationState aa in animation)
        {
            animation.RemoveClip(aa.clip);
        }
        Blend.Clear();
        Clips.ForEach(e =>
        {
            animation.AddClip(e, e.name);
            // Each added clip gets one 0.5 entry, so Blend stays index-aligned with Clips.
            Blend.Add(0.5f);
        });
    }
}
