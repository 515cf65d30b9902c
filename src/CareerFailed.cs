/*
 * Shows the failure panel for the current level. On enable it formats the task description from
 * the level's mission values and picks the failure reason. Its buttons either return to the career
 * screen or ask SingleGameService to retry.
 */
using UnityEngine;
using System.Linq;
public class CareerFailed : View {
	public UReact._string Task_Des; 
	public UReact._string Fail_Des;
	public CareerFailed(){}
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
	public void Retry(){
		MusicManager.Instance.ClickButton ();
		Skynet.From<UIService>().To<SingleGameService>(s=>s.Retry());
	}
	public void SetContent(){
		LevelInfoPart Level=SingleGame.Instance.CurrentLevelId;
		TaskInfoPart Task=StaticStore<TaskInfo>.Load().Infos.Where(e=>e.id==Level.mission).FirstOrDefault();
		string[] tmp=Level.mission_num.Split(',');
		Task_Des.Value=string.Format(Task.description,tmp);
		// Any task whose condition text contains "time" is reported as a timeout.
		if(Task.condition.Contains("time")){
			Fail_Des.Value="Time Out";
		}else{
			Fail_Des.Value="Failed";
		}
	}
}
