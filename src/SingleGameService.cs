/*
 * Registers with Skynet and exposes the single-player game as message handlers. Nearly all of them
 * forward straight to the SingleGame component on the same object and finish after one frame, so
 * that component holds the real game state. CareerStart runs only when the Game screen exists and
 * is enabled, and Retry messages GameContextService before resetting the career locally. CreateAI
 * is the one synchronous method: it builds a random opponent whose cup and skill stats are scaled
 * to the local player's cup and win rate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class SingleGameService : SkynetService {

	// Use this for initialization
	void Awake () {
		Skynet.ServiceOf (this);
	}
	
	public IEnumerator CareerStart()
	{
		// Without an existing, enabled Game screen, neither the career start nor GameBegin runs.
		if (Game.Current && Game.Current.Enabled) 
		{
			Game.Current._CareerStart();
			GetComponent<SingleGame>().GameBegin();
		}
	    yield return null;
	}
	
	public IEnumerator ChangeRobotCloth()
	{
		GetComponent<SingleGame> ().ChangeRobotCloth ();
		yield return null;
	}
	
	public IEnumerator NextCareer(string BackOrNext)
	{
		GetComponent<SingleGame> ().NextToCompletedOneCareer (BackOrNext);
		yield return null;
	}
	
	public IEnumerator Retry()
	{
		// The GameContextService message is sent before SingleGame resets its own career state.
		this.To<GameContextService> (s => s.RetryCareer ());
		GetComponent<SingleGame> ().RetryThisCareer ();
		yield return null;
	}
	
	public IEnumerator SetInitData()
	{
		//初始化数据
		GetComponent<SingleGame> ().SetInitData ();
		yield return null;
	}
	
	public IEnumerator SetGoals(int player,int Goal)
	{
		//设置与决定比赛获胜胜负的相关数据
		if (player == 1) {
			GetComponent<SingleGame> ().Set_Main_Score (Goal);
		} else {
			GetComponent<SingleGame> ().Set_Remote_Score (Goal);
		}
		yield return null;
	}
	
	public IEnumerator SingleRoundData(ShootState st)
	{
		GetComponent<SingleGame> ()._ThisRoundData (st);
		yield return null;
	}
	
	public IEnumerator BlockBall()
	{
		GetComponent<SingleGame> ()._BlockBall ();
		yield return null;
	}
	
	public IEnumerator StealBall()
	{
		GetComponent<SingleGame> ()._StealBall ();
		yield return null;
	}
	
	public IEnumerator ForceGameOver()
	{
		GetComponent<SingleGame> ().ForceGameOver ();
		yield return null;
	}

	public IEnumerator ClickSet(LevelInfoPart level,int card)
	{
		// The level and card number are stored on SingleGame first, and SetTask is called only
		// after both are set.
		GetComponent<SingleGame> ().CurrentLevelId = level;
		GetComponent<SingleGame> ().CardNum = card;
		GetComponent<SingleGame> ().SetTask ();
		yield return null;
	}
	
	public IEnumerator Pause()
	{
		GetComponent<SingleGame> ().PauseGame ();
		yield return null;
	}
	
	public IEnumerator Resume()
	{
		GetComponent<SingleGame> ().ResumeGame ();
		yield return null;
	}
	
	public IEnumerator SetPointList()
	{
		GetComponent<SingleGame> ().SetPointList ();
		yield return null;
	}
	
	public IEnumerator SetNetAICloth()
	{
		GetComponent<SingleGame> ().RandomNetAI ();
		yield return null;
	}
	
	public UserInfo CreateAI()
	{
		UserInfo TempAI = new UserInfo ();
		// The local player is taken to be the stored UserInfo whose UID is 0.
		UserInfo MyUserInfo = ActiveStore.ASModel<UserInfo>.Repository.Where (e => e.UID == 0).FirstOrDefault ();

		//set win/lost
		float WinRate = 0.0f;
		// With five or fewer combined battle and shoot matches the rate is fixed at 0.5, which
		// also keeps the division below from ever running with zero matches.
		if (MyUserInfo.battle_matchs + MyUserInfo.shoot_matchs <= 5) {
			WinRate = 0.5f;
		} else {
			// Wins over matches across both modes; for example 3 battle wins and 4 shoot wins out
			// of 10 matches gives 0.7.
			WinRate = (float)(MyUserInfo.battle_wins + MyUserInfo.shoot_wins) / (float)(MyUserInfo.battle_matchs + MyUserInfo.shoot_matchs);
		}
		//Set Name
		List<RandomNamePart> Random_Name = StaticStore<RandomName>.Load ().Infos.ToList ();
		// The int overload of Random.Range excludes its upper bound, so any index from 0 to Count
		// - 1 can be picked.
		TempAI.name = Random_Name [UnityEngine.Random.Range (0, Random_Name.Count)].name;
		
		Flag Flags = StaticStore<Flag>.Load ();
		List<FlagPart> Flag_List = Flags.Infos.ToList ();
		TempAI.nation = Flag_List [UnityEngine.Random.Range (0, Flag_List.Count)].flag;
		
		//Set Goals
		int CupEnd = Head.currentUserInfo.cup;
		// The AI's cup is drawn from the 200 below the player's own, clamped at 0; with cup 150
		// the range is 0 to 149. Because the top is excluded, the AI stays below the player's cup
		// unless that cup is 0, where Range returns 0.
		int CupBegin = CupEnd - 200;
		if (CupBegin < 0) {
			CupBegin = 0;
		}
		TempAI.cup = UnityEngine.Random.Range (CupBegin, CupEnd);

		_.Log (CupBegin + ":" + CupEnd + ":" + TempAI.cup);
		
		// Stat bands climb with the player's win rate and each top bound is excluded; a rate of
		// 0.55 gives block, shoot and steal each from 30 to 35. Any rate above 0.7 jumps to 45 to
		// 50, skipping 41 to 44.
		if (WinRate <= 0.4f) {
			TempAI.block = UnityEngine.Random.Range(20,26);
			TempAI.shoot = UnityEngine.Random.Range(20,26);
			TempAI.steal = UnityEngine.Random.Range(20,26);
		} else if (WinRate <= 0.5f) {
			TempAI.block = UnityEngine.Random.Range(25,31);
			TempAI.shoot = UnityEngine.Random.Range(25,31);
			TempAI.steal = UnityEngine.Random.Range(25,31);
		} else if (WinRate <= 0.6f) {
			TempAI.block = UnityEngine.Random.Range(30,36);
			TempAI.shoot = UnityEngine.Random.Range(30,36);
			TempAI.steal = UnityEngine.Random.Range(30,36);
		} else if (WinRate <= 0.7f) {
			TempAI.block = UnityEngine.Random.Range(35,41);
			TempAI.shoot = UnityEngine.Random.Range(35,41);
			TempAI.steal = UnityEngine.Random.Range(35,41);
		} else {
			TempAI.block = UnityEngine.Random.Range(45,51);
			TempAI.shoot = UnityEngine.Random.Range(45,51);
			TempAI.steal = UnityEngine.Random.Range(45,51);
		}

		return TempAI;
	}

	
	public IEnumerator DoAction()
	{
		//设置转换
		GetComponent<SingleGame> ().DoAction ();
		yield return null;
	}
	
	public IEnumerator RoundEnd()
	{
		//重置
		GetComponent<SingleGame> ().RoundEnd ();
		yield return null;
	}
	
	public IEnumerator TeachChangeCloth()
	{
		//同步教学中更改的机器人服装配置
		GetComponent<SingleGame> ().ChangeTeachRobotCloth ();
		yield return null;
	}
	
	public IEnumerator TeachMainCloth()
	{
		//同步更改主角色服装配置
		GetComponent<SingleGame> ().ChangeTeachCloth ();
		yield return null;
	}
	
	public IEnumerator ShowRate(bool win)
	{
		//显示倍率
		GetComponent<SingleGame> ().ShowRate (win);
		yield return null;
	}
	
	public IEnumerator AILevel()
	{
		GetComponent<SingleGame> ().AILevel ();
		yield return null;
	}
}
