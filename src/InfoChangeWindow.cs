/*
 * Lets the player choose a name and a nationality. Each enable installs OnChange as the input
 * filter, fills in a random name and hides the flag panel. The nine NationItem rows, found by
 * reflection, load flags when the panel opens, and a row writes the chosen flag back through
 * Current. Confirm saves both values locally, sends them to the server and shows a wait indicator.
 * WaitServerceConfirm needs both the "Name" and "Nation" replies before switching to OneOneMode;
 * after three seconds LateUpdate only hides the indicator.
 */
using UnityEngine;
using UReact;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
public class InfoChangeWindow : View {
	public static InfoChangeWindow Current;
	public Image Prof;
	public NationItem Nationality1;
	public NationItem Nationality2;
	public NationItem Nationality3;
	public NationItem Nationality4;
	public NationItem Nationality5;
	public NationItem Nationality6;
	public NationItem Nationality7;
	public NationItem Nationality8;
	public NationItem Nationality9;
	public EditText NameEditot;
	public UReact._string Nation;
	public Image All_Nation;

	private bool NameConfirm=false;
	private bool NationConfirm=false;
	private bool Gate_CountDown=false;
	private float count=0f;
	/// <summary>
	/// Flag rows sorted by order, handed to every NationItem in SetContent.
	/// </summary>
	private List<FlagPart> fff=new List<FlagPart>();
	private List<EventDelegate> change=new List<EventDelegate>();
	private List<NationItem> NationList=null;
	public string UserName=string.Empty;
	public string UserNation="Default";
	public InfoChangeWindow(){}
	public override void Initialize (){
		base.Initialize ();
		Current = this;
	}
	public override void OnViewEnabled(){
		base.OnViewEnabled ();
		NameEditot.GetComponent<UIInput> ().onReturnKey = UIInput.OnReturnKey.Submit;
		// The delegate list survives disables, so OnChange is added only once.
		if (change == null || change.Count == 0) {
			change.Add(new EventDelegate(this,"OnChange"));
		}
		NameEditot.GetComponent<UIInput> ().onChange = change;
		RandomName ();
		NameEditot.GetComponent<UIInput>().value=UserName;
		SetNation ();
		All_Nation.Deactivate ();
	}
	public override void LateUpdate(){
		base.LateUpdate ();
		if (Gate_CountDown) {
			count+=Time.deltaTime;
			if(count>3.0f){
				Gate_CountDown=false;
				SelfUIManager.Instance.HideWait();
			}
		}
	}
	private List<NationItem> GetNationList(){
		if (NationList == null) {
			// Collects the public fields whose names contain "Nationality", sorts them by each
			// item's order, and caches the result.
			NationList = GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance).Where (e => e.Name.Contains ("Nationality")).Select (e => e.GetValue (this) as NationItem).OrderBy (e => e.order).ToList ();
		}
		return NationList;
	}
	public void Confirm(){
		MusicManager.Instance.ClickButton ();
		// OnChange keeps UserName equal to the filtered input, so an emptied field stops here
		// before anything is saved or sent.
		if (UserName == null || UserName == string.Empty) {
			Debug.Log ("You Quickly write your name!!!OK???");
			return;
				}
		UserName = NameEditot.GetComponent<UIInput> ().value;
		// If no UserInfo record with UID 0 exists, only the local save is skipped; the name and
		// nation are still sent.
		UserInfo u = ActiveStore.ASModel<UserInfo>.Repository.Where (e => e.UID == 0).FirstOrDefault ();
		if (u != null) {
			u.name = UserName;
			u.nation=UserNation;
			u.Save ();
		}
		Skynet.From<UIService> ().To<GameContextService> (s => s.SendName (UserName));
		Skynet.From<UIService> ().To<GameContextService> (s => s.SendNation (UserNation));
		Gate_CountDown = true;
		count = 0f;
		SelfUIManager.Instance.WaitToDo ();
			}
	public void WaitServerceConfirm(string name){
		if (name == "Name") {
			NameConfirm=true;		
				}
		if (name == "Nation") {
			NationConfirm=true;		
				}
		if (NameConfirm && NationConfirm) {
			//done
			Gate_CountDown=false;
			SelfUIManager.Instance.HideWait();
			ViewSwitcher.GetSwitcher ("Change").SwitchTo ("OneOneMode", true, true);
			SingleGame.Instance.SetFirst(false);
				}
			}
	public void CloseWindow(){
		MusicManager.Instance.ClickButton ();
		ViewSwitcher.GetSwitcher ("Change").SwitchToPrev ();
	}
	public void Select(){
		MusicManager.Instance.ClickButton ();
		All_Nation.Activate ();
		SelectNation ();
	}

	public void StartShow(){
		Alpha = 0;
		StartCoroutine (GOAnim ());
	}
	public IEnumerator GOAnim(){
		yield return new WaitForSeconds (0.1f);
		AnimationContext.Instance.StartAnim2 (gameObject, Prof.gameObject);
	}

	public void RandomName(){
		// Unity's integer Random.Range excludes its maximum, so names run from Player1000 to
		// Player9998.
		UserName = "Player" + Random.Range (1000, 9999).ToString ();
	}

	public void SetNation(){
		Nation.Value = UserNation;
	}
	public void HidePanel(){
		All_Nation.Deactivate ();
	}

	public void SelectNation(){
		SetContent ();
	}
	public void SetContent(){
		GetNationList ();
		fff = StaticStore<Flag>.Load().Infos.OrderBy (e => e.order).ToList();
		// Row i shows flags i*4 to i*4+3 from the sorted list.
		for (int i = 0; i < NationList.Count; i++) {
			NationList[i].SetContent(fff,i);		
				}
	}
	public void OnChange(){
		string result = string.Empty;
		string current = NameEditot.GetComponent<UIInput> ().value;
		for (int j=0; j<current.Length; j++) {
			// Keeps only ASCII letters and digits, so "Ab_c 1é" becomes "Abc1". Filtering a string
			// that is already filtered leaves it unchanged.
			if((current[j]>='a'&&current[j]<='z')||(current[j]>='A'&&current[j]<='Z')||(current[j]>='0'&&current[j]<='9')){
				result+=current[j];		
			}
				}
		NameEditot.GetComponent<UIInput>().value=result;
		UserName = result;
	}
}
