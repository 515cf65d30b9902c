// Stand-in for the game server: accounts, purchases, rank list, deadlines and online matches over sproto on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using Sproto;
using Sproto.V2;
using SprotoType;

namespace GameServer {

	/// <summary>
	/// Keeps accounts in memory by id. Every request is handled under one lock as it arrives; a
	/// ticker pairs players left waiting with a robot and drives the matches, one step every 50 ms.
	/// </summary>
	public class Server {
		/// <summary>
		/// The rank list holds this many entries, as far as the client's list scrolls.
		/// </summary>
		const int RankLength = 50;
		const int StartTick = 100;

		public int Port;
		public double RobotWait = 5;
		public long StartCoin = 1000, StartDiamond = 10;

		TcpListener listener;
		bool running;
		object gate = new object();
		ProtocolFunctionDictionary protocol = Protocol.Instance.Protocol;
		Dictionary<long, user> accounts = new Dictionary<long, user>();
		long lastId = 1;
		List<Player> players = new List<Player>();
		List<Player> waiting = new List<Player>();
		List<Match> matches = new List<Match>();
		Random random = new Random();
		/// <summary>
		/// Career groups of the two timed events: 3xx for career card 3, 4xx for card 4.
		/// </summary>
		int[] groups3, groups4;

		class Player {
			public TcpClient tcp;
			public user account;
			public long matchSession, type, level;
			public role role;
			public DateTime since;
			public Match match;
			public Queue<command> cmds = new Queue<command>();
		}

		/// <summary>
		/// Seat 0 gets pos 1 and seat 1 pos 0. A robot's or a leaver's seat is null and keeps its id.
		/// </summary>
		class Match {
			public Player[] seats;
			public long[] ids;
			public long type, level, seed;
			public int tick, frameid;
		}

		public static void Main(string[] args){
			Server server = new Server();
			int port = 5678;
			for(int i = 0; i + 1 < args.Length; i += 2){
				if(args[i] == "--port")
					port = int.Parse(args[i + 1]);
				else if(args[i] == "--robot-wait")
					server.RobotWait = double.Parse(args[i + 1]);
				else if(args[i] == "--coin")
					server.StartCoin = long.Parse(args[i + 1]);
				else if(args[i] == "--diamond")
					server.StartDiamond = long.Parse(args[i + 1]);
			}
			server.Start(port);
			Console.WriteLine("Game server stand-in on 127.0.0.1:" + server.Port);
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>
		/// Listens on 127.0.0.1 (port 0 picks a free one, then read Port) and returns at once.
		/// </summary>
		public Server Start(int port){
			JsonElement infos = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/StaticStore/LevelInfo.json"))).RootElement.GetProperty("Infos");
			int[] all = infos.EnumerateArray().Select(e => e.GetProperty("group").GetInt32()).Distinct().ToArray();
			groups3 = all.Where(g => g / 100 == 3).ToArray();
			groups4 = all.Where(g => g / 100 == 4).ToArray();
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			running = true;
			new Thread(Accept) { IsBackground = true }.Start();
			new Thread(Tick) { IsBackground = true }.Start();
			return this;
		}

		public void Stop(){
			running = false;
			listener.Stop();
			lock(gate)
				foreach(Player p in players)
					p.tcp.Close();
		}

		void Accept(){
			while(running){
				TcpClient tcp;
				try{
					tcp = listener.AcceptTcpClient();
				}
				catch(Exception){
					return;
				}
				tcp.SendTimeout = 2000;
				Player p = new Player { tcp = tcp };
				lock(gate)
					players.Add(p);
				new Thread(() => Serve(p)) { IsBackground = true }.Start();
			}
		}

		/// <summary>
		/// Reads the player's requests until the link closes, then drops the player.
		/// </summary>
		void Serve(Player p){
			try{
				NetworkStream stream = p.tcp.GetStream();
				byte[] length = new byte[2];
				while(true){
					stream.ReadExactly(length);
					byte[] packed = new byte[length[0] << 8 | length[1]];
					stream.ReadExactly(packed);
					byte[] data = SprotoPack.unpack(packed, 0, packed.Length);
					package header = new package();
					int offset = header.init(data, 0);
					SprotoTypeBase req = protocol.GenRequest((int)header.type);
					if(req == null)
						continue;
					req.init(data, offset);
					lock(gate){
						SprotoTypeBase rsp = Handle(p, req, header.session);
						Ranked();
						if(rsp != null && header.HasSession)
							Reply(p, header.session, rsp);
					}
				}
			}
			catch(Exception){
			}
			lock(gate){
				players.Remove(p);
				waiting.Remove(p);
				Leave(p);
				p.tcp.Close();
			}
		}

		/// <summary>
		/// Answers a request, or returns null when the answer comes later (match).
		/// </summary>
		SprotoTypeBase Handle(Player p, SprotoTypeBase request, long session){
			user u = p.account;
			switch(request){
			case login.request r:
				if(!accounts.TryGetValue(r.id, out u))
					u = NewAccount();
				p.account = u;
				return new login.response { ok = true, userinfo = u };
			case heartbeat.request:
				return new heartbeat.response();
			case purchase.request r:
				if((r.currency == "coin" ? u.coin : u.diamond) < r.num)
					return new purchase.response { ok = false, userinfo = u };
				Credit(u, r.currency, -r.num);
				return new purchase.response { ok = true, userinfo = u };
			case add_currency.request r:
				Credit(u, r.currency, r.num);
				return new add_currency.response { ok = true, userinfo = u, skuid = r.skuid };
			case add_offer.request r:
				Credit(u, r.currency1, r.num1);
				Credit(u, r.currency2, r.num2);
				return new add_offer.response { ok = true, userinfo = u, skuid = r.skuid };
			case get_ranklist.request:
				return RankList(u);
			case get_time.request:
				return new get_time.response { time = Now() };
			case get_career_deadline.request:
				return CareerDeadline();
			case get_daily_deadline.request:
				return new get_daily_deadline.response { daily = (Now() / 86400 + 1) * 86400 };
			case send_name.request r:
				u.name = r.name;
				return new send_name.response { ok = true, userinfo = u };
			case send_nation.request r:
				u.nation = r.nation;
				return new send_nation.response { ok = true, userinfo = u };
			case send_person_data.request r:
				u.shoot = r.shoot;
				u.block = r.block;
				u.steal = r.steal;
				return new send_person_data.response { ok = true, userinfo = u };
			case send_emotion.request r:
				Player other = Opponent(p);
				if(other != null)
					Push<Protocol.emotion>(other, new emotion.request { type = r.type });
				return new send_emotion.response { ok = true, type = r.type };
			case match.request r:
				if(u == null || p.match != null || waiting.Contains(p))
					return new match.response { ok = false };
				p.matchSession = session;
				p.type = r.game_type;
				p.level = r.game_level;
				p.role = r.user_role;
				p.since = DateTime.UtcNow;
				Player partner = waiting.Find(w => w.type == p.type && w.level == p.level);
				if(partner == null)
					waiting.Add(p);
				else{
					waiting.Remove(partner);
					Begin(partner, p);
				}
				return null;
			case cancel_match.request:
				if(!waiting.Remove(p))
					return new cancel_match.response { ok = false };
				Reply(p, p.matchSession, new match.response { ok = false });
				return new cancel_match.response { ok = true };
			case send_cmd.request r:
				if(p.match == null)
					return new send_cmd.response { ok = false };
				r.cmd.userid = u.userid;
				p.cmds.Enqueue(r.cmd);
				return new send_cmd.response { ok = true };
			case send_shoot_current_info.request:
				return new send_shoot_current_info.response { ok = true };
			case send_battle_current_info.request:
				return new send_battle_current_info.response { ok = true };
			case send_battle_end.request:
				if(p.match != null && p.match.tick > StartTick)
					End(p.match);
				return new send_battle_end.response { ok = true };
			case send_shoot_result.request r:{
				u.shoot_matchs++;
				u.shoot_wins += r.result == 1 ? 1 : 0;
				u.shoot_coins += r.shoot_coin;
				u.shoot_score_top = Math.Max(u.shoot_score_top, r.shoot_score);
				u.shoot_goal += r.shoot_goal;
				u.shoot_count += r.shoot_count;
				long[] diff = Cups(u, r.result, r.oppo_cup);
				return new send_shoot_result.response { ok = true, userinfo = u, self_cup_diff = diff[0], oppo_cup_diff = diff[1] };
			}
			case send_battle_result.request r:{
				u.battle_matchs++;
				u.battle_wins += r.result == 1 ? 1 : 0;
				u.battle_coins += r.battle_coin;
				if(r.battle_score > int.Parse(u.battle_score_top.Split(' ')[0]))
					u.battle_score_top = r.battle_score + " - " + r.battle_oppo_score;
				u.battle_goal += r.battle_goal;
				u.battle_steal += r.battle_steal;
				u.battle_block += r.battle_block;
				u.battle_count += r.battle_count;
				u.battle_goal_diff += r.battle_score - r.battle_oppo_score;
				long[] diff = Cups(u, r.result, r.oppo_cup);
				return new send_battle_result.response { ok = true, userinfo = u, self_cup_diff = diff[0], oppo_cup_diff = diff[1] };
			}
			case force_quit_game.request:
				if(p.match == null)
					return new force_quit_game.response { ok = false, userinfo = u };
				// A loss against the opponent's cups (a robot counts as an equal).
				Player rival = Opponent(p);
				if(p.match.type == 1)
					u.shoot_matchs++;
				else
					u.battle_matchs++;
				Cups(u, 3, rival != null ? rival.account.cup : u.cup);
				Leave(p);
				return new force_quit_game.response { ok = true, userinfo = u };
			}
			return null;
		}

		user NewAccount(){
			user u = new user {
				userid = ++lastId, token = random.NextInt64(1, long.MaxValue), name = "Player", nation = "Default",
				coin = StartCoin, diamond = StartDiamond, cup = 0, battle_score_top = "0 - 0"
			};
			accounts.Add(u.userid, u);
			return u;
		}

		/// <summary>
		/// Any currency other than "coin" is diamonds, as the client charges it.
		/// </summary>
		static void Credit(user u, string currency, long num){
			if(currency == "coin")
				u.coin += num;
			else
				u.diamond += num;
		}

		static long Now(){
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		/// <summary>
		/// Every account by cups, the best first with rank 0: each user record carries its place.
		/// </summary>
		List<user> Ranked(){
			List<user> all = accounts.Values.OrderByDescending(a => a.cup).ToList();
			for(int i = 0; i < all.Count; i++)
				all[i].rank = i;
			return all;
		}

		/// <summary>
		/// The accounts by cups, padded with empty entries.
		/// </summary>
		get_ranklist.response RankList(user self){
			List<user> users = Ranked().Take(RankLength).ToList();
			while(users.Count < RankLength)
				users.Add(new user { userid = 0, name = "Player", nation = "Default", cup = 0, rank = users.Count, battle_score_top = "0 - 0" });
			return new get_ranklist.response { users = users, userinfo = self };
		}

		/// <summary>
		/// Card 3 is a 3-hour event and card 4 an 8-hour one: each ends at the next multiple of its
		/// period and plays the career group of that period, in turn.
		/// </summary>
		get_career_deadline.response CareerDeadline(){
			long now = Now();
			long turn3 = now / (3 * 3600), turn4 = now / (8 * 3600);
			return new get_career_deadline.response {
				career1_deadline = (turn3 + 1) * 3 * 3600, career1_task_id = groups3[turn3 % groups3.Length],
				career2_deadline = (turn4 + 1) * 8 * 3600, career2_task_id = groups4[turn4 % groups4.Length]
			};
		}

		/// <summary>
		/// Applies a result (1 win, 2 draw, 3 loss) to the cups and returns the own and the opponent's
		/// change. Beating a stronger opponent brings more; cups never go below 0.
		/// </summary>
		static long[] Cups(user u, long result, long oppoCup){
			long self = 0, oppo = 0;
			if(result == 1){
				self = Stake(u.cup, oppoCup);
				oppo = -self;
			}
			else if(result == 3){
				oppo = Stake(oppoCup, u.cup);
				self = -Math.Min(oppo, u.cup);
			}
			u.cup += self;
			return new long[] { self, oppo };
		}

		static long Stake(long winner, long loser){
			return Math.Clamp(10 + (loser - winner) / 20, 1, 20);
		}

		Player Opponent(Player p){
			return p.match == null ? null : p.match.seats.FirstOrDefault(s => s != null && s != p);
		}

		/// <summary>
		/// Pairs a with b, or with a robot when b is null, and answers both match requests.
		/// </summary>
		void Begin(Player a, Player b){
			Match m = new Match {
				seats = new Player[] { a, b }, ids = new long[] { a.account.userid, b == null ? 0 : b.account.userid },
				type = a.type, level = a.level, seed = random.Next(),
				// Two seconds for MatchGame to show the pair before the pushes begin.
				tick = -40,
			};
			long layout = m.type == 2 ? random.Next(1, 3) : 1;
			matches.Add(m);
			foreach(Player p in m.seats.Where(s => s != null)){
				p.match = m;
				p.cmds.Clear();
				Player other = Opponent(p);
				Reply(p, p.matchSession, new match.response {
					ok = true, ai = other == null, type = layout,
					opponent = other == null ? null : other.account, opponent_role = other == null ? null : other.role
				});
			}
		}

		void Tick(){
			Stopwatch clock = Stopwatch.StartNew();
			for(long next = 50; running; next += 50){
				long wait = next - clock.ElapsedMilliseconds;
				if(wait > 0)
					Thread.Sleep((int)wait);
				lock(gate){
					foreach(Player p in waiting.Where(w => (DateTime.UtcNow - w.since).TotalSeconds >= RobotWait).ToList()){
						waiting.Remove(p);
						Begin(p, null);
					}
					foreach(Match m in matches.ToList())
						Step(m);
				}
			}
		}

		/// <summary>
		/// One 50 ms step: a push a second before the start (into scene, init, countdown 3..1, start),
		/// then a frame every step. A shooting match counts down 45 s (levels 1-2) or 60 s and ends
		/// at 0; a battle ends on send_battle_end, or after 10 minutes.
		/// </summary>
		void Step(Match m){
			int t = m.tick++;
			if(t == 0)
				PushAll<Protocol.game_into_scene>(m, p => new game_into_scene.request());
			else if(t == 20)
				PushAll<Protocol.game_init>(m, p => new game_init.request { seed = m.seed, pos = p == m.seats[0] ? 1 : 0 });
			else if(t == 40 || t == 60 || t == 80)
				PushAll<Protocol.countdown>(m, p => new countdown.request { countdown = (100 - t) / 20 });
			else if(t == StartTick){
				PushAll<Protocol.game_start>(m, p => new game_start.request());
				// The client plays a robot or a leaver with its own AI once told the opponent left.
				if(m.seats.Contains(null))
					PushAll<Protocol.opponent_exit>(m, p => new opponent_exit.request());
			}
			if(t < StartTick)
				return;
			List<command> cmds = new List<command>();
			for(int i = 0; i < 2; i++){
				Player p = m.seats[i];
				cmds.Add(p != null && p.cmds.Count > 0 ? p.cmds.Dequeue() : new command { userid = m.ids[i], type = 0, arg1 = 0, arg2 = 0 });
			}
			int frameid = m.frameid++;
			PushAll<Protocol.frame>(m, p => new frame.request { frameid = frameid, cmds = cmds });
			int second = (t - StartTick) / 20;
			if(m.type == 1 && (t - StartTick) % 20 == 0){
				long left = (m.level <= 2 ? 45 : 60) - second;
				PushAll<Protocol.game_countdown>(m, p => new game_countdown.request { countdown = left });
				if(left == 0)
					End(m);
			}
			else if(m.type != 1 && second >= 600)
				End(m);
		}

		/// <summary>
		/// Pushes game_end once and frees both players.
		/// </summary>
		void End(Match m){
			if(!matches.Remove(m))
				return;
			PushAll<Protocol.game_end>(m, p => new game_end.request());
			foreach(Player p in m.seats.Where(s => s != null))
				p.match = null;
		}

		/// <summary>
		/// Takes the player out of its match: its seat plays NoAction under its id from now on, and
		/// the opponent is told to play it with its AI. A match with no player left stops.
		/// </summary>
		void Leave(Player p){
			Match m = p.match;
			if(m == null)
				return;
			m.seats[Array.IndexOf(m.seats, p)] = null;
			p.match = null;
			// Before the start, game_start tells it.
			if(m.tick > StartTick)
				PushAll<Protocol.opponent_exit>(m, s => new opponent_exit.request());
			if(m.seats.All(s => s == null))
				matches.Remove(m);
		}

		void PushAll<M>(Match m, Func<Player, SprotoTypeBase> body){
			foreach(Player p in m.seats.Where(s => s != null))
				Push<M>(p, body(p));
		}

		void Push<M>(Player p, SprotoTypeBase body){
			Write(p, new package { type = protocol[typeof(M)] }, body);
		}

		void Reply(Player p, long session, SprotoTypeBase body){
			Write(p, new package { session = session }, body);
		}

		/// <summary>
		/// Header and body, 0-packed, behind a 2-byte big-endian length. A failed write is left to
		/// the reading thread, which sees the link close.
		/// </summary>
		void Write(Player p, SprotoTypeBase header, SprotoTypeBase body){
			SprotoStream stream = new SprotoStream();
			header.encode(stream);
			body.encode(stream);
			byte[] packed = SprotoPack.pack(stream.ToArray());
			try{
				p.tcp.GetStream().Write(new byte[] { (byte)(packed.Length >> 8), (byte)packed.Length });
				p.tcp.GetStream().Write(packed);
			}
			catch(Exception){
			}
		}
	}
}
