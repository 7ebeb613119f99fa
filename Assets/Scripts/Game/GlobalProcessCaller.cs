using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Function an NPC offers (the NPC master data's funcType): what the NPC opens after its message.
/// For a general NPC the value is also reported to the server when it is talked to.
/// </summary>
public enum FuncType
{
	/// <summary>Talk only: the NPC's message and nothing else.</summary>
	None = 0,
	/// <summary>NPC shop: buy the goods of the NPC's shop numbers, sell from the bag.</summary>
	Shop = 1,
	Warehouse = 2,
	GoldWarehouse = 3,
	AvatarWarehouse = 4,
	Creation = 5,
	Upgrade = 6,
	JobChange = 7,
	Reincarnation = 8,
	HairSalon = 9,
	Pet = 10,
	Quest = 11,
	Guild = 12,
	GuildBoard = 13,
	GuildGuardian = 14,
	Transporter = 15,
	Campaign = 16,
	PvRoom = 17,
	PvRanking = 18,
	InspectionRanking = 19,
	OfficialPv = 20,
	League = 21,
	TechBattle = 22,
	PvPPreset = 23,
	Siege = 24,
	Defense = 25,
	TotalPointRanking = 26,
	Dungeon = 27,
	RescueBoard = 28,
	StreetStall = 29,
	CrystalCase = 30,
	ElementCase = 31,
	RecyclePoint = 32,
	WvWConsole = 33,
	/// <summary>My room: enter one's own room or a friend's (MyRoomEnter).</summary>
	MyRoomEnter = 34,
	/// <summary>My room housing menu: room settings and furniture (MyRoom).</summary>
	MyRoom = 35,
	/// <summary>Guild room facilities: rental, furniture and crafting (GuildRoom).</summary>
	GuildRoom = 36,
	/// <summary>Item exchange of the NPC's shop number.</summary>
	ItemExchange = 37,
	/// <summary>The guild room's farm plots, fishing, mining and felling.</summary>
	GuildFarm = 38,
	GuildFishing = 39,
	GuildMining = 40,
	GuildFelling = 41,
	/// <summary>Second job master: unlocks the first job for its second jobs, then lists them (the NPC's texts by number).</summary>
	SecondJobChange = 42,
	/// <summary>Third job master: the second job's third jobs, from the third job's level on.</summary>
	ThirdJobChange = 43,
	/// <summary>A challenge dungeon's reward chest: the reward of the floor the chest stands for (its GeneralValue).</summary>
	ChallengeRewardBox = 44,
	/// <summary>A won user raid's reward NPC: the raid's reward (its userRaidUID).</summary>
	UserRaidReward = 45,
	/// <summary>World war: build an installation weapon at the NPC's object (its npcNo is the object id).</summary>
	WvWBuildWeapon = 46,
	/// <summary>The guild garage: the bag's items deposited to the guild's garage, and the garage's drawn (GuildGarageManager).</summary>
	GuildGarage = 47,
}

/// <summary>
/// Flag shared by the field's popups: set while one NPC's dialog or facility window is open, so
/// that taps on other NPCs are ignored until it closes.
/// </summary>
public static class ExtensionPopManager
{
	public static bool overlayPopup;
}

/// <summary>
/// Runs what the field calls on a user operation: the work that must be done before a tapped NPC
/// is handled, and the NPC's message followed by the window or manager of its function (shops,
/// warehouses, crafting, job change, guild, PvP, dungeons...).
/// </summary>
public static class GlobalProcessCaller
{
	/// <summary>
	/// Brings the field to a state where a user operation may open a window: a message window
	/// still on screen is closed and the open shortcut menus are cancelled, so that nothing stays
	/// over the UI the operation opens.
	/// </summary>
	public static IEnumerator BeforeUserOperationTask()
	{
		if (UGUI.PagedMessageWindow.IsCreated())
		{
			UGUI.PagedMessageWindow.DestroyWindow();
			// Destroy takes effect at the end of the frame.
			yield return null;
		}
		if (ShortCutManager.m_inst != null)
		{
			ShortCutManager.m_inst.AllButtonCancel();
		}
	}

	/// <summary>
	/// Shows the NPC's message (when it has one) and waits for the player to close it, then
	/// opens the NPC's function and waits until its window is closed. The popup flag and the
	/// invalid play the tap set are cleared at the end, so the next NPC can be talked to.
	/// </summary>
	public static IEnumerator NPCMessageTask(string message, NPCElement npcElement, GameObject npcObject)
	{
		try
		{
			if (!string.IsNullOrEmpty(message))
			{
				UGUI.PagedMessageWindow window = UGUI.PagedMessageWindow.Create(null, 0f);
				window.SetMessageInfo(message, npcElement.name);
				while (window != null)
				{
					yield return null;
				}
			}
			// A talk-only NPC (FuncType.None) opens nothing.
			IEnumerator function = ExecFunctionTask(npcElement, npcObject);
			while (function.MoveNext())
			{
				yield return function.Current;
			}
		}
		finally
		{
			ExtensionPopManager.overlayPopup = false;
			// The tap marked play invalid and hid the HUD (NPCController.ExecNPCTapTask): both come back once the NPC's window is closed.
			SceneManager.invalidGamePlay = false;
			UIManager.MainUIVisible = true;
		}
	}

	private static IEnumerator ExecFunctionTask(NPCElement npc, GameObject npcObject)
	{
		switch ((FuncType)npc.funcType)
		{
		case FuncType.Shop:
			yield return WaitClose(ShopWindowManager.Create(npc));
			break;
		case FuncType.Warehouse:
			yield return WaitClose(WarehouseWindowManager.Create());
			break;
		case FuncType.GoldWarehouse:
			yield return WaitClose(GoldWarehouse.Control.GoldWarehouseTaskSelectController.Create());
			break;
		case FuncType.AvatarWarehouse:
			yield return AvatarWareHouse.AvatarWarehouseManager.Exec();
			break;
		case FuncType.Creation:
			// The NPC's first value, where it has one, names its crafting: an event's number (event 1 adds the weapon-type
			// change) or a kind (CreateWindowManager.CreateType: WEAPON is the custom weapons' and the avatar recycling's).
			yield return WaitClose(npc.value.Length == 0 ? CreateWindowManager.CreateWindowManagerCreate(npc.shopNo)
				: int.TryParse(npc.value[0], out int eventNo) ? CreateWindowManager.CreateWindowManagerCreate(npc.shopNo, eventNo)
				: CreateWindowManager.CreateWindowManagerCreate(Enum.Parse<CreateWindowManager.CreateType>(npc.value[0])));
			break;
		case FuncType.Upgrade:
			yield return WaitClose(CreateMenu<UpgradeUISelectMenu>("UpgradeUISelectMenu"));
			break;
		case FuncType.JobChange:
			yield return WaitClose(JobWindowManager.Create(npc));
			break;
		case FuncType.SecondJobChange:
			SecondJobChangeMenuManager second = CreateClient<SecondJobChangeMenuManager>();
			second.NPCNo = npc.npcNo;
			yield return WaitClose(second);
			break;
		case FuncType.ThirdJobChange:
			ThirdJobChangeMenuManager third = ThirdJobChangeMenuManager.Create();
			third.NPCNo = npc.npcNo;
			yield return WaitClose(third);
			break;
		case FuncType.Reincarnation:
			yield return WaitClose(ReincarnationManager.Create());
			break;
		case FuncType.HairSalon:
			yield return WaitClose(HairSalonManager.Create());
			break;
		case FuncType.Pet:
			yield return WaitClose(PetWindowManager.Create());
			break;
		case FuncType.Quest:
			yield return WaitClose(CreateMenu<QuestNpcMenu>("QuestNpcMenu"));
			break;
		case FuncType.Guild:
			yield return WaitClose(GetGuildManager().GuildNpcMenuCreate());
			break;
		case FuncType.GuildBoard:
			yield return WaitClose(GetGuildManager().GuildBoardMenuCreate());
			break;
		case FuncType.GuildGuardian:
			yield return WaitClose(GuildGuardianWindow.Create(closed => { }));
			break;
		case FuncType.Transporter:
			yield return WaitClose(TransporterNpcMenu.Create(moved => { }, npc.fieldNo, npc.shopNo));
			break;
		case FuncType.Campaign:
			yield return WaitClose(UnitCampaignControl.Create(npc));
			break;
		case FuncType.PvRoom:
			PvRoomWindowManager pvRoom = CreateMenu<PvRoomWindowManager>("PvRoomWindowManager");
			pvRoom.NPCShopNo = npc.shopNo;
			yield return WaitClose(pvRoom);
			break;
		case FuncType.PvRanking:
			yield return WaitClose(PvRankingMenu.Create());
			break;
		case FuncType.InspectionRanking:
			yield return WaitClose(InspectionRanking.InspectionRankingWindow.Create());
			break;
		case FuncType.OfficialPv:
			yield return WaitClose(OfficialPvMenuManager.Create(npc.npcNo, new int[] { npc.shopNo }));
			break;
		case FuncType.League:
			yield return WaitClose(LeagueMenuWindow.Create());
			break;
		case FuncType.TechBattle:
			yield return WaitClose(TechBattleManager.Create(npc));
			break;
		case FuncType.PvPPreset:
			yield return PresetPvP.PvPPresetManager.Exec(npc);
			break;
		case FuncType.Siege:
			yield return WaitClose(SiegeMenuWindowManager.Create(npc.npcNo, SiegeMenuWindow.CreateMode.Home));
			break;
		case FuncType.Defense:
			yield return WaitClose(DefenseAcceptanceMode.Create(npc));
			break;
		case FuncType.TotalPointRanking:
			TotalPointRankingManager ranking = CreateMenu<TotalPointRankingManager>("TotalPointRankingManager");
			ranking.NPCNo = npc.npcNo;
			yield return WaitClose(ranking);
			break;
		case FuncType.Dungeon:
			DungeonSelectMenu dungeon = CreateMenu<DungeonSelectMenu>("menu/DungeonSelect");
			dungeon.npcElement = npc;
			yield return WaitClose(dungeon);
			break;
		case FuncType.RescueBoard:
			yield return WaitDone(done => RescueBoard.Ctrl.RescueBoardController.Create(done));
			break;
		case FuncType.StreetStall:
			yield return WaitClose(StreetStallManager.Create());
			break;
		case FuncType.CrystalCase:
			yield return WaitClose(CrystalCaseManager.CreateNPC(npc.npcNo));
			break;
		case FuncType.ElementCase:
			yield return WaitClose(ElementCaseManager.CreateNPC(npc.npcNo));
			break;
		case FuncType.RecyclePoint:
			yield return RecyclePoint.RecyclePointExec.Exec();
			break;
		case FuncType.WvWConsole:
			yield return WaitClose(WvWConsole.MainWindow2.Create(npc.npcNo));
			break;
		case FuncType.WvWBuildWeapon:
			yield return WvWBuildWeapon.WvWBuildWeaponExec.BuildExec(npc.npcNo);
			break;
		case FuncType.MyRoomEnter:
			yield return WaitDone(done => new MyRoomEnter.UIClient().Start(done));
			break;
		case FuncType.MyRoom:
			yield return WaitDone(done => new MyRoom.UIClient().Start(done));
			break;
		case FuncType.GuildRoom:
			// The client root carries the factory that builds the facility windows.
			GuildRoom.UIClient guildRoom = CreateClient<GuildRoom.UIClient>();
			guildRoom.gameObject.AddComponent<GuildRoom.WindowFactory>();
			yield return WaitClose(guildRoom);
			break;
		case FuncType.ItemExchange:
			yield return WaitDone(done => new ItemExchange.UIClient().Start(done, npc.shopNo));
			break;
		case FuncType.GuildGarage:
			// The manager makes its deposit, drawer and count windows; its close button (AllDelete) destroys it.
			yield return WaitClose(CreateClient<GuildGarageManager>());
			break;
		case FuncType.GuildFarm:
			yield return WaitClose(CreateClient<GuildRoomField.UIClient>());
			break;
		case FuncType.GuildFishing:
			yield return WaitClose(CreateClient<GuildRoomFishing.UIClient>());
			break;
		case FuncType.GuildMining:
			yield return WaitClose(CreateClient<GuildRoomMining.UIClient>());
			break;
		case FuncType.GuildFelling:
			yield return WaitClose(CreateClient<GuildRoomFelling.UIClient>());
			break;
		case FuncType.ChallengeRewardBox:
			yield return ChallengeDungeonRewardManager.inst.CreateRewardWindow(npcObject.GetComponent<NPCController>().GeneralValue);
			break;
		case FuncType.UserRaidReward:
			yield return WaitClose(UserRaidRewardWindow.Create(result => { }, npcObject.GetComponent<NPCController>().userRaidUID));
			break;
		}
	}

	/// <summary>A client that builds its windows itself, on an object of its own under the UI root (as CreateUi finds it).</summary>
	private static T CreateClient<T>() where T : Component
	{
		GameObject client = new GameObject(typeof(T).FullName);
		GameObject root = GameObject.Find(GameConstants.UI_ROOT_PATH) ?? CommonUtilBase.FindUnityGameObject<UIRoot>();
		client.transform.SetParent(root.transform, false);
		return client.AddComponent<T>();
	}

	/// <summary>Starts a client that reports its end through the action, and waits for that.</summary>
	private static IEnumerator WaitDone(Action<Action> start)
	{
		bool done = false;
		start(() => done = true);
		while (!done)
		{
			yield return null;
		}
	}

	/// <summary>Creates the menu prefab of the given path under the UI root.</summary>
	private static T CreateMenu<T>(string path) where T : Component
	{
		return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, path).GetComponent<T>();
	}

	private static GuildManager GetGuildManager()
	{
		if (GuildManager.m_inst == null)
		{
			new GameObject(typeof(GuildManager).Name).AddComponent<GuildManager>();
		}
		return GuildManager.m_inst;
	}

	private static IEnumerator WaitClose(Component component)
	{
		return WaitClose(component != null ? component.gameObject : null);
	}

	/// <summary>Waits until the opened window's object is destroyed (Unity's null check).</summary>
	private static IEnumerator WaitClose(GameObject window)
	{
		while (window != null)
		{
			yield return null;
		}
	}
}
