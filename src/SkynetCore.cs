using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Sproto;
using Sproto.V2;

/// <summary>
/// The one TCP link to the game server. A message is a sproto package header followed by the body,
/// 0-packed, behind a 2-byte big-endian length. Everything the link delivers runs from Dispatch,
/// on the main thread.
/// </summary>
public class SkynetCore : MonoBehaviour {

	public SkynetReceiver receiver;
	public SkynetSender sender;

	ProtocolFunctionDictionary protocol = Protocol.Instance.Protocol;
	/// <summary>
	/// A reply carries no type, so the tag of every request sent with a session is kept here.
	/// </summary>
	Dictionary<long, int> sessionTags = new Dictionary<long, int>();

	// Shared with the connecting and reading threads, under lock; client is set only on the main thread.
	object gate = new object();
	TcpClient client;
	Action connectResult;
	List<byte> received = new List<byte>();
	bool broken;

	bool connected;

	public void Init(){
		receiver.Init();
		sender.Init(this);
	}

	/// <summary>
	/// Connects in the background and runs exactly one of the callbacks from a later Dispatch;
	/// onFailed also after about 5 s without an answer. A Disconnect before then drops both.
	/// </summary>
	public void Connect(string ip, int port, Action onConnected, Action onFailed){
		Disconnect();
		TcpClient c = client = new TcpClient();
		c.ConnectAsync(ip, port, new CancellationTokenSource(5000).Token).AsTask().ContinueWith(t => {
			bool ok = t.Status == TaskStatus.RanToCompletion;
			lock(gate){
				if(c != client)
					return;
				connectResult = () => {
					if(ok){
						connected = true;
						onConnected();
					}
					else{
						Disconnect();
						onFailed();
					}
				};
			}
			if(ok)
				Read(c);
		});
	}

	/// <summary>
	/// Runs on a worker thread until the link closes.
	/// </summary>
	void Read(TcpClient c){
		byte[] buffer = new byte[8192];
		try{
			NetworkStream stream = c.GetStream();
			int n;
			while((n = stream.Read(buffer, 0, buffer.Length)) > 0)
				lock(gate){
					if(c != client)
						break;
					received.AddRange(new ArraySegment<byte>(buffer, 0, n));
				}
		}
		catch(Exception){
		}
		lock(gate){
			if(c == client)
				broken = true;
		}
	}

	public void Disconnect(){
		lock(gate){
			if(client != null)
				client.Close();
			client = null;
			connectResult = null;
			received.Clear();
			broken = false;
		}
		connected = false;
		sessionTags.Clear();
	}

	/// <summary>
	/// False from the end of the stream or a failed write until the next Connect.
	/// </summary>
	public bool IsConnected(){
		return connected && !broken;
	}

	/// <summary>
	/// Runs the connect callback, then handles every complete message received.
	/// </summary>
	public void Dispatch(){
		Action result;
		List<byte[]> messages = new List<byte[]>();
		lock(gate){
			result = connectResult;
			connectResult = null;
			while(received.Count >= 2 && received.Count >= 2 + (received[0] << 8 | received[1])){
				int length = received[0] << 8 | received[1];
				messages.Add(received.GetRange(2, length).ToArray());
				received.RemoveRange(0, 2 + length);
			}
		}
		if(result != null)
			result();
		foreach(byte[] message in messages)
			Handle(SprotoPack.unpack(message, 0, message.Length));
	}

	void Handle(byte[] data){
		SprotoType.package header = new SprotoType.package();
		int offset = header.init(data, 0);
		if(header.HasType){
			// A request from the server; it is answered only when it has a session.
			int tag = (int)header.type;
			RpcReqHandler handler = receiver.GetHandler(tag);
			SprotoTypeBase request = protocol.GenRequest(tag);
			if(handler == null || request == null){
				Debug.LogWarning("SkynetCore: no handler for server request " + tag);
				return;
			}
			request.init(data, offset);
			SprotoTypeBase response = handler(request);
			if(response != null && header.HasSession){
				SprotoType.package reply = new SprotoType.package();
				reply.session = header.session;
				Write(reply, response);
			}
			return;
		}
		int requestTag;
		if(!sessionTags.TryGetValue(header.session, out requestTag)){
			Debug.LogWarning("SkynetCore: reply to unknown session " + header.session);
			return;
		}
		sessionTags.Remove(header.session);
		SprotoTypeBase rsp = protocol.GenResponse(requestTag);
		rsp.init(data, offset);
		RpcRspHandler rspHandler = sender.GetHandler(header.session);
		if(rspHandler != null)
			rspHandler(rsp);
	}

	/// <summary>
	/// Sends a request of the message T; a null req goes out as an empty one. Dropped while not connected.
	/// </summary>
	public void Send<T>(SprotoTypeBase req, long? session){
		int tag = protocol[typeof(T)];
		SprotoType.package header = new SprotoType.package();
		header.type = tag;
		if(session != null){
			header.session = session.Value;
			sessionTags[session.Value] = tag;
		}
		Write(header, req ?? protocol.GenRequest(tag));
	}

	void Write(SprotoTypeBase header, SprotoTypeBase body){
		if(!IsConnected())
			return;
		SprotoStream stream = new SprotoStream();
		header.encode(stream);
		body.encode(stream);
		byte[] packed = SprotoPack.pack(stream.ToArray());
		byte[] message = new byte[2 + packed.Length];
		message[0] = (byte)(packed.Length >> 8);
		message[1] = (byte)packed.Length;
		packed.CopyTo(message, 2);
		try{
			client.GetStream().Write(message, 0, message.Length);
		}
		catch(Exception){
			broken = true;
		}
	}
}
