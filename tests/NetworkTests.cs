using System;
using System.Collections;
using System.Threading;
using Xunit;

// A request goes over the client's socket to the stand-in game server on loopback: the reply comes
// back to the caller, and a request the server cannot read ends on the error path.
public class NetworkTests : IDisposable
{
	readonly GameServer.LocalGameServer server = new GameServer.LocalGameServer();
	readonly TcpSocketWrapper socket = new TcpSocketWrapper();

	public NetworkTests()
	{
		server.Start(0);
		Assert.True(socket.setupSocket("127.0.0.1", server.Port));
	}

	public void Dispose()
	{
		socket.Close();
		server.Stop();
	}

	static void Run(IEnumerator task)
	{
		while (task.MoveNext())
		{
			Thread.Sleep(5);
		}
	}

	[Fact]
	public void ExchangeHandsTheReplyToTheCaller()
	{
		MobBookListGetResponse reply = null;
		Exception error = null;
		Run(socket.exchangePaketTask<MobBookListGetResponse>((r, e) => { reply = r; error = e; }, new MobBookListGetRequest(0, true, 300), 10f));
		Assert.Null(error);
		Assert.Equal(ServerApiResult.Success, reply.apiResult);
	}

	[Packet((PacketType)54321, typeof(MobBookListGetResponse))]
	public class NotServedRequest : RequestPacket
	{
	}

	[Fact]
	public void AnUnknownRequestGetsTheErrorReply()
	{
		NotServedRequest request = new NotServedRequest();
		MobBookListGetResponse reply = null;
		Exception error = null;
		Run(socket.exchangePaketTask<MobBookListGetResponse>((r, e) => { reply = r; error = e; }, request, 10f));
		Assert.Null(reply);
		Assert.IsType<InvalidOperationException>(error);
		Assert.Equal(PacketType.PACKET_TYPE_ERROR, request.analysisPacketType);
	}
}
