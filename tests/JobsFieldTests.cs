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
	public void EnteringAGuildRoomFacilityHandsOnItsSection()
	{
		ServerApiResult? result = null;
		GuildRoomSectionInfo section = null;
		CommonApi.GuildRoomFacilityEntry((r, time, decorations, s) => { result = r; section = s; }, 2);
		RunUntil(() => result != null);
		Assert.Equal(ServerApiResult.Success, result);
		Assert.NotNull(section);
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
	public void PlantingASeedOnTheGuildFarmReportsSuccess()
	{
		ServerApiResult? result = null;
		CommonApi.GuildRoomFarmPlantSeed(r => result = r, 1, 1, 2, 300, 301);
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
	public void ASavedLayoutPlacesItsPieceAndTheRoomEditReadsItBack()
	{
		// The veteran "Vet" keeps an Oak Table and a Pine Chair in its room's store; the save places the table anew
		// (PublishManager's change), the finish makes it the layout, and the room edit finds it on the floor.
		LoggedIn();
		GlobalResourceLoader.LoadResourceTables(GlobalResources.GLOBAL_RESOURCES, p => { });
		ChrAddResponsePacket made = null;
		CommonApi.MakePlayerStart(r => made = r, "Vet", 0, 2, 3, 4, 5, 6, 7);
		RunUntil(() => made != null);
		MobfieldInResponse entered = null;
		net.ExchangePacket<MobfieldInResponse>(r => entered = r, new MobfieldInRequest(true, true, 1, made.CharacterNo, 0));
		RunUntil(() => entered != null);
		MyRoomGetHouseGarageResponsePacket store = null;
		CommonApi.GetMyRoomGarage(r => store = r);
		RunUntil(() => store != null);
		InventoryListResponsePacket.Bag table = store.BagItems[0];
		ServerApiResult? changed = null, finished = null;
		CommonApi.ChangeMyRoomLayout(r => changed = r, (int)MyRoomLayoutChangeType.Placement, new MyRoomLayoutInfo(table.itemUniqueNo, 2, 0, 0, table.itemNo, 3, 4));
		RunUntil(() => changed != null);
		CommonApi.FinishMyRoomLayoutChange(r => finished = r);
		RunUntil(() => finished != null);
		GuildRoomEdit.PlacementData placed = null;
		new MyRoomEdit.PlacementFurnitureManager(new MyRoomEdit.DefaultPatternManager(), made.CharacterNo).GetPlacementFurniture(d => placed = d);
		RunUntil(() => placed != null);
		store = null;
		CommonApi.GetMyRoomGarage(r => store = r);
		RunUntil(() => store != null);
		GuildRoomEdit.FloorPlaceInfo floor = Assert.Single(placed.floors);
		Assert.Equal(table.itemUniqueNo, floor.furniture.uid);
		Assert.Equal(3, floor.placement_x);
		Assert.Equal(4, floor.placement_z);
		Assert.Single(store.BagItems);
	}
}
