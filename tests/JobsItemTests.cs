using Xunit;

// Item jobs: bag (22), equipment sets (23), warehouse (24), cases (25), exchange (26), crafting (27),
// enhancing (28), arousal (29), type enhance, buffs, element granting, slots.
public class JobsItemTests : ServerFixture
{
	[Fact]
	public void TheBagArrivesWithItsItemsAndAttributes()
	{
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		Assert.NotNull(bag.anUniqueItems);
		Assert.Equal(5, bag.maximumAttribute.attributes.Length);
	}

	[Fact]
	public void EquippingASetReportsNoFailures()
	{
		EquipSetEquipResponse equipped = null;
		CommonApi.EquipSetEquipStart(r => equipped = r, 2);
		RunUntil(() => equipped != null);
		Assert.NotNull(equipped);
		Assert.Equal(ServerApiResult.Success, equipped.result);
		Assert.Empty(equipped.failList);
	}

	[Fact]
	public void DepositedGoldIsTheBanksBalance()
	{
		BankDepositResponse deposited = null;
		CommonApi.BankDepositStart(r => deposited = r, 500);
		RunUntil(() => deposited != null);
		BankStatusResponse status = null;
		CommonApi.BankGetStatusStart(r => status = r);
		RunUntil(() => status != null);
		Assert.Equal(ServerApiResult.Success, deposited.result);
		Assert.Equal(495, status.money); // less the fee of 1% (BANK_DEPOSIT_COMMISSION)
	}

	[Fact]
	public void ABoughtAvatarIsListedByTheAvatarWarehouse()
	{
		// The festival coat (5001) is an avatar (Outfitter Pia sells it); the new character's other items are not.
		ServerApiResult? bought = null;
		CommonApi.BuyItemStart(r => bought = r, 5001, 1);
		RunUntil(() => bought != null);
		LoadSystemData();
		AvatarWareHouse.AvatarWarehouseManager wardrobe = AvatarWareHouse.AvatarWarehouseManager.Create();
		bool listed = false;
		wardrobe.StartCoroutine(Then(wardrobe.UpdateAvatarItemList(), () => listed = true));
		RunUntil(() => listed);
		Assert.Equal(new[] { 5001 }, wardrobe.bagItemDic[AvatarWareHouse.AvatarWarehouseManager.AvatarKind.All].ConvertAll(b => b.itemNo));
	}

	[Fact]
	public void ACrystallizedItemIsListedInTheCrystalCase()
	{
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		InventoryListResponsePacket.Bag sword = System.Array.Find(bag.inBag, b => b.itemNo == 1001);
		ServerApiResult? crystallized = null;
		CommonApi.CrystalCaseCrystallizeStart(r => crystallized = r, sword.itemUniqueNo, 1, InventoryType.BAG, 0);
		RunUntil(() => crystallized != null);
		InventoryListResponsePacket.Bag[] crystals = null;
		CommonApi.ListupCrystalCaseStart((list, c) => crystals = list);
		RunUntil(() => crystals != null);
		Assert.Equal(ServerApiResult.Success, crystallized);
		Assert.Contains(crystals, b => b.itemNo == 1001);
	}

	[Fact]
	public void AnItemTakenOutOfTheElementCaseReturnsToTheBag()
	{
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		long sword = System.Array.Find(bag.inBag, b => b.itemNo == 1001).itemUniqueNo;
		ServerApiResult? put = null, taken = null;
		CommonApi.ElementCaseInStart(r => put = r, sword, 1, InventoryType.BAG);
		RunUntil(() => put != null);
		InventoryListResponsePacket.Bag[] kept = null;
		CommonApi.ListupElementCaseStart((list, capacity) => kept = list);
		RunUntil(() => kept != null);
		sword = System.Array.Find(kept, b => b.itemNo == 1001).itemUniqueNo;
		// As the restore window asks (ElementCaseItemRestoreMenu.ClickOK): the case itself is named.
		CommonApi.ElementCaseOutStart(r => taken = r, sword, 1, InventoryType.ElementCase);
		RunUntil(() => taken != null);
		bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		Assert.Equal(ServerApiResult.Success, taken);
		Assert.Contains(bag.inBag, b => b.itemNo == 1001);
	}

	[Fact]
	public void ExchangingAnItemWithoutItsCostIsRefused()
	{
		// Offering 1 costs a barter medal, which a new character has not.
		ItemExchangeExecResponsePacket exchanged = null;
		CommonApi.ItemExchangeStart(r => exchanged = r, 1);
		RunUntil(() => exchanged != null);
		Assert.NotNull(exchanged);
		Assert.Equal(ServerApiResult.ERROR_NOT_ENOUGH_COST_ITEM, exchanged.result);
	}

	[Fact]
	public void RecyclePointsFromTimberBuyATravelStoneAndFallShortOfAFeather()
	{
		// The veteran hands in its timber (10 points each), trades 20 points for a Travel Stone (product 3); the
		// Revival Feather (product 2, 50 points) is then refused.
		Veteran();
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		InventoryListResponsePacket.Bag timber = System.Array.Find(bag.inBag, b => b.itemNo == 2023);
		Recycle.RecycleExchageItemForPointResponsePacket handed = null;
		CommonApi.RecyclePointConvertPoint(r => handed = r, new[] { new Recycle.ExchangeItemInfo(timber.itemUniqueNo, (byte)timber.itemCount) });
		RunUntil(() => handed != null);
		Recycle.RecycleExchagePointForItemResponsePacket traded = null, refused = null;
		CommonApi.RecyclePointTradeItem(r => traded = r, 3, 1);
		RunUntil(() => traded != null);
		CommonApi.RecyclePointTradeItem(r => refused = r, 2, 1);
		RunUntil(() => refused != null);
		Recycle.RecycleGetInfoResponsePacket held = null;
		CommonApi.RecyclePointGetPoint(r => held = r);
		bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => held != null && bag != null);
		Assert.Equal(ServerApiResult.Success, traded.Result);
		Assert.Equal(ServerApiResult.FailureRecyclePointLack, refused.Result);
		Assert.Equal(timber.itemCount * 10 - 20, held.RecyclePiont);
		Assert.Contains(bag.inBag, b => b.itemNo == 2004);
	}

	[Fact]
	public void TheRecyclePointsBagKeepsItsWeaponsDetailsAfterLoading()
	{
		// The recycle points' loading (RecyclePointExec.Exec) fills the bag's weapon details; the wooden sword keeps its own.
		Veteran();
		LoadTablesAndCharacterList();
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		RecyclePoint.RecyclePointManager manager = RecyclePoint.RecyclePointManager.Create();
		// The offers are read at the server time, whose keeper the start leaves (SceneManager).
		ServerTimeManager kept = SceneManager.serverTimeManager;
		SceneManager.serverTimeManager = manager.gameObject.AddComponent<ServerTimeManager>();
		bool loaded = false;
		manager.StartCoroutine(Then(manager.Init(), () => loaded = true));
		RunUntil(() => loaded);
		SceneManager.serverTimeManager = kept;
		Assert.True(loaded);
		Assert.True(manager.GetWeaponUniqueInfo(System.Array.Find(bag.inBag, b => b.itemNo == 1001).itemUniqueNo).HasValue);
	}

	[Fact]
	public void CraftingWithoutItsMaterialsIsRefused()
	{
		// Recipe 1 (an iron sword) takes iron ore and timber, which a new character has not.
		CreationResponsePacket made = null;
		CommonApi.CreationStart(r => made = r, false, 1, new long[] { 77 });
		RunUntil(() => made != null);
		Assert.NotNull(made);
		Assert.Equal(ServerApiResult.RESULT_ERR_NO, made.result);
		Assert.Equal(0, made.item_no);
		// The sword's weapon-type change takes iron ore too (WEP_TYPE_CHANGE_ITEM_NO).
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		ServerApiResult? changed = null;
		CommonApi.ChangeUnevenTypeStart(r => changed = r, System.Array.Find(bag.inBag, b => b.itemNo == 1001).itemUniqueNo, UnevenType.MAGICAL);
		RunUntil(() => changed != null);
		Assert.Equal(ServerApiResult.ItemShortage, changed);
	}

	[Fact]
	public void TheWeaponListOfTheTypeChangeLeavesNoTypeWindowOpen()
	{
		// The type change's manager shows its own type window; one open beside its list takes the back key once
		// the manager has gone (CreateWepTypeSelectWindow.OnBackKey: a NullReferenceException).
		if (UnityEngine.Object.FindObjectOfType<UIRoot>() == null)
		{
			new UnityEngine.GameObject("UI Root (2D)").AddComponent<UIRoot>();
		}
		CreateWepSelectWindow list = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.CREATE_WEP_SELECT_WINDOW).GetComponent<CreateWepSelectWindow>();
		UnityEngine.EngineLoop.Frame(0.02f);
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<CreateWepTypeSelectWindow>(), w => w.gameObject.activeInHierarchy);
		// Left open, the list would take the back key meant for a later test's window.
		UnityEngine.Object.Destroy(list.gameObject);
		UnityEngine.EngineLoop.Frame(0.02f);
	}

	[Fact]
	public void AnEnhanceWithIronOreTakesTheListedSwordToPlusOne()
	{
		// Iron ore (2022) gives 120 experience (glo_ItemData upgExp); the Wooden Sword's first count needs 100.
		ServerApiResult? bought = null, result = null;
		CommonApi.BuyItemStart(r => bought = r, 2022, 1);
		RunUntil(() => bought != null);
		LoadSystemData();
		EQUpgradeWindowManager manager = new UnityEngine.GameObject().AddComponent<EQUpgradeWindowManager>();
		bool listed = false;
		manager.StartCoroutine(Then(manager.GetItemInfo(), () => listed = true));
		RunUntil(() => listed);
		UpgradeItemContainer sword = manager.GetPossibleUpgradeList(false, null, EQUpgradeWindowManager.ITEMLIST_TYPE.BAG).Find(c => c.itemInfo.itemNo == 1001);
		long ore = manager.bagList.Find(b => b.itemNo == 2022).itemUniqueNo;
		CommonApi.BuildupItem2Start((r, value, code) => result = r, sword.UniqueNo, new long[] { ore }, new int[] { 1 });
		RunUntil(() => result != null);
		listed = false;
		manager.StartCoroutine(Then(manager.GetItemInfo(), () => listed = true));
		RunUntil(() => listed);
		Assert.Equal(ServerApiResult.Success, result);
		Assert.Equal(1, manager.m_WeaponUniqueDict[sword.UniqueNo].inUpgradeCount);
		Assert.DoesNotContain(manager.bagList, b => b.itemNo == 2022);
		// Closed with the list window its Start makes where the HUD is, as AllClose does (not AllClose itself: its
		// MainUIVisible needs a main UI, which this fixture has not made in every test order): left open, the list
		// (placed in front of the windows open when it came) would take a later test's back key.
		foreach (EQUpgradeSelectWindow list in UnityEngine.Object.FindObjectsOfType<EQUpgradeSelectWindow>())
		{
			UnityEngine.Object.Destroy(list.gameObject);
		}
		UnityEngine.Object.Destroy(manager.gameObject);
		UnityEngine.EngineLoop.Frame(0.02f);
	}

	[Fact]
	public void IronOrePartlyChosenAsMaterialListsOnlyTheRestAfterTheListIsShownAgain()
	{
		ServerApiResult? bought = null;
		CommonApi.BuyItemStart(r => bought = r, 2022, 3);
		RunUntil(() => bought != null);
		GlobalResourceLoader.LoadResourceTables(GlobalResources.GLOBAL_RESOURCES, p => { });
		LoadSystemData();
		EQUpgradeWindowManager manager = new UnityEngine.GameObject().AddComponent<EQUpgradeWindowManager>();
		bool listed = false;
		manager.StartCoroutine(Then(manager.GetItemInfo(), () => listed = true));
		// The character list the login leaves, which the equipment names read.
		CharacterSelectWindow.m_ChrListResPacket = null;
		NetManager.inst.ExchangePacket<ChrListResponsePacket>(r => CharacterSelectWindow.m_ChrListResPacket = r, new ChrListRequestPacket());
		RunUntil(() => listed && CharacterSelectWindow.m_ChrListResPacket != null);
		if (UnityEngine.Object.FindObjectOfType<UIRoot>() == null)
		{
			new UnityEngine.GameObject("UI Root (2D)").AddComponent<UIRoot>();
		}
		// The window's bars show item icons.
		LoadAtlases();
		// The Wooden Sword's materials, as the target list opens them (EQUpgradeSelectWindow).
		manager.upgradeTargetItem = manager.bagList.Find(b => b.itemNo == 1001);
		manager.ChangeItemSelectWindow(false);
		UnityEngine.EngineLoop.Frame(0.02f);
		// One of the stack chosen, as the count window's OK gives it (EQUpgradeCountWindow.ClickOK).
		InventoryListResponsePacket.Bag ore = manager.bagList.Find(b => b.itemNo == 2022);
		InventoryListResponsePacket.Bag one = ore;
		one.itemCount = 1;
		manager.ItemSelectWindow.MaterialAdd(one);
		manager.ItemSelectWindow.WindowUpdate();
		// The storage shown, then the bag again: the list is made anew.
		UnityEngine.GameObject bagButton = new UnityEngine.GameObject("IconButtonLabel");
		manager.ItemSelectWindow.OnChildClick(bagButton);
		manager.ItemSelectWindow.OnChildClick(bagButton);
		System.Collections.Generic.List<InventoryListResponsePacket.Bag> shown = (System.Collections.Generic.List<InventoryListResponsePacket.Bag>)typeof(EQUpgradeItemSelectWindow).GetField("m_CurrentItemList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(manager.ItemSelectWindow);
		Assert.Equal(ore.itemCount - 1, shown.Find(b => b.itemNo == 2022).itemCount);
		foreach (EQUpgradeSelectWindow list in UnityEngine.Object.FindObjectsOfType<EQUpgradeSelectWindow>())
		{
			UnityEngine.Object.Destroy(list.gameObject);
		}
		UnityEngine.Object.Destroy(bagButton);
		UnityEngine.Object.Destroy(manager.ItemSelectWindow.gameObject);
		UnityEngine.Object.Destroy(manager.gameObject);
		UnityEngine.EngineLoop.Frame(0.02f);
	}

	[Fact]
	public void ArousingEquipmentReportsSuccessWithTheTargetStillActive()
	{
		ServerApiResult? result = null;
		bool deactivated = true;
		CommonApi.BuildArosalStart((r, d) => { result = r; deactivated = d; }, 77, 78, new AmountStackInfo[0], new AmountStackInfo[0], new AmountStackInfo[0]);
		RunUntil(() => result != null);
		Assert.Equal(ServerApiResult.Success, result);
		Assert.False(deactivated);
	}

	// The OK window with an item bar (OKWindowWithItemBar, as the arousal's result opens it) showing gacha tickets: the
	// icon's frame takes the atlas the ticket icon is set to, not the one the icon held before (the prefab's).
	[Fact]
	public void TheItemBarWindowsTicketFrameTakesTheTicketIconsAtlas()
	{
		if (UnityEngine.Object.FindObjectOfType<UIRoot>() == null)
		{
			new UnityEngine.GameObject("UI Root (2D)").AddComponent<UIRoot>();
		}
		LoadAtlases();
		OKWindowWithItemBar window = OKWindowWithItemBar.Create();
		window.DispItemBar.IconSprite.atlas = new UnityEngine.GameObject("PrefabAtlas").AddComponent<UIAtlas>();
		window.SetGachaTicketInfo(3);
		UIAtlas icon = window.DispItemBar.IconSprite.atlas, frame = window.DispItemBar.IconWaku.atlas;
		UnityEngine.Object.DestroyImmediate(window.gameObject);

		Assert.Same(icon, frame);
	}

	[Fact]
	public void ATypeEnhancePaysItsCostItemsAndMakesThePieceStrongAgainstTheRace()
	{
		// Type 1 (glo_ItemTypeEnhance) makes a piece strong against slimes (race 1) for two iron ore.
		ServerApiResult? bought = null, enhanced = null;
		CommonApi.BuyItemStart(r => bought = r, 2022, 2);
		RunUntil(() => bought != null);
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		long sword = System.Array.Find(bag.inBag, b => b.itemNo == 1001).itemUniqueNo;
		CommonApi.ItemTypeEnhances(r => enhanced = r, sword, 1);
		RunUntil(() => enhanced != null);
		bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		Assert.Equal(ServerApiResult.SUCCESS, enhanced);
		Assert.Equal(1, System.Array.Find(bag.inBag, b => b.itemUniqueNo == sword).monster_type);
		Assert.DoesNotContain(bag.inBag, b => b.itemNo == 2022);
	}

	// A type's material line (EquipTypeEnhanceManager.GetCostItemString, as the type menu's bar fills it): the count
	// panel tells the amount needed, the description the amount held. Type 1 needs two iron ore; one is held.
	[Fact]
	public void TheTypeEnhanceMaterialLineTellsTheAmountNeededAndTheAmountHeld()
	{
		ServerApiResult? bought = null;
		CommonApi.BuyItemStart(r => bought = r, 2022, 1);
		RunUntil(() => bought != null);
		if (UnityEngine.Object.FindObjectOfType<UIRoot>() == null)
		{
			new UnityEngine.GameObject("UI Root (2D)").AddComponent<UIRoot>();
		}
		GlobalResourceLoader.LoadResourceTables(GlobalResources.GLOBAL_RESOURCES, p => { });
		LoadSystemData();
		EquipTypeEnhanceManager manager = EquipTypeEnhanceManager.Create();
		EquipTypeEnhanceItemSelectMenu menu = null;
		RunUntil(() => (menu = UnityEngine.Object.FindObjectOfType<EquipTypeEnhanceItemSelectMenu>()) != null && menu.gameObject.activeSelf);
		string held = string.Empty, needed = string.Empty;
		manager.GetCostItemString(GlobalResources.GLOBAL_RESOURCES.itemTypeEnhanceData.find(1), ref held, ref needed);
		Assert.Equal("<color=red>必要:2</color>", needed);
		Assert.Equal("Iron Ore <color=red>すでに1持っている</color>", held);
		UnityEngine.Object.DestroyImmediate(manager.gameObject);
	}

	[Fact]
	public void TheTypeEnhancePieceMenuWithNoPieceClosesByItsCloseButton()
	{
		// No piece worn: the list holds its notice bar alone and ignores the back key; the close button shown (its
		// label's parent) is the one OnClickTask knows by name, not a bar, so the job ends.
		if (UnityEngine.Object.FindObjectOfType<UIRoot>() == null)
		{
			new UnityEngine.GameObject("UI Root (2D)").AddComponent<UIRoot>();
		}
		LoadSystemData();
		EquipTypeEnhanceManager.Create();
		EquipTypeEnhanceItemSelectMenu menu = null;
		RunUntil(() => (menu = UnityEngine.Object.FindObjectOfType<EquipTypeEnhanceItemSelectMenu>()) != null && menu.gameObject.activeSelf);
		// The pad's submit reaches the first part focused, the description's collider, which is no bar: no type menu opens.
		UnityEngine.Input.SetKey("joystick button 0", true);
		UnityEngine.EngineLoop.RunFrames(2, 0.02f);
		UnityEngine.Input.SetKey("joystick button 0", false);
		UnityEngine.EngineLoop.RunFrames(2, 0.02f);
		Assert.True(menu.gameObject.activeSelf);
		UILabel close = (UILabel)typeof(EquipTypeEnhanceItemSelectMenu).GetField("m_closeButtonLabel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(menu);
		close.transform.parent.gameObject.SendMessage("OnClick");
		RunUntil(() => EquipTypeEnhanceManager.inst == null);
		Assert.Null(EquipTypeEnhanceManager.inst);
	}

	[Fact]
	public void AUsedBuffItemIsListedAmongTheBuffs()
	{
		// The Exp Scroll (2103, Merchant Tom's) gives buff 902 (glo_BuffEx) when used.
		ServerApiResult? bought = null;
		CommonApi.BuyItemStart(r => bought = r, 2103, 1);
		RunUntil(() => bought != null);
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		InventoryUseResponsePacket used = null;
		NetManager.inst.ExchangePacket<InventoryUseResponsePacket>(r => used = r, new InventoryUseRequestPacket(System.Array.Find(bag.inBag, b => b.itemNo == 2103).itemUniqueNo, false));
		RunUntil(() => used != null);
		BuffExListResponsePacket buffs = null;
		NetManager.inst.ExchangePacket<BuffExListResponsePacket>(r => buffs = r, new BuffExListRequestPacket());
		RunUntil(() => buffs != null);
		BuffExInfo buff = Assert.Single(buffs.BuffEx);
		Assert.Equal(902, buff.id);
		Assert.Equal(2103, buff.item_no);
	}

	[Fact]
	public void GrantingAnElementWithoutItsElementItemIsRefused()
	{
		// The fire crystal (2105) grants fire; a new character holds none.
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		ServerApiResult? granted = null;
		CommonApi.WeaponElementAdd(r => granted = r, System.Array.Find(bag.inBag, b => b.itemNo == 1001).itemUniqueNo, 2105);
		RunUntil(() => granted != null);
		Assert.Equal(ServerApiResult.ERROR, granted);
	}

	// An upgraded element's countdown, as the item detail window refreshes it each frame (ItemDescription.AttributeTimeUpdate):
	// 3725 s left, 5 s of them counted, reads hours, minutes and seconds.
	[Fact]
	public void AnUpgradedElementsCountdownReadsHoursMinutesAndSeconds()
	{
		LoadEnglishStrings();
		ItemDescription.ItemDescInfo info = new ItemDescription.ItemDescInfo();
		info.Init();
		info.defaultAttribute = ElementType.Fire;
		info.attribute = ElementType.ATT_UP_2;
		info.attRemainTime = System.TimeSpan.FromSeconds(3725.5);
		float counted = 5f;
		UILabel label = new UnityEngine.GameObject().AddComponent<UILabel>();
		ItemDescription.AttributeTimeUpdate(ref info, ref counted, label);
		Assert.Contains("1:02:00", label.text);
		UnityEngine.Object.Destroy(label.gameObject);
	}

	// An armour piece's detail compared with the worn piece of higher ATK (ItemDetailWindow through
	// ItemBagUIManager.SetArmorDesc): the ATK line reads the piece's own 7 ～ 9, not the worn 60 ～ 80.
	[Fact]
	public void AnArmoursAtkLineComparedWithAStrongerPieceReadsItsOwnAtk()
	{
		LoadEnglishStrings();
		ItemElement piece = new ItemElement { itemKind = 3, itemsubKind = 2, minATK = 7, maxATK = 9 };
		ItemElement worn = new ItemElement { itemKind = 3, itemsubKind = 2, minATK = 60, maxATK = 80 };
		ItemDescription.EQItemDesc? desc = null;
		ItemBagUIManager.SetArmorDesc(d => desc = d, null, piece, 0, worn, null, 0);
		Assert.Contains("7 ～ ", desc.Value.desc);
		Assert.DoesNotContain("60 ～ ", desc.Value.desc);
	}

	[Fact]
	public void AWeaponsUniqueInfoCarriesItsOwnReply()
	{
		// Element granting keys a worn weapon's bar by the reply's unique number (ElementGranrWindow.Init).
		LoadSystemData();
		GlobalResourceLoader.LoadResourceTables(GlobalResources.GLOBAL_RESOURCES, p => { });
		CharacterSelectWindow.m_ChrListResPacket = null;
		NetManager.inst.ExchangePacket<ChrListResponsePacket>(r => CharacterSelectWindow.m_ChrListResPacket = r, new ChrListRequestPacket());
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null && CharacterSelectWindow.m_ChrListResPacket != null);
		InventoryListResponsePacket.Bag sword = System.Array.Find(bag.inBag, b => b.itemNo == 1001);
		CommonUtilBase.WeaponUniqueInfos? info = null;
		CommonUtilBase.StartCoroutine(CommonUtil.GetWeaponUniqueInfo(sword, w => info = w));
		RunUntil(() => info != null);
		Assert.Equal(sword.itemUniqueNo, info.Value.wepPacket.inUniqueNo);
	}

	[Fact]
	public void AJewelSetInAPieceFillsItsOpenSlotAndASecondIsRefused()
	{
		// The Iron Sword (1003) has one slot; the Power Jewel (2107) is a slot item.
		ServerApiResult? bought = null, first = null, second = null;
		CommonApi.BuyItemStart(r => bought = r, 1003, 1);
		RunUntil(() => bought != null);
		bought = null;
		CommonApi.BuyItemStart(r => bought = r, 2107, 2);
		RunUntil(() => bought != null);
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		long sword = System.Array.Find(bag.inBag, b => b.itemNo == 1003).itemUniqueNo;
		CommonApi.WeaponSlotInstalling(r => first = r, sword, 2107, 0, 0);
		RunUntil(() => first != null);
		CommonApi.WeaponSlotInstalling(r => second = r, sword, 2107, 0, 0);
		RunUntil(() => second != null);
		bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		Assert.Equal(ServerApiResult.OK, first);
		Assert.Equal(ServerApiResult.ERROR, second);
		Assert.Equal(new[] { 2107 }, System.Array.Find(bag.inBag, b => b.itemUniqueNo == sword).slot_item_no);
		Assert.Equal(1, System.Array.Find(bag.inBag, b => b.itemNo == 2107).itemCount);
	}

	[Fact]
	public void APieceKeepsItsEnhanceSlotAndElementThroughTheCases()
	{
		// The Wooden Sword enhanced (+1, iron ore), the Astra Blade with a jewel in its slot and the fire element, through the
		// crystal case (both) and the element case (the astra blade): the bag holds the same pieces as they were.
		foreach (int item in new[] { 1006, 2107, 2105, 2022 })
		{
			Ask(done => CommonApi.BuyItemStart(r => done(), item, 1));
		}
		long sword = Piece(1001).itemUniqueNo, blade = Piece(1006).itemUniqueNo;
		Ask(done => CommonApi.BuildupItem2Start((r, v, c) => done(), sword, new[] { Piece(2022).itemUniqueNo }, new[] { 1 }));
		Ask(done => CommonApi.WeaponSlotInstalling(r => done(), blade, 2107, 0, 0));
		Ask(done => CommonApi.WeaponElementAdd(r => done(), blade, 2105));
		foreach (long piece in new[] { sword, blade })
		{
			Ask(done => CommonApi.CrystalCaseCrystallizeStart(r => done(), piece, 1, InventoryType.BAG, 0));
			Ask(done => CommonApi.CrystalCaseRestoreStart(r => done(), piece, 1, InventoryType.BAG, 0));
		}
		Ask(done => CommonApi.ElementCaseInStart(r => done(), blade, 1, InventoryType.BAG));
		Ask(done => CommonApi.ElementCaseOutStart(r => done(), blade, 1, InventoryType.ElementCase));
		InventoryListResponsePacket.Bag kept = Piece(1006);
		Assert.Equal((sword, 1), (Piece(1001).itemUniqueNo, Piece(1001).upgrade_count));
		Assert.Equal((blade, 2105), (kept.itemUniqueNo, kept.element));
		Assert.Equal(new[] { 2107 }, kept.slot_item_no);
	}

	[Fact]
	public void AWeaponBagsUniqueInfoIsAskedOfTheServer()
	{
		// A bag of a weapon's sub type (100-199) asks the server for the weapon's details and hands them on.
		LoadTablesAndCharacterList();
		InventoryListResponsePacket.Bag sword = Piece(1001);
		sword.sub_type = 101;
		sword.common_info = new InventoryListResponsePacket.Bag.CommonInfoData { unique_no = (int)sword.itemUniqueNo };
		CommonUtilBase.WeaponUniqueInfos? info = null;
		CommonUtil.GetWeaponUniqueInfo(sword, w => info = w, false);
		RunUntil(() => info != null);
		Assert.Equal(sword.itemUniqueNo, info.Value.wepPacket.inUniqueNo);
	}

	private static void Ask(System.Action<System.Action> request)
	{
		bool done = false;
		request(() => done = true);
		RunUntil(() => done);
	}

	// The tables and the character list the login leaves, which the equipment's details read.
	private static void LoadTablesAndCharacterList()
	{
		LoadSystemData();
		GlobalResourceLoader.LoadResourceTables(GlobalResources.GLOBAL_RESOURCES, p => { });
		CharacterSelectWindow.m_ChrListResPacket = null;
		NetManager.inst.ExchangePacket<ChrListResponsePacket>(r => CharacterSelectWindow.m_ChrListResPacket = r, new ChrListRequestPacket());
		RunUntil(() => CharacterSelectWindow.m_ChrListResPacket != null);
	}

	private static InventoryListResponsePacket.Bag Piece(int itemNo)
	{
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		return System.Array.Find(bag.inBag, b => b.itemNo == itemNo);
	}
}

// The warehouse (24) in the field the start reaches, with its HUD (the warehouse manager hides and shows it).
[Collection(StartField.Name)]
public class JobsWarehouseTests
{
	public JobsWarehouseTests(StartField field)
	{
		Assert.True(field.entered);
	}

	// A warehouse item drawn in the detail view (as WarehouseDrawerWindow hands it to ChangeToDrawer) while the bag already
	// holds a full stack of it: the count window opens at a count the withdrawal can send (1 or more), not at 0.
	[Fact]
	public void AWarehouseItemWhoseBagStackIsFullOpensTheDrawCountAtOneOrMore()
	{
		// Revival Feathers (2003, a stack of 20): 5 put in the warehouse, then the bag's stack filled to 20 or more.
		System.Func<InventoryListResponsePacket.Bag[]> bag = () =>
		{
			InventoryListResponsePacket list = null;
			CommonApi.GetInventoryItemListStart(r => list = r);
			StartField.RunUntil(() => list != null);
			return list.inBag;
		};
		Buy(2003, 5);
		ServerApiResult? moved = null;
		CommonApi.MoveToGarageStart(r => moved = r, System.Array.Find(bag(), b => b.itemNo == 2003).itemUniqueNo, 5);
		StartField.RunUntil(() => moved != null);
		int held = System.Array.Find(bag(), b => b.itemNo == 2003).itemCount;
		if (held < 20)
		{
			Buy(2003, 20 - held);
		}
		LoadCharacterList();
		WarehouseWindowManager manager = WarehouseWindowManager.Create();
		StartField.RunUntil(() => UnityEngine.Object.FindObjectOfType<WarehouseDrawerWindow>() != null && UnityEngine.Object.FindObjectOfType<WarehouseDrawerWindow>().IsInit
			&& UnityEngine.Object.FindObjectOfType<WarehouseDepositWindow>().IsInit && ConnectingDialogBase.Inst == null);
		InventoryListResponsePacket.Bag[] stored = null;
		CommonApi.ListupGarageStart((list, max) => stored = list);
		StartField.RunUntil(() => stored != null);
		InventoryListResponsePacket.Bag[] bags = bag();

		manager.ChangeToDrawer(System.Array.Find(stored, b => b.itemNo == 2003), ref bags);

		CountInput count = (CountInput)typeof(WarehouseDrawerCountWindow).GetField("m_CountInput", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(UnityEngine.Object.FindObjectOfType<WarehouseDrawerCountWindow>());
		int shown = count.NowCnt;
		manager.CloseAll();
		StartField.RunUntil(() => UnityEngine.Object.FindObjectOfType<WarehouseDrawerWindow>() == null);
		Assert.InRange(shown, 1, System.Array.Find(stored, b => b.itemNo == 2003).itemCount);
	}

	// The deposit list sorted anew while its second page shows: the page control goes back to the first page, and the
	// bars must show that page of the new order, not the second.
	[Fact]
	public void TheDepositListSortedAnewOnItsSecondPageShowsItsFirstPage()
	{
		// Eleven goods bought, one of each: the bag's list runs past one page of ten.
		foreach (int itemNo in new[] { 2001, 2002, 2004, 2005, 2010, 2011, 2015, 2017, 2018, 2019, 2021 })
		{
			Buy(itemNo, 1);
		}
		LoadCharacterList();
		WarehouseWindowManager manager = WarehouseWindowManager.Create();
		StartField.RunUntil(() => UnityEngine.Object.FindObjectOfType<WarehouseDepositWindow>() != null && UnityEngine.Object.FindObjectOfType<WarehouseDepositWindow>().IsInit
			&& ConnectingDialogBase.Inst == null);
		WarehouseDepositWindow deposit = UnityEngine.Object.FindObjectOfType<WarehouseDepositWindow>();
		System.Reflection.BindingFlags own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		BarPageControl pages = (BarPageControl)typeof(WarehouseDepositWindow).GetField("m_BarPageCtrl", own).GetValue(deposit);
		pages.NowPage = 2;
		pages.UpdateFunc(2);

		typeof(WarehouseDepositWindow).GetMethod("ChangeSort", own).Invoke(deposit, new object[] { SortFilterUtil.SortKind.ALPHABET_ASC });

		System.Collections.Generic.List<InventoryListResponsePacket.Bag> list = (System.Collections.Generic.List<InventoryListResponsePacket.Bag>)typeof(WarehouseDepositWindow).GetField("m_SelectList", own).GetValue(deposit);
		System.Collections.Generic.List<ItemBarBase> bars = (System.Collections.Generic.List<ItemBarBase>)typeof(WarehouseDepositWindow).GetField("m_BarList", own).GetValue(deposit);
		long shown = bars[0].ItemInfo.itemUniqueNo;
		manager.CloseAll();
		StartField.RunUntil(() => UnityEngine.Object.FindObjectOfType<WarehouseDepositWindow>() == null);
		Assert.True(list.Count > 10);
		Assert.Equal(1, pages.NowPage);
		Assert.Equal(list[0].itemUniqueNo, shown);
	}

	internal static void Buy(int itemNo, int count)
	{
		ServerApiResult? bought = null;
		CommonApi.BuyItemStart(r => bought = r, itemNo, count);
		StartField.RunUntil(() => bought != null);
	}

	// The character list the login leaves, which the warehouse's and the stall's item names read.
	internal static void LoadCharacterList()
	{
		if (CharacterSelectWindow.m_ChrListResPacket == null)
		{
			NetManager.inst.ExchangePacket<ChrListResponsePacket>(r => CharacterSelectWindow.m_ChrListResPacket = r, new ChrListRequestPacket());
			StartField.RunUntil(() => CharacterSelectWindow.m_ChrListResPacket != null);
		}
	}
}
