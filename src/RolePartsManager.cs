/*
 * Holds a character's part objects and the materials loaded from Resources folders. Load
 * instantiates every prefab as an inactive child, and Clean destroys them and empties every list.
 * SearchPart finds parts by name through a map that Awake builds once.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class RolePartsManager : MonoBehaviour {
	
	public List<GameObject> Prefabs;
	public List<GameObject> Parts;
	public List<Material> Materials;
	public List<Material> Balls = new List<Material>();

	private Dictionary<string, GameObject> PartsMap;

	void Awake()
	{
		// Built once from Parts; with duplicate names the last one wins, and parts added later by
		// Load are not in the map.
		PartsMap = new Dictionary<string, GameObject>(Parts.Count);
		Parts.ForEach(e => PartsMap[e.name] = e);
	}

	public void Load()
	{
		var list = Resources.LoadAll("RoleParts", typeof(GameObject));
		Prefabs = list.Cast<GameObject>().ToList();
		for(var i = 0; i < Prefabs.Count; i++)
		{
			var copy = Instantiate(Prefabs[i]) as GameObject;
			Parts.Add(copy);
			copy.name = Prefabs[i].name;
			copy.transform.parent = transform;
			copy.layer = 21;
			copy.SetActiveRecursively(false);
		}
	}

	public void Clean()
	{
		for (var i = 0; i < Parts.Count; i++)
		{
			DestroyImmediate(Parts[i]);
		}
		Parts.Clear();
		Prefabs.Clear();
		Materials.Clear();
		Balls.Clear ();
	}

	public void LoadMaterials()
	{
		var list = Resources.LoadAll("RoleMaterials", typeof(Material));
		// Only materials whose name contains "body" are kept.
		Materials = list.Cast<Material>().Where(e => e.name.Contains("body")).ToList();
	}

	public void LoadBall()
	{
		Balls.Clear ();
		var list = Resources.LoadAll("Balls", typeof(Material));
		Balls = list.Cast<Material>().ToList();
	}

	public GameObject SearchPart(string name)
	{
		// Returns null for an unknown name instead of throwing.
		if (!PartsMap.ContainsKey(name)) return null;
		return PartsMap[name];
	}
}
