using System;
using System.Threading;
using UnityEngine;
using Xunit;

// The game's NetManager exchanges packets with the stand-in game server on loopback: a reply reaches the
// caller's callback; a request the server does not serve ends on the error path with no callback.
public class NetManagerTests : ServerFixture
{
	[Fact]
	public void TheReplyReachesTheCallback()
	{
		MobBookListGetResponse reply = null;
		net.ExchangePacket<MobBookListGetResponse>(r => reply = r, new MobBookListGetRequest(0, true, 300));
		RunUntil(() => reply != null);
		Assert.NotNull(reply);
		Assert.Equal(ServerApiResult.Success, reply.apiResult);
	}

	[Fact]
	public void TheMailListArrivesThroughCommonApi()
	{
		MailInfo[] mails = null;
		CommonApi.MailLoadListStart((MailInfo[] list) => mails = list, MailGroup.FRIEND_RECEIVE);
		RunUntil(() => mails != null);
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
		RunUntil(() => request.analysisPacketType == PacketType.PACKET_TYPE_ERROR);
		EngineLoop.RunFrames(50, 0.02f);
		Assert.Equal(PacketType.PACKET_TYPE_ERROR, request.analysisPacketType);
		Assert.False(called);
	}

	[Fact]
	public void ACharacterAuthRequestWithNoReplyEndsWithItsDefaultWait()
	{
		// Asked with no time limit given, a request the server never answers is sent again and given up in the end.
		bool ended = false;
		net.StartCoroutine(Exchange(net.StartCoroutine(net.RequestCharaAuthCoroutine<MobBookListGetResponse>(r => { }, new NotServedRequest())), () => ended = true));
		EngineLoop.RunFrames(4000, 0.02f);
		Assert.True(ended);
	}

	[Fact]
	public void AReplyFetchedWithTheDialogEndsTheExchangeWithoutTheRetryQuestion()
	{
		// The stall's opening asks the character's status so (StreetStallManager.Start); the exchange ends once the
		// reply is handed on, as the stall waits for it to.
		GameSystemBase.anchorCenter = new GameObject("Center").AddComponent<UIAnchor>();
		ChrStatResponsePacket status = null;
		bool ended = false;
		net.StartCoroutine(Exchange(CommonApi.GetCharaStatusStart_WaitDialog(r => status = r, null), () => ended = true));
		RunUntil(() => ended);
		YesNoDialogControl retry = UnityEngine.Object.FindObjectOfType<YesNoDialogControl>();
		UnityEngine.Object.DestroyImmediate(GameSystemBase.anchorCenter.gameObject);
		Assert.NotNull(status);
		Assert.True(ended);
		Assert.Null(retry);
	}

	static System.Collections.IEnumerator Exchange(Coroutine exchange, Action done)
	{
		yield return exchange;
		done();
	}
}
