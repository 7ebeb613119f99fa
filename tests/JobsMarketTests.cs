using Xunit;

// Jobs 36, 41-43: quests, the paid shop, the street stall and player-to-player trade.
public class JobsMarketTests : ServerFixture
{
	[Fact]
	public void AQuestIsTakenOnButNotBesideOneCollectingTheSameItem()
	{
		// Quests 2 and 5 of the master data both ask for healing potions.
		int? taken = null;
		CommonApi.QuestAcceptStart(r => taken = r, 2, true);
		RunUntil(() => taken != null);
		int? second = null;
		CommonApi.QuestAcceptStart(r => second = r, 5, true);
		RunUntil(() => second != null);
		QuestAcceptListResponse list = null;
		CommonApi.QuestAcceptListStart(r => list = r);
		RunUntil(() => list != null);

		Assert.Equal(ServerApiResult.Success, (ServerApiResult)taken);
		Assert.Equal(ServerApiResult.DUPLICATE_ACCEPT_COLLECT, (ServerApiResult)second);
		Assert.Equal(2, Assert.Single(list.infoS).quest_id);
	}

	[Fact]
	public void ShopCourseAffectReportsTheServersResult()
	{
		ServerApiResult? result = null;
		CommonApi.ShopCourseAffectStart(r => result = r);
		RunUntil(() => result != null);
		Assert.Equal(ServerApiResult.Success, result);
	}

	[Fact]
	public void StallPurchaseReportsTheServersResult()
	{
		ServerApiResult? result = null;
		CommonApi.AuctionBuyStart(r => result = r, (AuctionDisplayNo)42, 1, false, "");
		RunUntil(() => result != null);
		Assert.Equal(ServerApiResult.Success, result);
	}

	[Fact]
	public void ARefusedTradeOfferIsListedAndRefused()
	{
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		InventoryListResponsePacket.Bag item = bag.inBag[0];
		ServerApiResult? offered = null;
		CommonApi.TradeFirstUploadStart(r => offered = r, 2, false, 0, new[] { new MinimumItemInfo { item_uid = item.itemUniqueNo, item_no = item.itemNo, item_amount = 1 } });
		RunUntil(() => offered != null);
		TradeListResponse.TradeDisplayInfo[] mine = null;
		CommonApi.TradeListStart((list, more) => mine = list, TradeListRequest.ListType.Send, null);
		RunUntil(() => mine != null);
		ServerApiResult? refused = null;
		CommonApi.TradeRefuseStart(r => refused = r, mine[0].display_no);
		RunUntil(() => refused != null);

		Assert.Equal(ServerApiResult.Success, offered);
		Assert.Equal(item.itemNo, Assert.Single(Assert.Single(mine).itemS).item_no);
		Assert.Equal(ServerApiResult.Success, refused);
	}
}
