// Stands in for the Flurry analytics logger: every event is written to the log and sent nowhere.
using UnityEngine;

public class FlurryLogger
{
	public static readonly FlurryLogger Instance = new FlurryLogger();

	public void Gold_Out(string source, int count) { Log("Gold_Out", source, count); }
	public void Diamond_Out(string source, int count) { Log("Diamond_Out", source, count); }
	public void Gold_Spent(string use, string count) { Log("Gold_Spent", use, count); }
	public void Diamond_Spent(string use, string count) { Log("Diamond_Spent", use, count); }
	public void Dollar_Purchased(string item) { Log("Dollar_Purchased", item); }
	public void Win_Lose(string mode, string result, string modeResult) { Log("Win_Lose", mode, result, modeResult); }
	public void Btn_Mode(string mode) { Log("Btn_Mode", mode); }
	public void Btn_Upgrade(string ability) { Log("Btn_Upgrade", ability); }
	public void Btn_Spin(string kind) { Log("Btn_Spin", kind); }
	public void Career_Complete(string group) { Log("Career_Complete", group); }
	public void Daily_Reward(string day) { Log("Daily_Reward", day); }
	public void Daily_Mission(string id) { Log("Daily_Mission", id); }

	void Log(string name, params object[] args)
	{
		Debug.Log("Flurry event " + name + ": " + string.Join(", ", args));
	}
}
