using Xunit;

// Field jobs: minimap radar (4), auto-quest list (5), guild room (15-17), my room (18-21).
public class JobsFieldTests : ServerFixture
{
	[Fact]
	public void TheMinimapRadarListArrives()
	{
		MapRadarResponsePacket.MapRadarElement[] radar = null;
		CommonApi.GetMapRadarStart(r => radar = r, 100f);
		RunUntil(() => radar != null);
		Assert.NotNull(radar);
	}

	[Fact]
	public void TheAcceptedQuestListArrives()
	{
		QuestAcceptListResponse list = null;
		CommonApi.QuestAcceptListStart(r => list = r);
		RunUntil(() => list != null);
		Assert.NotNull(list.infoS);
	}

	[Fact]
	public void StartingTheGuildRoomLayoutEditReportsSuccess()
	{
		ServerApiResult? result = null;
		CommonApi.GuildRoomHouseLayoutStart(r => result = r, true);
		RunUntil(() => result != null);
		Assert.Equal(ServerApiResult.Success, result);
	}

	[Fact]
	public void TheMyRoomsOneMayEnterArrive()
	{
		ServerApiResult? result = null;
		MyRoomFriendInfo[] rooms = null;
		CommonApi.GetMyRoomEnableRooms((r, list) => { result = r; rooms = list; });
		RunUntil(() => rooms != null);
		Assert.Equal(ServerApiResult.Success, result);
	}

	[Fact]
	public void ANoviceIsRefusedTheLargeRoomAndChangesToTheRoomItOwns()
	{
		ServerApiResult? bought = null, changed = null;
		// The large room (glo_MyRoomTypeData 2) asks level 10 and 50000 money.
		CommonApi.OpenMyRoom(r => bought = r, 2);
		RunUntil(() => bought != null);
		CommonApi.ChangeMyRoomType(r => changed = r, 1);
		RunUntil(() => changed != null);
		Assert.Equal(ServerApiResult.Incompletion, bought);
		Assert.Equal(ServerApiResult.Success, changed);
	}

	[Fact]
	public void BuyingFurnitureReportsSuccess()
	{
		MyRoomPurchaseFurniureResponsePacket bought = null;
		CommonApi.PurchaseMyRoomItem(r => bought = r, 8, 2);
		RunUntil(() => bought != null);
		Assert.NotNull(bought);
		Assert.Equal(ServerApiResult.Success, bought.result);
	}

	[Fact]
	public void APlacedPieceIsInTheLayoutReadBack()
	{
		ServerApiResult? changed = null;
		CommonApi.ChangeMyRoomLayout(r => changed = r, 1, new MyRoomLayoutInfo(5, 1, 0, 0, 600, 3, 4));
		RunUntil(() => changed != null);
		MyRoomLayoutInfo[] layout = null;
		CommonApi.GetMyRoomLayoutInfos((r, list) => layout = list, 42);
		RunUntil(() => layout != null);
		Assert.Equal(ServerApiResult.Success, changed);
		MyRoomLayoutInfo piece = Assert.Single(layout);
		Assert.Equal(600, piece.ItemNo);
		Assert.Equal(3, piece.ClientPosX);
	}
}
