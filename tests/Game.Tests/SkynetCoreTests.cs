/*
 * Drives SkynetCore over a real loopback socket, with the test playing the server by hand. A
 * request is read and answered under its session. A push reaches its handler and is answered under
 * the push's session with no type. A refused port reaches the failure callback. Each frame is a
 * two-byte length followed by a sproto-packed header and body.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Sproto;
using Sproto.V2;
using SprotoType;
using UnityEngine;
using Xunit;

public class SkynetCoreTests {

	/// <summary>
	/// Dispatches every frame, as GameNetManager.Update does.
	/// </summary>
	class Pump : MonoBehaviour {
		public SkynetCore core;
		void Update(){ core.Dispatch(); }
	}

	/// <summary>
	/// Set by Connect's callbacks; xUnit makes a new instance for each test, so each test starts
	/// with both false.
	/// </summary>
	bool connected, failed;

	SkynetCore Connect(int port){
		Host.Reset();
		GameObject go = new GameObject("net");
		SkynetCore core = go.AddComponent<SkynetCore>();
		core.receiver = go.AddComponent<SkynetReceiver>();
		core.sender = go.AddComponent<SkynetSender>();
		go.AddComponent<Pump>().core = core;
		core.Init();
		core.Connect("127.0.0.1", port, () => connected = true, () => failed = true);
		return core;
	}

	static void StepUntil(Func<bool> done){
		// Up to 300 rounds of a 10 ms sleep and one 0.02 s frame, about 3 s, so the socket has
		// time and Pump dispatches; the assert fails if done never held.
		for(int i = 0; i < 300 && !done(); i++){
			Thread.Sleep(10);
			Host.Step(0.02f);
		}
		Assert.True(done());
	}

	SkynetCore Linked(out NetworkStream server){
		// Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		SkynetCore core = Connect(((IPEndPoint)listener.LocalEndpoint).Port);
		// Takes the single connection and stops listening; the accepted stream stays open.
		server = listener.AcceptTcpClient().GetStream();
		listener.Stop();
		StepUntil(() => connected);
		Assert.True(core.IsConnected());
		return core;
	}

	static package Read(NetworkStream server){
		byte[] length = new byte[2];
		server.ReadExactly(length);
		// The length is high byte first: bytes 0x01 0x02 give 258.
		byte[] packed = new byte[length[0] << 8 | length[1]];
		server.ReadExactly(packed);
		return new package(SprotoPack.unpack(packed, 0, packed.Length));
	}

	static void Write(NetworkStream server, package header, SprotoTypeBase body){
		SprotoStream stream = new SprotoStream();
		header.encode(stream);
		body.encode(stream);
		byte[] packed = SprotoPack.pack(stream.ToArray());
		// Only two length bytes are written, so a packed message must stay under 65536 bytes.
		server.Write(new byte[] { (byte)(packed.Length >> 8), (byte)packed.Length });
		server.Write(packed);
	}

	[Fact]
	public void ReplyReachesTheHandlerOfItsRequest(){
		NetworkStream server;
		SkynetCore core = Linked(out server);
		get_time.response got = null;
		core.sender.Send<Protocol.get_time>(new get_time.request(), rsp => got = (get_time.response)rsp);

		package header = Read(server);
		Assert.Equal(Protocol.Instance.Protocol[typeof(Protocol.get_time)], header.type);
		// The reply header carries just the request's session, which routes it to the callback
		// given to Send.
		Write(server, new package { session = header.session }, new get_time.response { time = 1700000000 });
		StepUntil(() => got != null);
		Assert.Equal(1700000000, got.time);
	}

	[Fact]
	public void PushReachesItsHandlerAndIsAnsweredUnderItsSession(){
		NetworkStream server;
		SkynetCore core = Linked(out server);
		long number = 0;
		core.receiver.AddHandler<Protocol.countdown>(req => {
			number = ((countdown.request)req).countdown;
			return req;
		});

		// A push has both type and session; the same session 7 must come back in the reply.
		Write(server, new package { type = Protocol.Instance.Protocol[typeof(Protocol.countdown)], session = 7 }, new countdown.request { countdown = 3 });
		StepUntil(() => number == 3);
		package reply = Read(server);
		Assert.Equal(7, reply.session);
		Assert.False(reply.HasType);
	}

	[Fact]
	public void RefusedConnectionReachesTheFailureCallback(){
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		// The listener is stopped after taking a free port, so a connect to that port is refused.
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();

		SkynetCore core = Connect(port);
		StepUntil(() => failed);
		Assert.False(connected);
		Assert.False(core.IsConnected());
	}
}
