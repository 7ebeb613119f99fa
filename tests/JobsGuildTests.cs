using System;
using Xunit;

// Guild jobs: guild management (11), skills, donation and the guild's rank (12), guardian (14), the guild room's housing
// and its layout (15, 16), the guild farm (17).
public class JobsGuildTests : ServerFixture
{
	[Fact]
	public void AMessagePostedOnAMadeGuildsBoardIsListedWithItsPoster()
	{
		ServerApiResult? made = null;
		CommonApi.MakeGuildStart(r => made = r, "Knights", 100);
		RunUntil(() => made != null);
		GuildInfo? info = null;
		GuildMemberInfo[] members = null;
		CommonApi.GetGuildInfoStart((g, m) => { info = g; members = m; });
		RunUntil(() => info != null);
		ServerApiResult? posted = null;
		CommonApi.GuildMessagePostStart(r => posted = r, "Meet at noon");
		RunUntil(() => posted != null);
		GuildMessageElement[] board = null;
		CommonApi.GuildMessageListStart((list, more) => board = list, 0, 50);
		RunUntil(() => board != null);
		Assert.Equal("Knights", info.Value.name);
		// Its maker leads it, and its post heads the board.
		GuildMemberInfo leader = Assert.Single(members);
		Assert.Equal(leader.charactor_no, info.Value.leader_no);
		GuildMessageElement message = Assert.Single(board);
		Assert.Equal("Meet at noon", message.message);
		Assert.Equal(leader.name, message.name);
	}

	[Fact]
	public void ACommentSentFromTheBoardWindowIsListedThereWithNoRefusal()
	{
		LoadSystemData();
		// The start's tables, with the NG word list the board's send masks the comment by.
		GlobalResourceLoader.LoadResourceTables(GlobalResources.GLOBAL_RESOURCES, p => { });
		if (GameSystemBase.uiRoot == null)
		{
			GameSystemBase.uiRoot = new UnityEngine.GameObject("UI Root").AddComponent<UIRoot>();
		}
		foreach (OkWindowExec earlier in UnityEngine.Object.FindObjectsOfType<OkWindowExec>())
		{
			UnityEngine.Object.DestroyImmediate(earlier.gameObject);
		}
		ServerApiResult? made = null, posted = null;
		CommonApi.MakeGuildStart(r => made = r, "Heralds", 100);
		RunUntil(() => made != null);
		CommonApi.GuildMessagePostStart(r => posted = r, "First");
		RunUntil(() => posted != null);
		// GuildInfoExec's board: its list loads, then the comment button's keyboard sends a second post.
		GuildBulletinBoardWindow window = GuildBulletinBoardWindow.Create(c => { });
		RunUntil(() => window.GetComponentsInChildren<BulletinBoradLogBar>().Length == 1);
		window.OnChildClick(window.transform.Find("CommentButton").gameObject);
		Assert.True(UnityEngine.TouchScreenKeyboard.Type("Meet at noon"));
		RunUntil(() => window.GetComponentsInChildren<BulletinBoradLogBar>().Length == 2 || UnityEngine.Object.FindObjectOfType<OkWindowExec>() != null);
		// The accepted post reloads the board, and no "could not be posted" window shows.
		Assert.Null(UnityEngine.Object.FindObjectOfType<OkWindowExec>());
		Assert.Equal(2, window.GetComponentsInChildren<BulletinBoradLogBar>().Length);
		UnityEngine.Object.DestroyImmediate(window.gameObject);
	}

	[Fact]
	public void PotionsGivenToTheGuildPayForTwoSkillsAndNoThirdAndTheFirstRaisesItsRank()
	{
		ServerApiResult? made = null;
		CommonApi.MakeGuildStart(r => made = r, "Donors", 100);
		RunUntil(() => made != null);
		// Rank 2 asks for skill 1 (GuildLevelUpInfoExec leaves the button off; GuildLevelUpExec shows the refusal).
		ServerApiResult? early = null;
		CommonApi.GuildLevelUpStart(r => early = (ServerApiResult)r);
		RunUntil(() => early != null);
		GivePotions();
		ServerApiResult?[] learnt = new ServerApiResult?[3];
		int[] skills = { 1, 2, 4 };
		for (int i = 0; i < skills.Length; i++)
		{
			int at = i;
			CommonApi.LerningGuildSkillStart(r => learnt[at] = r, skills[i]);
			RunUntil(() => learnt[at] != null);
		}
		ServerApiResult? check = null;
		CommonApi.GuildLevelUpCheckStart((r, conditions) => check = r);
		RunUntil(() => check != null);
		ServerApiResult? raised = null;
		CommonApi.GuildLevelUpStart(r => raised = (ServerApiResult)r);
		RunUntil(() => raised != null);
		GuildInfo? info = null;
		CommonApi.GetGuildInfoStart((g, m) => info = g);
		RunUntil(() => info != null);
		Assert.Equal(new ServerApiResult?[] { ServerApiResult.Success, ServerApiResult.Success, ServerApiResult.Error }, learnt);
		Assert.Equal(ServerApiResult.Error, early);
		Assert.Equal(ServerApiResult.GUILD_LEVELUP_SUCCESS, check);
		Assert.Equal(ServerApiResult.Success, raised);
		Assert.Equal(2, info.Value.lv);
		// GuildSkillMenu reads these levels and the points left.
		Assert.Equal(1, info.Value.ability_power_lv);
		Assert.Equal(1, info.Value.ability_men_lv);
		Assert.Equal(0, info.Value.deliveryPoint);
	}

	[Fact]
	public void AnActiveSkillsUseTakesItsPointsAndGivesTheMembersItsBuffAndIsRefusedWithThePointsShort()
	{
		ServerApiResult? made = null;
		CommonApi.MakeGuildStart(r => made = r, "Fortunes", 100);
		RunUntil(() => made != null);
		GivePotions();
		ServerApiResult? learnt = null;
		CommonApi.LerningGuildSkillStart(r => learnt = r, 6);
		RunUntil(() => learnt != null);
		// GuildSkillDetail.UseSkillTask: 100 points left of 200, the use asks for 150; more potions bought and given, then 200.
		ServerApiResult?[] used = new ServerApiResult?[2];
		CommonApi.GuildSkillUseStart(r => used[0] = r, 6);
		RunUntil(() => used[0] != null);
		ServerApiResult? bought = null;
		CommonApi.BuyItemStart(r => bought = r, 2001, 5);
		RunUntil(() => bought != null);
		GivePotions();
		CommonApi.GuildSkillUseStart(r => used[1] = r, 6);
		RunUntil(() => used[1] != null);
		GuildInfo? info = null;
		CommonApi.GetGuildInfoStart((g, m) => info = g);
		RunUntil(() => info != null);
		GuildSkillInfo[] skills = null;
		CommonApi.GuildSkillListStart(list => skills = list);
		RunUntil(() => skills != null);
		BuffExListResponsePacket buffs = null;
		NetManager.inst.ExchangePacket<BuffExListResponsePacket>(r => buffs = r, new BuffExListRequestPacket());
		RunUntil(() => buffs != null);
		Assert.Equal(new ServerApiResult?[] { ServerApiResult.Error, ServerApiResult.Success }, used);
		Assert.Equal(50, info.Value.deliveryPoint);
		// GuildSkillBar shows the effect's minutes left; MyPagestatusEffectWindow lists the buff (the skill's effect_value).
		Assert.InRange((Assert.Single(skills).enable_time - DateTime.Now).TotalSeconds, 1790, 1800);
		Assert.Equal(902, Assert.Single(buffs.BuffEx).id);
	}

	/// <summary>Gives the guild the bag's potions, as the point shop sells for it (ShopSellConfirmWindow.SendSellItem): the payment list, then the sale.</summary>
	private static void GivePotions()
	{
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		ServerApiResult? paying = null;
		CommonApi.PaymentListGuildStart(r => paying = r, new[] { new GuildPaymentListRequest.ListInfo(-1, 0) });
		RunUntil(() => paying != null);
		InventoryListResponsePacket.Bag[] potions = Array.FindAll(bag.inBag, b => b.itemNo == 2001 || b.itemNo == 2002);
		SellSomeItemsResponsePacket sold = null;
		CommonApi.SelSomeItemsStart(r => sold = r, Array.ConvertAll(potions, b => b.itemUniqueNo), Array.ConvertAll(potions, b => b.itemCount));
		RunUntil(() => sold != null);
	}

	/// <summary>A guild made, raised to the rank the room asks (potions given for skill 1) and its room founded.</summary>
	private static void FoundRoom(string name)
	{
		ServerApiResult? made = null;
		CommonApi.MakeGuildStart(r => made = r, name, 100);
		RunUntil(() => made != null);
		GivePotions();
		ServerApiResult? learnt = null;
		CommonApi.LerningGuildSkillStart(r => learnt = r, 1);
		RunUntil(() => learnt != null);
		ServerApiResult? raised = null;
		CommonApi.GuildLevelUpStart(r => raised = (ServerApiResult)r);
		RunUntil(() => raised != null);
		CommonApi.GuildRoomOpenStart();
	}

	/// <summary>
	/// A piece made in the founded room's crafting slot (FurnitureCreateManager's request: the Tables category for 10 GP),
	/// taken once done (FurnitureTakeManager) and listed by the housing's store (GarageFurnitureManager).
	/// </summary>
	private static GuildRoom.Furniture[] MadePiece()
	{
		LoadSystemData();
		GlobalResourceLoader.LoadResourceTables(GlobalResources.GLOBAL_RESOURCES, p => { });
		FoundRoom("Builders");
		// Its stone and wood: the rented farm's ore vein and tree worked into the room (MiningManager, not to the bag), the
		// farm's day and the piece paid with potions bought at the peddler.
		ServerApiResult? bought = null;
		CommonApi.BuyItemStart(r => bought = r, 2001, 5);
		RunUntil(() => bought != null);
		GivePotions();
		ServerApiResult? rented = null;
		CommonApi.GuildRoomFacilityRental(r => rented = r, 0, 2, 1, true);
		RunUntil(() => rented != null);
		foreach (Farm_Kind kind in new[] { Farm_Kind.Mine, Farm_Kind.Tree })
		{
			GuildRoomFarmHarvestResponsePacket grown = null;
			CommonApi.GuildRoomFarmPlantHarvest(r => grown = r, 2, (int)kind, 0);
			RunUntil(() => grown != null);
			ServerApiResult? taken = null;
			CommonApi.GuildRoomFarmPlantHarvestGain(r => taken = r, 2, (int)kind, 0, 0, true, false, 1);
			RunUntil(() => taken != null);
		}
		ServerApiResult? created = null;
		CommonApi.GuildRoomHouseCreate(r => created = r, 0, 1, 10, 0, false);
		RunUntil(() => created != null);
		System.Threading.Thread.Sleep(10000);
		CommonApi.GuildRoomTakeFurniture(0);
		GuildRoom.GarageFurnitureManager store = new GuildRoom.GarageFurnitureManager();
		bool listed = false;
		store.UpdateFurniture(() => listed = true);
		RunUntil(() => listed);
		Assert.Equal(ServerApiResult.Success, created);
		return store.furnitures;
	}

	[Fact]
	public void AGuildRoomPieceMadeInItsSlotIsTakenIntoTheHousingsStore()
	{
		Assert.Equal(4001, Assert.Single(MadePiece()).id);
	}

	[Fact]
	public void AGuildPieceSoldLeavesTheStoreAndItsSaleGpGoToTheGuild()
	{
		// The housing window's sale (FilterSortFurnitureSaleWindow's manager) of the made piece; the sale window's store
		// (GarageFurnitureManager) and GP (GuildDataManager) read again after it.
		GuildRoom.Furniture[] pieces = MadePiece();
		GuildRoom.GuildDataManager guild = new GuildRoom.GuildDataManager();
		GuildRoom.GuildInfo before = null, after = null;
		guild.GetGuildInfo(i => before = i);
		RunUntil(() => before != null);
		ServerApiResult? sold = null;
		new GuildRoom.FurnitureSaleManager(net) { furnitures = pieces }.Sell(r => sold = r);
		RunUntil(() => sold != null);
		GuildRoom.GarageFurnitureManager store = new GuildRoom.GarageFurnitureManager();
		bool listed = false;
		store.UpdateFurniture(() => listed = true);
		RunUntil(() => listed);
		guild.GetGuildInfo(i => after = i);
		RunUntil(() => after != null);
		Assert.Empty(store.furnitures);
		Assert.Equal(before.gp + 10, after.gp);
	}

	[Fact]
	public void AGuildPieceSoldAgainFromAListReadBeforeItsSaleIsReportedAsFailed()
	{
		// Two sale windows (FurnitureSaleWindow) listed the same made piece; the second sells it after the first did: the
		// store has it no more, and the window is to say the sale failed.
		GuildRoom.Furniture[] pieces = MadePiece();
		ServerApiResult? first = null, again = null;
		new GuildRoom.FurnitureSaleManager(net) { furnitures = pieces }.Sell(r => first = r);
		RunUntil(() => first != null);
		new GuildRoom.FurnitureSaleManager(net) { furnitures = pieces }.Sell(r => again = r);
		RunUntil(() => again != null);
		Assert.Equal(ServerApiResult.Success, first);
		Assert.Equal(ServerApiResult.Error, again);
	}

	[Fact]
	public void APieceSavedInTheGuildRoomsLayoutIsPlacedThereOnTheNextEntry()
	{
		// The layout map's start (LayoutMapInTask), the piece placed at 3,4 (its block in the grid world, as
		// FurnitureMoveManager adds it) and saved in the new house (PublishManager), the way back's end of the edit
		// (GoGuildRoomManager); the room's entry reads it (GuildRoomInTask's placement).
		GuildRoom.Furniture piece = MadePiece()[0];
		ServerApiResult? started = null, saved = null, ended = null;
		CommonApi.GuildRoomHouseLayoutStart(r => started = r, true);
		RunUntil(() => started != null);
		GuildRoomEdit.EditManager edit = GuildRoomEdit.EditManager.Create();
		GridWorld world = new GridWorld();
		edit.converter = new Grid3DConverter { grid_world = world };
		edit.PlacementFloorFurniture(() => { }, new GuildRoomEdit.FloorPlaceInfo { furniture = piece, placement_x = 3, placement_z = 4 });
		world.AddBlock(piece.uid, new GridBlock(1, 1, 3, 4));
		// The members' notice that the room opened shows over the HUD, which these tests have not: it is dropped, as it
		// would block the command answers after it (the save's floor-block clearing).
		typeof(NetManager).GetMethod("ClearResponsePacket", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(net, null);
		new GuildRoomEdit.PublishManager(edit, edit, world).Publish(r => saved = r);
		RunUntil(() => saved != null);
		CommonApi.GuildRoomHouseLayoutStart(r => ended = r, false);
		RunUntil(() => ended != null);
		GuildRoomEdit.PlacementData placed = null;
		new GuildRoomEdit.PlacementFurnitureManager(new GuildRoomEdit.DefaultPatternManager()).GetPlacementFurniture(d => placed = d);
		RunUntil(() => placed != null);
		GuildRoomEdit.FloorPlaceInfo floor = Assert.Single(placed.floors);
		Assert.Equal(piece.uid, floor.furniture.uid);
		Assert.Equal((3, 4), (floor.placement_x, floor.placement_z));
	}

	[Fact]
	public void TheRentedFarmIsEnteredAndAPlotSownOnceGivesItsCropWhenRipe()
	{
		FoundRoom("Farmers");
		// The steward's rental window rents the farm into section 0 for a day (RentalManager), once the room is open.
		ServerApiResult? rented = null;
		CommonApi.GuildRoomFacilityRental(r => rented = r, 0, 2, 1, true);
		RunUntil(() => rented != null);
		// GoFarmManager: the entry's room and plots, then the seed window's purchase sown (PlantManager) twice on one plot.
		long room = 0;
		GuildRoomSectionInfo section = null;
		CommonApi.GuildRoomFacilityEntry((r, uid, plots, s) => { room = uid; section = s; }, 0);
		RunUntil(() => section != null);
		ServerApiResult?[] sown = new ServerApiResult?[2];
		for (int i = 0; i < sown.Length; i++)
		{
			int at = i;
			CommonApi.GuildRoomFarmPlantSeed(r => sown[at] = r, 2, (int)Farm_Kind.Farm, 0, 3001, 0);
			RunUntil(() => sown[at] != null);
		}
		GuildRoomFarmSingleGetResponsePacket plot = null;
		CommonApi.GuildRoomFarmSingleGet(r => plot = r, 2, (int)Farm_Kind.Farm, 0);
		RunUntil(() => plot != null);
		// HarvestManager: the plot's crop (refused until ripe, the seed row's time), taken into the bag, then the plot cleared.
		GuildRoomFarmHarvestResponsePacket early = null, crop = null;
		CommonApi.GuildRoomFarmPlantHarvest(r => early = r, 2, (int)Farm_Kind.Farm, 0);
		RunUntil(() => early != null);
		System.Threading.Thread.Sleep(plot.info.time_left * 1000);
		CommonApi.GuildRoomFarmPlantHarvest(r => crop = r, 2, (int)Farm_Kind.Farm, 0);
		RunUntil(() => crop != null);
		ServerApiResult? gained = null, cleared = null;
		CommonApi.GuildRoomFarmPlantHarvestGain(r => gained = r, 2, (int)Farm_Kind.Farm, 0, 0, true, true, 3);
		RunUntil(() => gained != null);
		CommonApi.GuildRoomFarmHarvestClear(r => cleared = r, 2, (int)Farm_Kind.Farm, 0);
		RunUntil(() => cleared != null);
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		// MiningManager: an ore vein not yet worked stands grown (its seed row's crop).
		GuildRoomFarmHarvestResponsePacket ore = null;
		CommonApi.GuildRoomFarmPlantHarvest(r => ore = r, 2, (int)Farm_Kind.Mine, 0);
		RunUntil(() => ore != null);
		Assert.Equal(ServerApiResult.Success, rented);
		Assert.NotEqual(0, room);
		Assert.Equal(2, section.section_count_field);
		Assert.Equal(new ServerApiResult?[] { ServerApiResult.Success, ServerApiResult.Error }, sown);
		Assert.Equal(3001, plot.info.seed_item_id);
		Assert.Equal(ServerApiResult.Error, early.result);
		GuildRoomHarvestInfo wheat = Assert.Single(crop.harvest_info);
		Assert.Equal((3002, 3), (wheat.item_id, wheat.item_count));
		Assert.Equal(3, Array.Find(bag.inBag, b => b.itemNo == 3002).itemCount);
		Assert.Equal(ServerApiResult.Success, cleared);
		Assert.Equal(2022, Assert.Single(ore.harvest_info).item_id);
	}

	[Fact]
	public void AGuardianTheLeaderEmploysIsListedWithItsMonster()
	{
		ServerApiResult? made = null;
		CommonApi.MakeGuildStart(r => made = r, "Wardens", 100);
		RunUntil(() => made != null);
		GuardianGetData? employed = null;
		CommonApi.GuildGuardianGet(d => employed = d, 1);
		RunUntil(() => employed != null);
		// A new guild has no points: the level up (GuildGuardianRaiseLvUpWindow) is refused, the guardian keeps its exp.
		ServerApiResult? raised = null;
		CommonApi.GuildGuardianLvUp(r => raised = r, 1);
		RunUntil(() => raised != null);
		GuardianData[] held = null;
		CommonApi.GuildGuardianGetInfo(list => held = list);
		RunUntil(() => held != null);
		Assert.Equal(ServerApiResult.Success, employed.Value.result);
		Assert.NotEqual(0, employed.Value.mob_no);
		Assert.Equal(employed.Value.mob_no, Assert.Single(held).mob_no);
		Assert.Equal(ServerApiResult.Error, raised);
		Assert.Equal(0, held[0].exp);
	}

	[Fact]
	public void AGuardianAskingForItemsIsEmployedOnceTheyAreDelivered()
	{
		ServerApiResult? made = null;
		CommonApi.MakeGuildStart(r => made = r, "Keepers", 100);
		RunUntil(() => made != null);
		// Guardian 2 asks for 3 of each potion (GuildGuardianDeliverWindow sends one request an item).
		GuardianGetData? early = null;
		CommonApi.GuildGuardianGet(d => early = d, 2);
		RunUntil(() => early != null);
		ServerApiResult? delivered = null;
		CommonApi.GuildGuardianDelive(r => delivered = r, 2, "2001:2002", "3:3", 0, true);
		RunUntil(() => delivered != null);
		GuardianDeliveData[] held = null;
		CommonApi.GuildGuardianGetDelive(d => held = d);
		RunUntil(() => held != null);
		GuardianGetData? employed = null;
		CommonApi.GuildGuardianGet(d => employed = d, 2);
		RunUntil(() => employed != null);
		Assert.Equal(ServerApiResult.Error, early.Value.result);
		Assert.Equal(ServerApiResult.Success, delivered);
		Assert.Equal(new[] { 3, 3 }, Array.ConvertAll(held, d => d.amout));
		Assert.Equal(ServerApiResult.Success, employed.Value.result);
		Assert.Equal(9002, employed.Value.mob_no);
	}

	[Fact]
	public void AFacilitysDeliveryWindowWithNoItemToDeliverClosesOnTheBackKey()
	{
		LoadSystemData();
		if (GameSystemBase.uiRoot == null)
		{
			GameSystemBase.uiRoot = new UnityEngine.GameObject("UI Root").AddComponent<UIRoot>();
		}
		// The Armoury (type 2), chosen in GuildGuardianFacilitiesWindow: no experience item gives its type, so no bar.
		GuildGuardianDeliverWindow window = GuildGuardianDeliverWindow.Create(GlobalResources.GLOBAL_RESOURCES.guildGuardianFacilityData.find(2), 0);
		RunUntil(() =>
		{
			window.OnBackKey();
			return window == null;
		});
		Assert.True(window == null);
	}
}
