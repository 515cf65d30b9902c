/*
 * Load-test harness that creates num GameNetManager objects, each with SkynetCore, SkynetReceiver
 * and SkynetSender child objects. It fans Connect, Match, CancelMatch, ForceQuitGame, Disconnect
 * and random-test calls out to all of them. ConnectStatus sorts managers into logins or others by
 * their connection state. The bulk methods index nets by num, so nets must hold at least num
 * entries, as it does after Gen.
 */
using System.Collections.Generic;
using ActiveStore;
using Sproto;
using UnityEngine;
using System.Linq;
using System.Collections;

public class SkynetCoreTest : MonoBehaviour {

	public static SkynetCoreTest Instance;

	public int num;
	public List<GameNetManager> nets = new List<GameNetManager>();

	public List<GameNetManager> logins = new List<GameNetManager>();
	public List<GameNetManager> others = new List<GameNetManager>();

	void Awake(){
		Instance = this;
		// Pulls the ActiveStore data before any method reads Role records, as Match does.
		ActiveStorer.Pull();
	}


	/// <summary>
	/// 生成num个GameNetManager
	/// </summary>
	public void Gen(){
		for(int i = 0; i < num; i++){

			GameNetManager net = GenGameNetManager(i);
			// Every manager uses login port 5678.
			net.login_port = 5678;

			SkynetCore core = GenSkynetCore(net.gameObject);

			core.receiver = GenSkynetReceiver(net.gameObject);
			core.sender = GenSkynetSender(net.gameObject);

			net.core = core;
			// The object was created inactive, so GameNetManager's Awake and OnEnable run only
			// now, after core, receiver and sender are assigned.
			net.gameObject.SetActive(true);

			nets.Add(net);
		}
	}

	/// <summary>
	/// 随机调用函数
	/// </summary>
	public void BeginRand(){

	}

	IEnumerator RandBody(){
		while(true){
			yield return null;
		}
	}

	#region 内部方法 或 网络接口

	/// <summary>
	/// 清空所有GameNetManager
	/// </summary>
	public void Del(){
		for(int i = 0; i < num; i++){
			GameNetManager net = nets[i];
			// Entries that are already destroyed fail Unity's truthiness check and are skipped.
			if(net)
				DestroyImmediate(net.gameObject);
		}
		nets.Clear();
	}


	/// <summary>
	/// 断开所有连接
	/// </summary>
	public void Disconnect(){
		for(int i = 0; i < num; i++){
			GameNetManager net = nets[i];
			if(net)
				net.DisconnectBackend();
		}
	}

	/// <summary>
	/// 所有GameNetManager连接后端
	/// </summary>
	public void Connect(){
		for(int i = 0; i < num; i++){
			GameNetManager net = nets[i];
			if(net)
				net.ConnectBackend();
		}
	}

	public void BeginRandomTest(){
		for(int i = 0; i < num; i ++){
			GameNetManager net = nets[i];
			if(net)
				net.BeginRandomTest();
		}
	}


	IEnumerator BeginRandomTestBody(){
		for(int i = 0; i < num; i ++){
			// Waits 10 seconds before each batch of 100 managers, including the first batch. For
			// example, 250 managers start in three batches.
			if(i % 100 == 0){
				yield return new WaitForSeconds(10);
			}
			GameNetManager net = nets[i];
			if(net)
				net.BeginRandomTest();
		}
	}

	/// <summary>
	/// 所有GameNetManager匹配
	/// </summary>
	public void Match(){
		for(int i = 0; i < num; i++){
			GameNetManager net = nets[i];
			if (net)
				net.Match(1, 1, ASModel<Role>.Repository.Where(e => e.UID == 0).FirstOrDefault());
		}
	}

	/// <summary>
	/// 所有GameNetManager取消匹配
	/// </summary>
	public void CancelMatch(){
		for(int i = 0; i < num; i++){
			GameNetManager net = nets[i];
			if(net)
				net.CancelMatch();
		}
	}

	/// <summary>
	/// 所有GameNetManager退出游戏
	/// </summary>
	public void ForceQuitGame(){
		for(int i = 0; i < num; i++){
			GameNetManager net = nets[i];
			if(net)
				net.ForceQuitGame();
		}
	}

	/// <summary>
	/// 登陆和其他的跟踪
	/// </summary>
	public void ConnectStatus(GameNetManager net){
		// Keeps each manager in exactly one list: logins while its state is Normal, others
		// otherwise. Repeated calls add no duplicates.
		if(net.gameNetState == GameNetState.Normal){
			if(!logins.Contains(net))
				logins.Add(net);
			if(others.Contains(net))
				others.Remove(net);
		}
		else{
			if(logins.Contains(net))
				logins.Remove(net);
			if(!others.Contains(net))
				others.Add(net);
		}
	}

	#endregion


	#region 构造

	public GameNetManager GenGameNetManager(int i){
		GameObject go = new GameObject();
		go.name = "GameNetManager_" + i;
		// Created inactive so the manager's components can be wired up before it starts; see Gen.
		go.SetActive(false);
		go.AddComponent<GameNetManager>();
		return go.GetComponent<GameNetManager>();
	}

	public SkynetCore GenSkynetCore(GameObject p){
		GameObject go = new GameObject();
		go.name = "SkynetCore";
		go.AddComponent<SkynetCore>();
		go.transform.parent = p.transform;
		return go.GetComponent<SkynetCore>();
	}

	public SkynetSender GenSkynetSender(GameObject p){
		GameObject go = new GameObject();
		go.name = "SkynetSender";
		go.transform.parent = p.transform;
		go.AddComponent<SkynetSender>();
		return go.GetComponent<SkynetSender>();
	}

	public SkynetReceiver GenSkynetReceiver(GameObject p){
		GameObject go = new GameObject();
		go.name = "SkynetReceiver";
		go.AddComponent<SkynetReceiver>();
		go.transform.parent = p.transform;
		return go.GetComponent<SkynetReceiver>();
	}

	#endregion



}
