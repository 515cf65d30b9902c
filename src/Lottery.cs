/*
 * Shows a single reward won from the daily slot or a career screen and, on confirm, routes the
 * player onward according to PrePage. SetContent fills the icon, count and bonus label from Rew
 * and Rew_Amout when the view opens. Reward then either opens the booster view for a pack or plays
 * coin or diamond effects and runs the callback stored by SaveAction.
 */
using UnityEngine;
using UReact;

public class Lottery : View {
	public static Lottery Current;
	public _string Reward_pic;
	public _string AddAbility;
	public Color AddColor;
	public _int Reward_count;
	public Label AddLabel;
	
	public Image RewardT;
	
	public ItemInfoPart Rew;
	public int Rew_Amout;
	
	/// <summary>
	/// Callback saved by SaveAction; it is run at most once and then cleared, and only for coin or
	/// diamond rewards.
	/// </summary>
	public System.Action Anim;
	
	public string PrePage;
	
	public override void Initialize () {
		base.Initialize ();
		Current = this;
	}
	
	public override void OnViewEnabled () {
		base.OnViewEnabled ();
		SetContent();
	}
	
	public void Comfirm(){
		MusicManager.Instance.ClickButton();
		Reward();
	}
	
	public void Reward(){
		// Only "Slot" and "Career" are handled; any other PrePage leaves the view as it is.
		switch(PrePage){
		case "Slot":
			ViewSwitcher.GetSwitcher("Change").SwitchTo("DailySlot", true,true);
			// A name containing "pack" is treated as a pack even if it also contains "coin" or
			// "diamond".
			if(Rew.name.Contains("pack")){
				DailySlot.Current.DeAcLucky();
				Pack();
			}else{
				if(Rew.name.Contains("coin") || Rew.name.Contains("diamond")){
					if(Anim != null){
						Anim();
						Anim = null;
					}
				}
				if(Rew.name.Contains("coin")){
					LotteryContext.Instance.Coins.GetComponent<ParticleSystem>().Play();
					MusicManager.Instance.PlaySound("coin");
				}
				if(Rew.name.Contains("diamond")){
					LotteryContext.Instance.Diamonds.GetComponent<ParticleSystem>().Play();
					MusicManager.Instance.PlaySound("coin");
				}
				DailySlot.Current._JudgeCanSlot();
			}
			break;
		case "Career":
			if(Rew.name.Contains("pack")){
				Pack();
			}else{
				if(Rew.name.Contains("coin") || Rew.name.Contains("diamond")){
					if(Anim != null){
						Anim();
						Anim = null;
					}
				}
				if(Rew.name.Contains("coin")){
					LotteryContext.Instance.Coins.GetComponent<ParticleSystem>().Play();
					MusicManager.Instance.PlaySound("coin");
				}
				if(Rew.name.Contains("diamond")){
					LotteryContext.Instance.Diamonds.GetComponent<ParticleSystem>().Play();
					MusicManager.Instance.PlaySound("coin");
				}
				ViewSwitcher.GetSwitcher("Change").SwitchTo("Career", true,true);
			}
			break;
		}
	}
	
	public void Pack(){
		ViewSwitcher.GetSwitcher("Change").SwitchTo("Boosters", true,true);
		// Takes the part of the reward name between its first and second underscore; a name
		// without an underscore makes the index throw.
		LotteryContext.Instance.SetInView(Rew.name.Split('_')[1], true);
		Tail.Current.hide();
		Head.Current.hide();
	}
	
	public void SetContent(){
		
		// Integer division picks the atlas: id 170005 gives 17 and uses WhichGen, while 180005
		// gives 18 and falls through to the coin, diamond or other atlas.
		if(Rew.id / 10000 < 18){
			RewardT.GetComponent<UISprite>().atlas = LuckyResourcesPool.Instance.WhichGen(Rew.name);
		}else{
			if(Rew.name.Contains("coin") || Rew.name.Contains("diamond")){
				RewardT.GetComponent<UISprite>().atlas = LuckyResourcesPool.Instance.UIGen[5];
			}else{
				RewardT.GetComponent<UISprite>().atlas = LuckyResourcesPool.Instance.UIGen[6];
			}
		}
		
		Reward_pic.Value = Rew.icon;
		Reward_count.Value = Rew_Amout;
		// A null or empty bonus type hides the label; otherwise it shows text such as "+3", tinted
		// by SetColor.
		if(Rew.value_type == null || Rew.value_type == string.Empty){
			AddLabel.Deactivate();
		}else{
			AddLabel.Activate();
			AddAbility.Value = "+" + Rew.value_count.ToString();
			SetColor(Rew.value_type);
		}
	}
	
	public void SaveAction(System.Action cb){
		Anim = cb;
	}
	
	/// <summary>
	/// Types other than shoot, block or steal leave the label's colour unchanged.
	/// </summary>
	public void SetColor(string type){
		switch(type){
		case "shoot":
			AddLabel.Color = new Color(.117f,.957f,.125f);
			AddLabel.GetComponent<UIWidget>().color = new Color(.117f,.957f,.125f);
			break;
		case "block":
			AddLabel.Color = new Color(1f,.545f,.008f);
			AddLabel.GetComponent<UIWidget>().color = new Color(1f,.545f,.008f);
			break;
		case "steal":
			AddLabel.Color = new Color(1f,.937f,.239f);
			AddLabel.GetComponent<UIWidget>().color = new Color(1f,.937f,.239f);
			break;
		}
	}
}
