/*
 * Fills one row of four flag choices in the nationality panel. SetContent writes flag names from
 * the shared sorted list into the row's flag fields. Select copies the clicked flag back to
 * InfoChangeWindow and closes the panel. AddDrag gives the flag images drag-scroll behaviour. The
 * flag and nation fields are found by reflection on their names and cached.
 */
using UnityEngine;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
public class NationItem : ListItem {
	public UReact._string flag1;
	public UReact._string flag2;
	public UReact._string flag3;
	public UReact._string flag4;
	public Image nation1;
	public Image nation2;
	public Image nation3;
	public Image nation4;
	private List<UReact._string> FlagsList=null;
	private List<Image> NationsList=null;
	public int order=1;
	public NationItem(){
	}
	public override void OnViewEnabled (){
		base.OnViewEnabled ();
		AddDrag ();
	}
	public override void Initialize (){
		base.Initialize ();
		AddDrag ();
	}
	private List<UReact._string> GetFlagsList(){
		if (FlagsList == null) {
			FlagsList = GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance).Where (e => e.Name.Contains ("flag")).Select (e => e.GetValue (this) as UReact._string).ToList ();
		}
		return FlagsList;
	}
	private List<Image> GetNationsList(){
		if (NationsList == null) {
			NationsList = GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance).Where (e => e.Name.Contains ("nation")).Select (e => e.GetValue (this) as Image).ToList ();
		}
		return NationsList;
	}
	public void SetContent(List<FlagPart> nation,int j){
		GetFlagsList ();
		int total=nation.Count;
		// Row j covers list entries j*4 to j*4+3. With ten flags, row 2 fills slots 0 and 1 from
		// entries 8 and 9 and leaves slots 2 and 3 as they were.
		for (int i=j*4; i<(j+1)*4; i++) {
			if(total>i){
				FlagsList[i%4].Value=nation[i].flag;		
				}else{
				break;		
			}
		}
	}
	public void Select(View v){
		string tmp = string.Empty;
		// A view name outside nation1 to nation4 sets an empty nation.
		switch (v.name) {
		case "nation1":
			tmp = flag1.Value;
				break;
		case "nation2":
			tmp = flag2.Value;
				break;
		case "nation3":
			tmp = flag3.Value;
			break;
		case "nation4":
			tmp = flag4.Value;
			break;
				}
		InfoChangeWindow.Current.UserNation = tmp;
		InfoChangeWindow.Current.SetNation ();
		InfoChangeWindow.Current.HidePanel ();
	}
	public void AddDrag(){
		GetNationsList ();
		for (int i=0; i<NationsList.Count; i++) {
			// UIDragScrollView passes drags on the image to the surrounding scroll view.
			NationsList[i].gameObject.AddComponent<UIDragScrollView>();
				}
	}
}
