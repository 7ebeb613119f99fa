using System;
using UnityEngine;
using Xunit;

// The stand-in game server answers as a server would and keeps what a session does: two accounts in the field see
// each other and one mails the other; an item bought is in the bag and can be sold; an item put in the warehouse is
// listed there; a character deleted is reported deleted; the server's time is now.
public class ServerStateTests : ServerFixture
{
	ResponsePacket ByNet(RequestPacket request)
	{
		ResponsePacket reply = null;
		net.ExchangePacket<ResponsePacket>(r => reply = r, request);
		RunUntil(() => reply != null);
		return reply;
	}

	static ResponsePacket BySocket(SocketWrapper socket, RequestPacket request)
	{
		socket.Write(request, true);
		RunUntil(() => request.responseAnalysisType == ResponseAnalysisType.Set);
		return request.responsePacket;
	}

	// Signs in the account and enters the field with its character (made first when no number is given).
	static int Enter(Func<RequestPacket, ResponsePacket> exchange, string account, string name, int no = 0)
	{
		exchange(new AuthRequest(new AccountInfo { unique_id = account }, default(ProxyWebSiteCode)));
		no = no != 0 ? no : ((ChrAddResponsePacket)exchange(new ChrAddRequestPacket(name, 0, 1, 1, 0, 0, 1, 0))).CharacterNo;
		exchange(new MobfieldInRequest(false, true, 1, no, 0));
		return no;
	}

	[Fact]
	public void AnAccountFindsAnotherNearbyAndMailsIt()
	{
		TcpSocketWrapper bee = new TcpSocketWrapper();
		Assert.True(bee.setupSocket("127.0.0.1", server.Port));
		int beeNo = Enter(r => BySocket(bee, r), "bee", "Bee");
		Enter(ByNet, "ann", "Ann");

		NearCharacterInfoResponse.NearCharacterInfo[] near = null;
		CommonApi.NearCharacterListStart(r => near = r);
		RunUntil(() => near != null);
		ServerApiResult? sent = null;
		CommonApi.FriendMailMultiPost(r => sent = r, new[] { Array.Find(near, c => c.name == "Bee").player_no }, "Hello", "From Ann");
		RunUntil(() => sent != null);

		// The receiver signs in on this client and lists its mail.
		net.Close();
		Assert.True(net.Connect(new HostAndPort("127.0.0.1", server.Port)));
		Enter(ByNet, "bee", "Bee", beeNo);
		MailInfo[] mails = null;
		MailMenuWindow.GetMailList((list, group) => mails = list, MailGroup.FRIEND_RECEIVE);
		RunUntil(() => mails != null);
		bee.Close();

		Assert.Equal(ServerApiResult.Success, sent);
		MailInfo mail = Assert.Single(mails);
		Assert.Equal("Ann", mail.player_name);
		Assert.Equal("Hello", mail.title);
	}

	InventoryListResponsePacket.Bag[] Bag()
	{
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		return bag.inBag;
	}

	int Held(int itemNo)
	{
		int held = 0;
		foreach (InventoryListResponsePacket.Bag item in Bag())
		{
			held += item.itemNo == itemNo ? item.itemCount : 0;
		}
		return held;
	}

	[Fact]
	public void AnItemBoughtIsInTheBagAndCanBeSold()
	{
		// 2001: a potion of the shipped item table.
		int before = Held(2001);
		ServerApiResult? bought = null;
		CommonApi.BuyItemStart(r => bought = r, 2001, 1);
		RunUntil(() => bought != null);
		int after = Held(2001);
		ServerApiResult? sold = null;
		CommonApi.SelItemStart(r => sold = r, Array.Find(Bag(), b => b.itemNo == 2001).itemUniqueNo, 1);
		RunUntil(() => sold != null);

		Assert.Equal(ServerApiResult.Success, bought);
		Assert.Equal(before + 1, after);
		Assert.Equal(ServerApiResult.Success, sold);
		Assert.Equal(before, Held(2001));
	}

	[Fact]
	public void AnItemPutInTheWarehouseIsListedThere()
	{
		InventoryListResponsePacket.Bag item = Bag()[0];
		ServerApiResult? moved = null;
		CommonApi.MoveToGarageStart(r => moved = r, item.itemUniqueNo, item.itemCount);
		RunUntil(() => moved != null);
		InventoryListResponsePacket.Bag[] stored = null;
		CommonApi.ListupGarageStart((list, max) => stored = list);
		RunUntil(() => stored != null);

		Assert.Equal(ServerApiResult.Success, moved);
		Assert.Contains(stored, b => b.itemNo == item.itemNo && b.itemCount == item.itemCount);
		Assert.DoesNotContain(Bag(), b => b.itemUniqueNo == item.itemUniqueNo);
	}

	[Fact]
	public void DeletingACharacterIsReportedDone()
	{
		int no = Enter(ByNet, "cid", "Cid");
		LoggedIn();
		PacketResult deleted = null;
		CommonApi.DeletePlayerStart(r => deleted = r, no);
		RunUntil(() => deleted != null);
		Assert.True(deleted == PacketResult.OK);
	}

	[Fact]
	public void TheServersTimeIsNow()
	{
		DateTime? now = null;
		CommonApi.GetServerTime(t => now = t);
		RunUntil(() => now != null);
		Assert.InRange(now.Value, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
	}
}
