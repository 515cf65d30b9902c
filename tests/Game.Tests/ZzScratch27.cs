using Xunit;
public class ZzScratch27
{
	[Fact]
	public void B()
	{
		TestGame g = new TestGame();
		g.Step(1);
		g.Dispose();
		var again = new TestGame(g.Server, g.Prefs, false);
		_.Logging = true;
		bool ok = again.Until(() => Skynet.ServiceRef<GameNetService>().GameServerConnected, 10);
		again.Dispose();
		g.Server.Stop();
		Assert.True(ok, again.Log.ToString());
	}
}
