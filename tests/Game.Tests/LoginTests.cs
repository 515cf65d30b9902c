/*
 * Login tests against a local server. The first starts the client twice with the same prefs. The
 * first start must show the main page, the default name and flag, and no logged exception; the
 * second must come back with the same user id. The second test stops the harness's server, waits
 * for the client to notice, starts a new server on the same port, and waits for a fresh token.
 */
extern alias server;
using System.Linq;
using UnityEngine;
using Xunit;
using GameServer = server::GameServer.Server;

/// <summary>
/// The scene the start builds reaches MainPage with no exception, logs in, shows the account,
/// keeps the link and logs in again after the server comes back.
/// </summary>
public class LoginTests
{
	static UserInfo Stored()
	{
		return ActiveStore.ASModel<UserInfo>.Repository.Single(e => e.UID == 0);
	}

	[Fact]
	public void StartLogsInAndASecondStartIsTheSameAccount()
	{
		GameServer server = new GameServer().Start(0);
		string id, prefs;
		using (TestGame g = new TestGame(server))
		{
			prefs = g.Prefs;
			UISprite ping = GameObject.Find("SetAndWire").transform.FindChild("Wireless").GetComponent<UISprite>();
			// The wait needs both the Wireless sprite's red falling below 1 and the starting
			// balance shown.
			Assert.True(g.Until(() => ping.color.r < 1 && g.Screen.Contains("coins 1000, diamonds 10"), 5), g.Screen);
			id = Stored().userid;
			Assert.NotEqual("01", id);
			Assert.Contains("NameLabel: Player\n  CupNum: 0", g.Screen);
			Assert.Contains("Flag: [Default]", g.Screen);
			Assert.Contains("\nMainPage\n", "\n" + g.Screen);
			Assert.DoesNotContain("Exception", g.Log.ToString());
		}
		using (TestGame again = new TestGame(server, prefs))
		{
			again.Step(0.5f);
			Assert.Equal(id, Stored().userid);
		}
		server.Stop();
	}

	[Fact]
	public void ServerGoneAndBackEndsInANewLogin()
	{
		using (TestGame g = new TestGame())
		{
			string token = Stored().token;
			g.Server.Stop();
			Assert.True(g.Until(() => !Skynet.ServiceRef<GameNetService>().GameServerConnected, 5), "drop noticed");
			// The same port lets the client reach the new server without any change of address.
			GameServer back = new GameServer().Start(g.Server.Port);
			// A changed token shows that a new login happened; the client gets 15 seconds to
			// reconnect and log in.
			Assert.True(g.Until(() => Stored().token != token, 15), "new login");
			Assert.True(Skynet.ServiceRef<GameNetService>().GameServerConnected);
			back.Stop();
		}
	}
}
