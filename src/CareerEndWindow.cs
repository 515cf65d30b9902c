/*
 * Shows the panel after a career level is finished. Each time the view is enabled, SetContent
 * fills in the task text and the group progress. The data comes from SingleGame state, the static
 * task and level stores, and the saved career record whose UID is CardNum minus one. The two
 * buttons pass "Back" or "Next" to SingleGameService.
 */
using UnityEngine;
using System.Linq;
public class CareerEndWindow : View {
	public UReact._string Task_Des; 
	public UReact._string Task_pro;
	public Image Progress;
	public CareerEndWindow(){}
	public override void Initialize(){
		base.Initialize ();
	}
	public override void OnViewEnabled(){
		base.OnViewEnabled();
		SetContent ();
	}
	public void BackToCareer(){
		MusicManager.Instance.ClickButton ();
		Skynet.From<UIService>().To<SingleGameService>(s=>s.NextCareer("Back"));
	}
	public void NextCareer(){
		MusicManager.Instance.ClickButton ();
		Skynet.From<UIService>().To<SingleGameService>(s=>s.NextCareer("Next"));
	}
	public void SetContent(){
		LevelInfoPart Level=SingleGame.Instance.CurrentLevelId;
		//task_des
		TaskInfoPart Task=StaticStore<TaskInfo>.Load().Infos.Where(e=>e.id==Level.mission).FirstOrDefault();
		// The comma-separated mission_num values become the format arguments: "3,60" fills {0}
		// with 3 and {1} with 60.
		string[] tmp=Level.mission_num.Split(',');
		Task_Des.Value=string.Format(Task.description,tmp);
		
		//task_pro
		int uid=SingleGame.Instance.CardNum;
		CareerInfo info=ActiveStore.ASModel<CareerInfo>.Repository.Where(e=>e.UID==uid-1).FirstOrDefault();
		int curnum=info.Pro;
		int totalnum=StaticStore<LevelInfo>.Load().Infos.Where(e=>e.group==info.Group).ToList().Count;
		// Below the group total, the display counts the next level: Pro 2 of 5 gives "3/5" and a
		// 0.6 bar. Pro 5 of 5 stays "5/5" with a full bar.
		if(curnum!=totalnum){
			Task_pro.Value=(curnum+1).ToString()+"/"+totalnum;
			Progress.GetComponent<UIStretch>().relativeSize.x=((float)(curnum+1))/((float)totalnum);
		}else{
			Task_pro.Value=curnum+"/"+totalnum;
			Progress.GetComponent<UIStretch>().relativeSize.x=((float)curnum)/((float)totalnum);
		}
	}
}
