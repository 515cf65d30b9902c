/*
 * Plays the item upgrade screen. It shows the item's old value, runs a scale and fade animation,
 * then swaps in the new value, sweeps a highlight across and fades in the confirm button. SetKey
 * and SetaddAbility must be called before the view is enabled, because OnViewEnabled calls
 * SetContent, which looks up the owned item by key and subtracts the added amount. IsPlaying is
 * set by Anim and cleared only at the end of FlowAnim, so ShowLevelUp is ignored until the whole
 * sequence has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ActiveStore;
using UReact;

public class UpgrateWindow : View {
	public static UpgrateWindow Current;
	private int key;
	private int addAbility;
	private int CurrentAbility;
	
	
	public Image ConfirmBtm;
	
	public Image Item_Shine;	
	public Image Cloth;
	public Image Flow;

	public Label AddLabel;
	public _string AddAbility;
	public _string UpgateThing;
	
	private bool IsPlaying;
	private bool InUpgrate;
	
	public override void LateUpdate () {
		base.LateUpdate ();
		if(Input.GetKeyDown(KeyCode.A)){
			ShowLevelUp();
		}
		// The shine image turns at 80 degrees per second while the view is enabled.
		if(InUpgrate){
			Vector3 Rot = Item_Shine.transform.localEulerAngles;
			Rot.z += Time.deltaTime * 80f;
			Item_Shine.transform.localEulerAngles = Rot;
		}
	}
	
	public override void Initialize () {
		base.Initialize ();
		Current = this;
		ConfirmBtm.Deactivate();
	}
	
	public override void OnViewEnabled () {
		base.OnViewEnabled ();
		InUpgrate = true;
		ConfirmBtm.Deactivate();
		SetContent();
		ShowLevelUp();
	}
	
	public override void OnViewDisabled () {
		base.OnViewDisabled ();
		InUpgrate = false;
	}
	
	public void SetContent(){
		OwnThingsInfo my_thing = ActiveStore.ASModel<OwnThingsInfo>.Repository.Where(e => e.Key_id == key).FirstOrDefault();
		ItemInfoPart _thing = new ItemInfoPart();
		if(my_thing != null){
			_thing = StaticStore<ItemInfo>.Load().Infos.Where(e => e.id == my_thing.id).FirstOrDefault();
			if(_thing != null){
				Cloth.GetComponent<UISprite>().atlas = LuckyResourcesPool.Instance.WhichGen(_thing.name);
				UpgateThing.Value = _thing.icon;
				CurrentAbility = my_thing.attribute;
				// Shows the pre-upgrade value: an attribute of 35 with addAbility 5 displays "30"
				// until the animation swaps in 35.
				AddAbility.Value = (CurrentAbility - addAbility).ToString();
			}
		}
		
		Item_Shine.GetComponent<UIWidget>().color = SetParColor(_thing.rank);
		Color _color = SetColor(_thing.value_type);
		AddLabel.GetComponent<UIWidget>().color = _color;
		AddLabel.Color = _color;
	}
	
	public void Confirm(){
		// During tutorial step 28 the tutorial handles the confirm and the view stays open.
		if(NewPlayerTeach.Instance.IsInTeach() && NewPlayerTeach.Instance.GetStep() == 28){
			NewPlayerTeach.Instance.UpGrateOK();
		}else{
			ConfirmBtm.Deactivate();
			ViewSwitcher.GetSwitcher("Change").SwitchToPrev();
		}
	}
	
	public void ShowLevelUp(){
		if(IsPlaying){
			return;
		}
		StartCoroutine(Anim());
	}
	
	public IEnumerator Anim(){
		IsPlaying = true;
		float t = 0;
		Item_Shine.GetComponent<UIWidget>().depth = 500;
		while (t <= 1f) {
			// Any frame that lands in this narrow window of the curve hides the cloth completely.
			if(t > 0.33f && t < 0.34f){
				Cloth.GetComponent<UIWidget>().alpha = 0;
			}else{
				Cloth.GetComponent<UIWidget>().alpha = AnimationContext.Instance.LevelUpAlpha.Evaluate(t);
			}
			Cloth.transform.localScale = Vector3.one * AnimationContext.Instance.LevelUpScale.Evaluate(t);
			// Between 0.2 and 0.7 the shine is drawn in front of the cloth at depth 700; otherwise
			// it sits behind at depth 500.
			if( t >= 0.2f && t<= 0.7f){
				Item_Shine.GetComponent<UIWidget>().depth = 700;
			}else{
				Item_Shine.GetComponent<UIWidget>().depth = 500;
			}
			if(t > 0.7f){
				AddAbility.Value = CurrentAbility.ToString();
			}
			Item_Shine.GetComponent<UIWidget>().alpha = AnimationContext.Instance.LevelUpEffAlpha.Evaluate(t);
			// Halving deltaTime makes the animation last about two seconds.
			t += Time.deltaTime / 2;
			yield return null;
		}
		Cloth.GetComponent<UIWidget>().alpha = 1;
		Cloth.transform.localScale = Vector3.one;
		Item_Shine.GetComponent<UIWidget>().alpha = 1;
		Item_Shine.GetComponent<UIWidget>().depth = 500;
		// Both coroutines run in parallel, and only FlowAnim finishing lets ShowLevelUp run again.
		StartCoroutine(FlowAnim());
		StartCoroutine(BtmAnim());
		
	}
	
	
	public IEnumerator FlowAnim(){
		float t = 0;
		Flow.SetRunOnlyOnce(false);
		Flow.GetComponent<UIAnchor>().relativeOffset.x = -1;
		while(t <= 1){
			// Moves the anchor offset from -1 to 1 over about one second; at t = 0.5 the offset is
			// 0.
			Flow.GetComponent<UIAnchor>().relativeOffset.x = 2*t - 1;
			t += Time.deltaTime ;
			yield return null;
		}
		Flow.GetComponent<UIAnchor>().relativeOffset.x = 1;
		Flow.SetRunOnlyOnce(true);
		IsPlaying = false;
	}
		
	public IEnumerator BtmAnim(){
		float t = 0;
		ConfirmBtm.Activate();
		ConfirmBtm.GetComponent<UIWidget>().alpha = 0;
		while(t <= 1){
			ConfirmBtm.GetComponent<UIWidget>().alpha = t;
			t += (Time.deltaTime );
			yield return null;
		}
		ConfirmBtm.GetComponent<UIWidget>().alpha = 1;
	}
	
	/// <summary>
	/// Kinds other than shoot, block or steal return black.
	/// </summary>
	public Color SetColor(string kind){
		Color Par = Color.black;
		switch(kind){
		case "shoot":
			Par = new Color(.117f,.957f,.125f);
			break;
		case "block":
			Par = new Color(1f,.545f,.008f);
			break;
		case "steal":
			Par = new Color(1f,.937f,.239f);
			break;
		}
		return Par;
	}
	
	/// <summary>
	/// Ranks outside 1 to 4 return black.
	/// </summary>
	public Color SetParColor(int rank){
		Color Par = Color.black;
		switch(rank){
		case 1:
			Par = new Color(.933f,.949f,.96f);
			break;
		case 2:
			Par = new Color(.239f,.694f,.980f);
			break;
		case 3:
			Par = new Color(.776f,.29f,.973f);
			break;
		case 4:
			Par = new Color(.941f,.663f,.173f);
			break;
		}
		return Par;
	}
	
	public void SetKey(int key){
		this.key = key;
	}
	
	public void SetaddAbility(int ab){
		this.addAbility = ab;
	}
	
	
}
