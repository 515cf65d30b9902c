using UnityEngine;
using System.Linq;

/// <summary>
/// Switches the court between scenes ("park", "beach", "roof", "fort") with the scene's entries in
/// the LightMaps table. The engine here keeps no lightmaps, so the switch records the scene and
/// logs the entries it would apply.
/// </summary>
public class LightingMapManager : MonoBehaviour {
	string currentScene;

	/// <summary>
	/// Does nothing when scene is already the court.
	/// </summary>
	public void ChangeSecne(string scene){
		if(scene == currentScene)
			return;
		currentScene = scene;
		var maps = StaticStore<LightMaps>.Load().LightMapInfos.Where(e => e.sceneName == scene);
		Debug.Log("Court " + scene + ": " + string.Join(", ", maps.Select(e => e.name + " lightmap " + e.lightmapIndex)));
	}

	/// <summary>
	/// The court of the mode chosen in OneOneMode, for an online match.
	/// </summary>
	public void ChangeScene(){
		ChangeSecne(OneOneMode.Current.getScene());
	}
}
