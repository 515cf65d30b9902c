/*
 * Loads role-part materials from Resources and, for CreateAmount numbered names starting at
 * BeginNum, assigns the matching material to the SkinnedMeshRenderer under go, leaving BeginNum
 * advanced by CreateAmount.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SavePrefab : MonoBehaviour {
	
	public int BeginNum;							//第幾個檔案開始
	
	public int CreateAmount;						//總共要幾個檔案
	
	public GameObject go;							//創造檔案的母體(例如:肩膀，手......等等)
	
	public string FirstFolder;						//第一個資料夾，選擇馬卡還是歐文
	
	public string SecondFolder;						//第二個資料夾，大區塊(顏色，肩膀，手......等等)
	
	string p = "Assets/Resources/RoleParts";		//檔案的路徑
	
	string m = "RoleMaterials";						//Material的路徑
	
	public List<Material> mm = new List<Material> ();			//Material
	
	public void SavePrefabs(){
		if (!System.IO.Directory.Exists(p+"/"+FirstFolder+"/"+SecondFolder)){
			Debug.LogWarning ("Don't have this folder");
			return;
		}
		// The part name is go's name up to its first underscore.
		string name = go.name.Split(new char[]{'_'})[0];
		string firstpath = string.Empty;
		if (FirstFolder == string.Empty) {
			Debug.LogWarning ("Wtrite Path!!!!!!!");
			return;
		}

		if(SecondFolder == string.Empty)
		{
			firstpath = p + "/" + FirstFolder + "/" ;

			Object[] objs = Resources.LoadAll (m+"/"+FirstFolder, typeof(Material));
			mm = objs.Cast<Material>().ToList();
			
		}
		else
		{
			firstpath = p + "/" + FirstFolder + "/" + SecondFolder + "/" ;
			
			Object[] objs = Resources.LoadAll (m+"/"+FirstFolder+"/"+SecondFolder, typeof(Material));
			mm = objs.Cast<Material>().ToList();
		}

		for(int i = 0; i < CreateAmount ;i ++){
			string p = string.Empty;
			string nnn = string.Empty;
			// Numbers below 10 get a leading zero, so 7 gives "_07" and 12 gives "_12"; armbandR
			// and elbowpadR use the material named for the L side.
			if(BeginNum <= 9){
				p = name + "_0"+BeginNum;
				if(name == "armbandR")
				nnn = "armbandL_0"+BeginNum;
				else
				nnn = name + "_0"+BeginNum;
				
				if(name == "elbowpadR")
				nnn = "elbowpadL_0"+BeginNum;
				else if(name != "armbandR")
				nnn = name + "_0"+BeginNum;
				
			}else{
				p = name + "_"+BeginNum;
				if(name == "armbandR")
				nnn = "armbandL_"+BeginNum;
				else
				nnn = name + "_"+BeginNum;
				
				if(name == "elbowpadR")
				nnn = "elbowpadL_"+BeginNum;
				else if(name != "armbandR")
				nnn = name + "_"+BeginNum;
			}
			
			// A material with exactly that name must be among those loaded, since First has no
			// fallback; each pass overwrites the previous assignment.
			go.GetComponentInChildren<SkinnedMeshRenderer>().material = mm.Where(e => e.name == nnn).First();
			BeginNum++;
		}
	}
}
