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
	public void ThePublishSettingsSetAreReadBack()
	{
		// As PublishSettingWindow's decision sends them (open while away, three may enter from the profile), and as
		// PublishSettingManager reads them when the window opens again.
		ServerApiResult? open = null, capacity = null;
		CommonApi.ChangeMyRoomFriendOpen(r => open = r, true);
		CommonApi.ChangeMyRoomProfileOpen(r => capacity = r, 3);
		MyRoomBaseInfo info = null;
		CommonApi.GetMyRoomBaseInfo((r, i) => info = i, 0);
		RunUntil(() => info != null);
		Assert.Equal((true, 3), (info.FriendEnterRoomFlg, info.Capacity));
	}

	[Fact]
	public void EachBoughtPieceIsItsOwnInTheRoomsStoreAndOneNotOnSaleIsRefused()
	{
		MyRoomPurchaseFurniureResponsePacket bought = null, again = null, refused = null;
		CommonApi.PurchaseMyRoomItem(r => bought = r, 2, 1);
		CommonApi.PurchaseMyRoomItem(r => again = r, 2, 1);
		CommonApi.PurchaseMyRoomItem(r => refused = r, 8, 1);
		RunUntil(() => bought != null && again != null && refused != null);
		MyRoomGetHouseGarageResponsePacket store = null;
		CommonApi.GetMyRoomGarage(r => store = r);
		RunUntil(() => store != null);
		Assert.Equal(ServerApiResult.Success, bought.result);
		Assert.NotEqual(ServerApiResult.Success, refused.result);
		Assert.Equal(2, System.Array.FindAll(store.BagItems, piece => piece.itemNo == 4002).Length);
	}

	[Fact]
	public void DeliveredTimberLetsTheOakTableStartInTheOneSlotWhichThenHoldsIt()
	{
		// The veteran's Timber (2023) delivered to the Oak Table's recipe (1); its start takes the free slot, a second finds none.
		Veteran();
		ServerApiResult? delivered = null, started = null, again = null;
		bool? slotFree = null;
		new MyRoom.DeliverManager { recipe_id = 1, item_id = 2023, item_amount = 1 }.DeliverStart(r => delivered = r);
		RunUntil(() => delivered != null);
		MyRoom.FurnitureCreateManager create = new MyRoom.FurnitureCreateManager { recipe_id = 1 };
		create.CreateStart((r, free) => started = r);
		RunUntil(() => started != null);
		create.CreateStart((r, free) => { again = r; slotFree = free; });
		RunUntil(() => again != null);
		MyRoom.CreatingRecipeListAcquisition creating = new MyRoom.CreatingRecipeListAcquisition();
		bool listed = false;
		creating.UpdateStart(() => listed = true);
		RunUntil(() => listed);
		Assert.Equal(ServerApiResult.Success, delivered);
		Assert.Equal(ServerApiResult.Success, started);
		Assert.False(slotFree);
		Assert.Equal(1, Assert.Single(creating.creating_recipes).recipe_id);
		Assert.Equal(1, creating.max);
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

// My room's publish settings (19), in the field (their manager asks for the room of the player there): the profile's
// entry refused and decided (no one, as the decision sends it) reads back refused when the window opens again.
[Collection(StartField.Name)]
public class JobsMyRoomSettingsTests
{
	public JobsMyRoomSettingsTests(StartField field)
	{
		Assert.True(field.entered);
	}

	[Fact]
	public void AProfileEntryRefusedReadsBackRefused()
	{
		ServerApiResult? sent = null;
		new MyRoom.PublishSettingManager().ReflectionProfileStart(r => sent = r, 0);
		StartField.RunUntil(() => sent != null);
		MyRoom.PublishSettingWindow window = MyRoom.PublishSettingWindow.Create();
		window.SetPublishSettingManager(new MyRoom.PublishSettingManager());
		UITextButton profile = window.transform.Find("m_profile_permission_button").GetComponent<UITextButton>();
		string refused = StringTable.GetStringTable(StringTable.TableData.NO_ALTOW);
		StartField.RunUntil(() => profile.label_text == refused);
		UnityEngine.Object.Destroy(window.gameObject);
		Assert.Equal(refused, profile.label_text);
	}

	// The menus' tabs sit on the menu they close: the housing menu's permission tab, then the permission menu's housing
	// tab leave no menu behind, and the housing menu made again has its tabs (its close tab ends the menus).
	[Fact]
	public void ATabClosesItsMenuAndTheNextMenuHasItsTabs()
	{
		bool finished = false;
		new MyRoom.UIClient().Start(() => finished = true);
		foreach (string tab in new[] { "1648703691/m_permission_button", "PermissionMenuWindow/m_housing_button", "1648703691/m_close_button" })
		{
			StartField.RunUntil(() => UnityEngine.GameObject.Find(tab) != null);
			StartField.Touch(UnityEngine.GameObject.Find(tab), 2);
		}
		Assert.True(finished);
		Assert.Null(UnityEngine.GameObject.Find("PermissionMenuWindow"));
		Assert.Null(UnityEngine.GameObject.Find("1648703691"));
	}
}
