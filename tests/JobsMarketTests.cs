using System;
using System.Linq;
using Xunit;

// Jobs 36, 42, 43: quests, the street stall and player-to-player trade (the paid shop, 41: HudTests).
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
	public void GoodsPutOnTheStallAreListedAndTheirOwnerCannotBuyThem()
	{
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		InventoryListResponsePacket.Bag item = bag.inBag[0];
		ServerApiResult? uploaded = null;
		CommonApi.AuctionUploadStart(r => uploaded = r, false, item.itemUniqueNo, 1, 30, null, null, "", null);
		RunUntil(() => uploaded != null);
		AuctionDisplayInfo[] goods = null;
		CommonApi.AuctionDisplayListRecentStart((list, finished) => goods = list, 10, 0, 0, 0, false, false);
		RunUntil(() => goods != null);
		ItemInfoWeaponResponsePacket detail = null;
		CommonUtilBase.StartCoroutine(CommonUtil.GetAuctionWeaponUniqueInfo(goods[0].item_uid, (long)goods[0].display_no, (uid, packet) => detail = packet));
		RunUntil(() => detail != null);
		ServerApiResult? bought = null;
		CommonApi.AuctionBuyStart(r => bought = r, goods[0].display_no, 1, false, "");
		RunUntil(() => bought != null);
		// The owner's withdrawal gives back the piece listed, not a fresh one of its item.
		ServerApiResult? withdrawn = null;
		CommonApi.AuctionBuyStart(r => withdrawn = r, goods[0].display_no, -1, false, "");
		bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);

		Assert.Equal(ServerApiResult.Success, uploaded);
		Assert.Equal(item.itemNo, Assert.Single(goods).item_no);
		// The goods' detail is the item as the bag held it (the starting sword), not its unique number alone.
		Assert.Equal(item.itemNo, detail.no);
		Assert.Equal(ServerApiResult.Error, bought);
		Assert.Equal(ServerApiResult.Success, withdrawn);
		Assert.Contains(bag.inBag, b => b.itemUniqueNo == item.itemUniqueNo);
	}

	[Fact]
	public void AnAnsweredTradeOfferIsExchangedAndTheReceivedWeaponNamedFromTheWebsBag()
	{
		// Vet offers an item; the answer brings 50 money and Vet's sword, its type changed, which the download hands back
		// to Vet's bag, where the trade windows' weapon type lookup (the web's inventory list) finds it.
		GlobalResourceLoader.LoadResourceTables(GlobalResources.GLOBAL_RESOURCES, p => { });
		Veteran();
		GameServer.LocalWebServer web = new GameServer.LocalWebServer();
		JoinWeb(web, server);
		int port = FreePort();
		web.Start(port, GameServer.LocalWebServer.FindServerFolder());
		ServerInfo kept = ServerInfo.currentServerInfo;
		ServerInfo.currentServerInfo = new ServerInfo { domain = "http://127.0.0.1:" + port + "/" };
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		InventoryListResponsePacket.Bag item = bag.inBag[2], sword = Array.Find(bag.inBag, b => b.itemNo == 1001);
		ServerApiResult? changed = null;
		CommonApi.ChangeUnevenTypeStart(r => changed = r, sword.itemUniqueNo, UnevenType.MAGICAL);
		RunUntil(() => changed != null);
		ServerApiResult? offered = null;
		CommonApi.TradeFirstUploadStart(r => offered = r, 2, false, 0, new[] { new MinimumItemInfo { item_uid = item.itemUniqueNo, item_no = item.itemNo, item_amount = 1 } });
		RunUntil(() => offered != null);
		TradeListResponse.TradeDisplayInfo[] mine = null;
		CommonApi.TradeListStart((list, more) => mine = list, TradeListRequest.ListType.Send, null);
		RunUntil(() => mine != null);
		ServerApiResult? answered = null;
		CommonApi.TradeResponseUploadStart(r => answered = r, mine[0].display_no, false, 50, new[] { new MinimumItemInfo { item_uid = sword.itemUniqueNo, item_no = sword.itemNo, item_amount = 1 } });
		RunUntil(() => answered != null);
		// The trade windows take the offered weapon's type (their bar's uneven_reduce) from the web's lookup of the item the
		// trade holds.
		ItemInfoWeaponResponsePacket offeredWeapon = null;
		net.StartCoroutine(CommonUtil.GetWeaponUniqueInfoInAuction(sword.itemUniqueNo, 0L, (uid, res) => offeredWeapon = res));
		RunUntil(() => offeredWeapon != null);
		TradeListResponse.TradeDisplayInfo? answer = null;
		net.StartCoroutine(TradeMenuWindow.GetRequestTradeInfo(r => answer = r, mine[0].display_no));
		RunUntil(() => answer != null);
		ServerApiResult? exchanged = null, downloaded = null;
		CommonApi.TradeExchangeStart(r => exchanged = r, mine[0].display_no, answer.Value.display_no);
		RunUntil(() => exchanged != null);
		CommonApi.TradeDownloaddStart(r => downloaded = r, mine[0].display_no, answer.Value.display_no, false);
		RunUntil(() => downloaded != null);
		bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		string type = null;
		net.StartCoroutine(CommonUtil.GetWeaponType(t => type = t, Array.Find(bag.inBag, b => b.itemNo == 1001).itemUniqueNo, true));
		RunUntil(() => type != null);
		ServerInfo.currentServerInfo = kept;
		web.Stop();

		Assert.Equal(50, answer.Value.money);
		Assert.Equal(ServerApiResult.Success, exchanged);
		Assert.Equal(ServerApiResult.Success, downloaded);
		Assert.Equal((int)UnevenType.MAGICAL, offeredWeapon.weapon_type);
		Assert.Equal(GlobalResources.GLOBAL_RESOURCES.wepTypeData.GetWeaponTypeElementUneven((long)UnevenType.MAGICAL).name, type);
	}
}

// Job 43, the answering side: its answered offer's readiness window (TradeReceiveStateWindow's Step3) lists the answer,
// and its stop takes the answer back and refuses the offer.
[Collection(StartField.Name)]
public class TradeReadinessTests
{
	public TradeReadinessTests(StartField field)
	{
		Assert.True(field.entered);
	}

	[Fact]
	public void TheReadinessWindowsStopTakesTheAnswerBackAndTheOfferCanNoLongerBeExchanged()
	{
		// A veteran (Vetra, on its own connection) offers an item and 100 money; the field's player answers two potions
		// and 50 money, then stops the trade from the readiness window (Stop, Yes, the result's OK).
		TcpSocketWrapper vet = ServerFixture.OtherPlayerInField("Vetra", out int vetra);
		InventoryListResponsePacket.Bag offered = ServerFixture.Exchange<InventoryListResponsePacket>(vet, new InventoryListRequestPacket()).inBag[1];
		ServerFixture.Exchange<TradeUploadResponse>(vet, new TradeUploadRequest(0L, PlayerController.inst.fieldPlayer.playerNo, false, 100,
			new[] { new MinimumItemInfo { item_uid = offered.itemUniqueNo, item_no = offered.itemNo, item_amount = 1 } }, null));
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		StartField.RunUntil(() => bag != null);
		InventoryListResponsePacket.Bag potion = Array.Find(bag.inBag, b => b.itemCount > 2);
		TradeListResponse.TradeDisplayInfo[] offers = null;
		CommonApi.TradeListStart((list, more) => offers = list, TradeListRequest.ListType.Received, null);
		StartField.RunUntil(() => offers != null);
		TradeListResponse.TradeDisplayInfo offer = Assert.Single(offers);
		ServerApiResult? answered = null;
		CommonApi.TradeResponseUploadStart(r => answered = r, offer.display_no, false, 50, new[] { new MinimumItemInfo { item_uid = potion.itemUniqueNo, item_no = potion.itemNo, item_amount = 2 } });
		StartField.RunUntil(() => answered != null);
		TradeListResponse.TradeDisplayInfo? answer = null;
		NetManager.inst.StartCoroutine(TradeMenuWindow.GetRequestTradeInfo(r => answer = r, offer.display_no));
		StartField.RunUntil(() => answer != null);
		GameConstants.WindowResult? result = null;
		TradeReadinessWindow window = TradeReadinessWindow.Create(r => result = r, offer, answer.Value, "Vetra", vetra);
		TradeItemBar listed = window.transform.Find("ItemBar1").GetComponent<TradeItemBar>();
		StartField.RunUntil(() => listed.Bag.HasValue);
		StartField.Touch(window.transform.Find("1262118007").gameObject, 5);
		YesNoExec confirm = null;
		StartField.RunUntil(() => (confirm = UnityEngine.Object.FindObjectOfType<YesNoExec>()) != null);
		confirm.OnChildClick(confirm.transform.Find("YesButton").gameObject);
		TradeResultWindow done = null;
		StartField.RunUntil(() => (done = UnityEngine.Object.FindObjectOfType<TradeResultWindow>()) != null);
		UnityEngine.GameObject ok = new UnityEngine.GameObject("OK");
		done.OnChildClick(ok);
		StartField.RunUntil(() => result != null);
		UnityEngine.Object.DestroyImmediate(ok);
		InventoryListResponsePacket after = null;
		CommonApi.GetInventoryItemListStart(r => after = r);
		StartField.RunUntil(() => after != null);
		TradeExchangeResponse exchanged = ServerFixture.Exchange<TradeExchangeResponse>(vet, new TradeExchangeRequest(offer.display_no, answer.Value.display_no));
		vet.Close();

		Assert.Equal(potion.itemNo, listed.Bag.Value.itemNo);
		Assert.Equal(2, listed.SelectItemCount);
		Assert.Equal(GameConstants.WindowResult.Ok, result);
		Assert.Equal(Held(bag, potion.itemNo), Held(after, potion.itemNo));
		Assert.Equal(ServerApiResult.Error, exchanged.result);
	}

	static int Held(InventoryListResponsePacket bag, int itemNo)
	{
		return Array.FindAll(bag.inBag, b => b.itemNo == itemNo).Sum(b => b.itemCount);
	}
}

// Job 42, the seller's side in the stall's windows: the price input window (StStallInputWindow).
[Collection(StartField.Name)]
public class StallPriceInputTests
{
	public StallPriceInputTests(StartField field)
	{
		Assert.True(field.entered);
	}

	[Fact]
	public void APriceRetypedWithALetterTurnsTheSellButtonOffAgain()
	{
		// A price is typed and submitted (the sell button comes on), then retyped with a letter: the field is cleared,
		// and the sell button must go off with it, or OK would list the goods at the price no longer shown.
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		StartField.RunUntil(() => bag != null);
		StreetStallManager manager = OpenStall();
		manager.ChangeSellInput(false, bag.inBag[0]);
		StStallInputWindow window = UnityEngine.Object.FindObjectOfType<StStallInputWindow>();
		UIInput price = window.transform.Find("InputButton").GetComponent<UIInput>();
		UnityEngine.BoxCollider sell = window.transform.Find("OKButton").GetComponent<UnityEngine.BoxCollider>();
		price.text = "30";
		price.Submit();
		bool onForAPrice = sell.enabled;
		price.text = "3a";
		price.Submit();
		bool onAfterALetter = sell.enabled;
		manager.AllClose();
		StartField.RunUntil(() => StreetStallManager.inst == null);

		Assert.True(onForAPrice);
		Assert.Equal("", price.text);
		Assert.False(onAfterALetter);
	}

	/// <summary>Opens the stall as its crier does, once its first window shows.</summary>
	static StreetStallManager OpenStall()
	{
		StreetStallManager manager = StreetStallManager.Create();
		StartField.RunUntil(() => UnityEngine.Object.FindObjectOfType<StStallSelectWindow>() != null || UnityEngine.Object.FindObjectOfType<StStallSellCheckWindow>() != null);
		return manager;
	}

	// Armour chosen to sell while a top is worn: the price input compares it with the worn top, not with nothing.
	[Fact]
	public void ArmourChosenToSellIsComparedWithTheWornTop()
	{
		// A Leather Vest (put on, a top) and a Chain Mail (a top the stall takes) bought.
		foreach (int itemNo in new[] { 1002, 1005 })
		{
			JobsWarehouseTests.Buy(itemNo, 1);
		}
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		StartField.RunUntil(() => bag != null);
		long vest = Array.FindLast(bag.inBag, b => b.itemNo == 1002).itemUniqueNo;
		EquipPutOnResponsePacket worn = null;
		NetManager.inst.ExchangePacket<EquipPutOnResponsePacket>(r => worn = r, new EquipPutOnRequestPacket(vest, 0, false));
		StartField.RunUntil(() => worn != null);
		JobsWarehouseTests.LoadCharacterList();
		StreetStallManager manager = OpenStall();
		manager.ChangeSellSelect(true);
		StStallSellSelectWindow select = UnityEngine.Object.FindObjectOfType<StStallSellSelectWindow>();
		System.Reflection.BindingFlags own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		Func<ItemBarBase> mail = () => ((System.Collections.Generic.List<ItemBarBase>)typeof(StStallSellSelectWindow).GetField("m_ItemBarList", own).GetValue(select))
			.Find(b => b.gameObject.activeSelf && b.ItemInfo.itemNo == 1005);
		StartField.RunUntil(() => ConnectingDialogBase.Inst == null && mail() != null);

		typeof(StStallSellSelectWindow).GetMethod("PushItemBar", own).Invoke(select, new object[] { mail().gameObject });

		int compared = manager.m_CompareItem;
		manager.AllClose();
		StartField.RunUntil(() => StreetStallManager.inst == null);
		EquipTakeOffResponsePacket off = null;
		NetManager.inst.ExchangePacket<EquipTakeOffResponsePacket>(r => off = r, new EquipTakeOffRequestPacket(vest));
		StartField.RunUntil(() => off != null);
		Assert.Equal(1002, compared);
	}

	// The sell input's market check of a Chain Mail on the stall: the search page lists it.
	[Fact]
	public void TheMarketCheckListsTheGoodsOfTheItemChecked()
	{
		JobsWarehouseTests.Buy(1005, 1);
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		StartField.RunUntil(() => bag != null);
		ServerApiResult? uploaded = null;
		CommonApi.AuctionUploadStart(r => uploaded = r, false, Array.FindLast(bag.inBag, b => b.itemNo == 1005).itemUniqueNo, 1, 30, null, null, "", null);
		StartField.RunUntil(() => uploaded != null);
		StreetStallManager manager = OpenStall();

		manager.ChangeMarket(1005);

		StStallBuySearchPageWindow search = UnityEngine.Object.FindObjectOfType<StStallBuySearchPageWindow>();
		var pages = (System.Collections.Generic.List<System.Collections.Generic.List<AuctionDisplayInfo>>)typeof(StStallBuySearchPageWindow)
			.GetField("m_AuctionItemPageList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(search);
		StartField.RunUntil(() => pages.Count != 0);
		AuctionDisplayInfo[] listed = pages.SelectMany(p => p).ToArray();
		manager.AllClose();
		StartField.RunUntil(() => StreetStallManager.inst == null);
		ServerApiResult? withdrawn = null;
		CommonApi.AuctionBuyStart(r => withdrawn = r, Assert.Single(listed).display_no, -1, false, "");
		StartField.RunUntil(() => withdrawn != null);
		Assert.Equal(1005, listed[0].item_no);
	}
}
