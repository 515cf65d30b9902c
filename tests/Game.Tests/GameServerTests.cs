extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Sproto;
using SprotoType;
using UnityEngine;
using Xunit;
using GameServer = server::GameServer.Server;

/// <summary>
/// The server stand-in runs in-process on a free loopback port; each client is a SkynetCore with
/// its receiver and sender, pumped every frame as GameNetManager.Update does.
/// </summary>
public class GameServerTests : IDisposable {

	GameServer server = new GameServer();

	public GameServerTests(){
		Host.Reset();
	}

	public void Dispose(){
		server.Stop();
	}

	static void StepUntil(Func<bool> done){
		SkynetCoreTests.StepUntil(done, 1000);
	}

	SkynetCore Client(){
		bool up = false;
		SkynetCore core = SkynetCoreTests.NewCore(server.Port, () => up = true, () => {});
		StepUntil(() => up);
		return core;
	}

	static T Ask<M, T>(SkynetCore core, SprotoTypeBase req) where T : SprotoTypeBase {
		T rsp = null;
		core.sender.Send<M>(req, r => rsp = (T)r);
		StepUntil(() => rsp != null);
		return rsp;
	}

	/// <summary>
	/// Logs in as a fresh install does (stored id 1) and returns the new account's id.
	/// </summary>
	static long Login(SkynetCore core){
		return Ask<Protocol.login, login.response>(core, new login.request { id = 1, version = 1 }).userinfo.userid;
	}

	static match.request Battle(){
		return new match.request { game_type = 2, game_level = 1, user_role = new role { body = "body_00" } };
	}

	[Fact]
	public void PurchaseSpendsCoinsAfterLoginAndIsRefusedWhenShort(){
		server.StartCoin = 1000;
		server.Start(0);
		SkynetCore c = Client();
		Assert.True(Login(c) > 1);

		purchase.response p = Ask<Protocol.purchase, purchase.response>(c, new purchase.request { currency = "coin", num = 600 });
		Assert.True(p.ok);
		Assert.Equal(400, p.userinfo.coin);
		p = Ask<Protocol.purchase, purchase.response>(c, new purchase.request { currency = "coin", num = 600 });
		Assert.False(p.ok);
		Assert.Equal(400, p.userinfo.coin);
	}

	[Fact]
	public void TwoPlayersAreMatchedAndGetIdenticalFramesWithEachOthersCommands(){
		server.Start(0);
		SkynetCore[] cs = { Client(), Client() };
		long[] ids = cs.Select(Login).ToArray();
		List<frame.request>[] frames = { new List<frame.request>(), new List<frame.request>() };
		match.response[] matched = new match.response[2];
		bool[] started = new bool[2];
		for(int i = 0; i < 2; i++){
			int n = i;
			cs[n].receiver.AddHandler<Protocol.frame>(r => { frames[n].Add((frame.request)r); return null; });
			cs[n].receiver.AddHandler<Protocol.game_start>(r => { started[n] = true; return null; });
			cs[n].sender.Send<Protocol.match>(Battle(), r => matched[n] = (match.response)r);
		}
		StepUntil(() => matched.All(m => m != null));
		Assert.Equal(ids[1], matched[0].opponent.userid);
		Assert.Equal(ids[0], matched[1].opponent.userid);

		StepUntil(() => started.All(s => s));
		cs[0].sender.Send<Protocol.send_cmd>(new send_cmd.request { cmd = new command { userid = ids[0], type = 1, arg1 = 0, arg2 = 0 } });
		cs[1].sender.Send<Protocol.send_cmd>(new send_cmd.request { cmd = new command { userid = ids[1], type = 3, arg1 = 0, arg2 = 0 } });
		Func<frame.request, string> show = f => f.frameid + ":" + string.Join(",", f.cmds.Select(c => c.userid + "/" + c.type));
		StepUntil(() => frames.All(l => l.Any(f => show(f).Contains(ids[0] + "/1")) && l.Any(f => show(f).Contains(ids[1] + "/3"))));
		int count = Math.Min(frames[0].Count, frames[1].Count);
		Assert.Equal(frames[0].Take(count).Select(show), frames[1].Take(count).Select(show));
		Assert.All(frames[0], f => Assert.Equal(ids, f.cmds.Select(c => c.userid).OrderBy(id => id)));
	}

	[Fact]
	public void RobotMatchEndsOnBattleEndAndTheResultMovesCups(){
		server.RobotWait = 0;
		server.Start(0);
		SkynetCore c = Client();
		long id = Login(c);
		List<frame.request> frames = new List<frame.request>();
		bool exit = false, end = false;
		c.receiver.AddHandler<Protocol.frame>(r => { frames.Add((frame.request)r); return null; });
		c.receiver.AddHandler<Protocol.opponent_exit>(r => { exit = true; return null; });
		c.receiver.AddHandler<Protocol.game_end>(r => { end = true; return null; });

		Assert.True(Ask<Protocol.match, match.response>(c, Battle()).ai);
		StepUntil(() => exit && frames.Count > 0);
		Assert.Equal(new long[] { id, 0 }, frames[0].cmds.Select(x => x.userid));
		Ask<Protocol.send_battle_end, send_battle_end.response>(c, new send_battle_end.request());
		StepUntil(() => end);

		send_battle_result.response result = Ask<Protocol.send_battle_result, send_battle_result.response>(c,
			new send_battle_result.request { result = 1, oppo_cup = 0, battle_score = 12, battle_oppo_score = 5 });
		Assert.True(result.self_cup_diff > 0);
		Assert.Equal(-result.self_cup_diff, result.oppo_cup_diff);
		Assert.Equal(result.self_cup_diff, result.userinfo.cup);
		Assert.Equal("12 - 5", result.userinfo.battle_score_top);
	}
}
