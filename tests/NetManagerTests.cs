using System;
using System.Threading;
using UnityEngine;
using Xunit;

// The game's NetManager exchanges packets with the stand-in game server on loopback: a reply reaches the
// caller's callback; a request the server does not serve ends on the error path with no callback.
public class NetManagerTests : IDisposable
{
	readonly GameServer.LocalGameServer server = new GameServer.LocalGameServer();
	readonly NetManager net;

	public NetManagerTests()
	{
		server.Start(0);
		net = new GameObject("NetManager").AddComponent<NetManager>();
		Assert.True(net.Connect(new HostAndPort("127.0.0.1", server.Port)));
	}

	public void Dispose()
	{
		net.Close();
		UnityEngine.Object.DestroyImmediate(net.gameObject);
		server.Stop();
	}

	static void RunFramesUntil(Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++)
		{
			EngineLoop.Frame(0.02f);
			Thread.Sleep(2);
		}
	}

	[Fact]
	public void TheReplyReachesTheCallback()
	{
		MobBookListGetResponse reply = null;
		net.ExchangePacket<MobBookListGetResponse>(r => reply = r, new MobBookListGetRequest(0, true, 300));
		RunFramesUntil(() => reply != null);
		Assert.NotNull(reply);
		Assert.Equal(ServerApiResult.Success, reply.apiResult);
	}

	[Fact]
	public void TheMailListArrivesThroughCommonApi()
	{
		MailInfo[] mails = null;
		CommonApi.MailLoadListStart((MailInfo[] list) => mails = list, MailGroup.FRIEND_RECEIVE);
		RunFramesUntil(() => mails != null);
		Assert.NotNull(mails);
	}

	[Packet((PacketType)54321, typeof(MobBookListGetResponse))]
	public class NotServedRequest : RequestPacket
	{
	}

	[Fact]
	public void AnUnservedRequestEndsOnTheErrorPathWithoutACallback()
	{
		NotServedRequest request = new NotServedRequest();
		bool called = false;
		net.ExchangePacket<MobBookListGetResponse>(r => called = true, request);
		RunFramesUntil(() => request.analysisPacketType == PacketType.PACKET_TYPE_ERROR);
		RunFramesUntil(() => false);
		Assert.Equal(PacketType.PACKET_TYPE_ERROR, request.analysisPacketType);
		Assert.False(called);
	}
}
