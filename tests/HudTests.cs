using UnityEngine;
using Xunit;

// The field's HUD: a button of a storage-menu tab's sub-menu, clicked as NGUI clicks it, reaches
// MainMenuManager2.CreateUIManager with its kind, which opens that kind's window. The paid shop (WEB_SHOP, AcShopManager.Create), for
// the account the start signed in (a phone number and password, as its sign-in window sends them): the web's gachas and
// products listed on its pickup page, the account's coins (none: nothing is ever paid), and a gacha's draw refused.
[Collection(StartField.Name)]
public class HudTests
{
	public HudTests(StartField field)
	{
		Assert.True(field.entered);
	}

	[Fact]
	public void AHudMenuButtonOpensItsWindow()
	{
		GameObject.Find("_mainMenuManager/m_default_menu/m_community_button").SendMessage("OnClick");
		StartField.RunUntil(() => GameObject.Find("m_community_sub_menu/m_tween/m_tween/MAIL") != null);
		GameObject.Find("m_community_sub_menu/m_tween/m_tween/MAIL").SendMessage("OnClick");
		StartField.RunUntil(() => Object.FindObjectOfType<MailMenuWindow>() != null);

		Assert.NotNull(Object.FindObjectOfType<MailMenuWindow>());
	}

	// A mail whose sending failed is kept as MailMultiTransmissionConfirmationWindow keeps it, and the mail window counts it
	// on its sent-box button (MailMenuWindow.GetFailedMailNum), from the failed mails rather than the saved drafts.
	[Fact]
	public void AFailedMailIsCountedOnTheMailWindowsSentButton()
	{
		MailMenuWindow.SetConserveMail(MailMenuWindow.ConserveType.Failed, "Subject", "Message", MailGroup.FRIEND_TRANSMISSION);
		MailMenuWindow window = MailMenuWindow.Create(r => { });
		UILabel sent = window.transform.Find("m_TransmissionButtonLabel/m_TransmissionButtonLabel").GetComponent<UILabel>();
		StartField.RunUntil(() => sent.text.EndsWith("]"));
		string shown = sent.text;
		window.OnBackKey();
		MailMenuWindow.DeleteConserveMail(MailMenuWindow.ConserveType.Failed, 1);

		Assert.Equal(StringTable.GetStringTable(StringTable.TableData.MAIL_000_TITLE_FRIEND) + "[1]", shown);
	}

	[Fact]
	public void ThePaidShopListsTheWebsGoodsAndTheCoinsOfTheAccountSignedIn()
	{
		AcShopManager.Create(r => { }, AcShopTopWindow.AcShopCategory.SALE_ID);
		StartField.RunUntil(() => Object.FindObjectOfType<PaidShop.PaidShopPickupIconCell>() != null);

		Assert.Equal(new[] { "Adventurer Gacha", "Armory Gacha", "Healing Potion", "Revival Feather" },
			System.Array.ConvertAll(Object.FindObjectsOfType<PaidShop.PaidShopPickupIconCell>(), c => c.gachaDetailInfo != null ? c.gachaDetailInfo.name : c.productData.name));
		Assert.Equal("0", GameObject.Find("1527442595(Clone)/_frameArea/_gemText/_gemText").GetComponent<UnityEngine.UI.Text>().text);
	}

	// An icon the shop saved in its image cache before (the local copy, tried ahead of the web): once loaded it is kept, so
	// the next request for it gets the same texture and the last cancel destroys it.
	[Fact]
	public void AnIconFromTheShopsImageCacheIsSharedAndTheLastCancelDestroysIt()
	{
		PaidShop.PaidShopImageManager images = new GameObject("images").AddComponent<PaidShop.PaidShopImageManager>();
		string icons = (string)typeof(PaidShop.PaidShopImageManager).GetField("ICON_DIRECTORY", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(images);
		string low = SceneManager.inst.UseImageLowQuality ? Module.gwm<string>(345273706u) : string.Empty;
		PaidShop.PaidShopUtil.SaveBin(new byte[] { 1, 2, 3 }, PaidShop.PaidShopUtil.imageCacheRootPath + icons + "cached_icon.png" + low);
		Texture2D first = null, second = null;
		UnityEngine.Events.UnityAction<Texture2D> firstShown = t => first = t, secondShown = t => second = t;
		images.RequestImage(firstShown, PaidShop.PaidShopImageInfo.ImageType.Icon, "cached_icon.png");
		StartField.RunUntil(() => first != null);
		images.RequestImage(secondShown, PaidShop.PaidShopImageInfo.ImageType.Icon, "cached_icon.png");
		StartField.RunUntil(() => second != null);
		images.CancelRequestImage(firstShown, PaidShop.PaidShopImageInfo.ImageType.Icon, "cached_icon.png");
		images.CancelRequestImage(secondShown, PaidShop.PaidShopImageInfo.ImageType.Icon, "cached_icon.png");
		StartField.RunUntil(() => first == null);
		Object.DestroyImmediate(images.gameObject);

		Assert.Same(first, second);
		Assert.True(first == null);
	}

	// A gacha's draw (its detail's first button) for the account signed in, which holds no coins: the gacha web refuses it
	// (GACHA_MISS) and the shop says so in its own message (PaidShopManager.SpinGachaTask).
	[Fact]
	public void AGachaDrawWithNoCoinsIsRefusedInTheShopsMessage()
	{
		AcShopManager.Create(r => { }, AcShopTopWindow.AcShopCategory.SALE_ID);
		System.Func<PaidShop.PaidShopPickupIconCell> gacha = () => System.Array.Find(Object.FindObjectsOfType<PaidShop.PaidShopPickupIconCell>(), c => c.gachaDetailInfo != null);
		StartField.RunUntil(() => { gacha()?.OnPointerClick(null); return GameObject.Find("gachaButton1/_button") != null; });
		PaidShop.PaidShopDetailWindow detail = Object.FindObjectOfType<PaidShop.PaidShopDetailWindow>();
		StartField.RunUntil(() => !detail.isBusy && !detail.isManagerBusy());
		GameObject.Find("gachaButton1").GetComponent<PaidShop.PaidShopGachaButton>().OnPointerClick(null);
		StartField.RunUntil(() => Object.FindObjectOfType<UGUI.OkDialog>() != null);

		Assert.Contains("The gacha could not be drawn.", System.Array.ConvertAll(Object.FindObjectsOfType<UnityEngine.UI.Text>(), t => t.text));
		foreach (UGUI.OkDialog dialog in Object.FindObjectsOfType<UGUI.OkDialog>())
		{
			dialog.OnBackKey();
		}
		detail.onClickKill.Invoke();
		StartField.RunUntil(() => Object.FindObjectOfType<UGUI.OkDialog>() == null && Object.FindObjectOfType<PaidShop.PaidShopManager>() == null);
	}

	// A draw's direction (GachaEventComponentManager, as GachaEventManager drives it): a timed step waits its own start
	// time (1 s) after the step before it (none of its own) ends.
	[Fact]
	public void AGachaDirectionsTimedStepWaitsItsOwnStartTime()
	{
		GachaEventComponentManager direction = new GameObject("GachaSoulDrop").AddComponent<GachaEventComponentManager>();
		direction.eventClassArray = new[] { new GachaEventComponentManager.OneEventClass(), new GachaEventComponentManager.OneEventClass { eventActionStartTime = 1f } };
		UnityEngine.EngineLoop.RunFrames(45, 1f / 30f);
		int ended = direction.IsEventedIndex();
		UnityEngine.EngineLoop.RunFrames(30, 1f / 30f);
		Assert.Equal(0, ended);
		Assert.True(direction.isAllEventEnd());
		Object.DestroyImmediate(direction.gameObject);
	}

	// A list dragged up and down on a gacha page of the paid shop (its IndexScrollRect, inside the page scroll) takes the
	// whole drag, as the event system gives it to the list alone: the page scroll is left idle, so a category touched
	// afterwards still turns the page (PaidShopWindow.SwitchPage).
	[Fact]
	public void ACategoryTouchedAfterAPagesListIsDraggedTurnsThePaidShopsPage()
	{
		AcShopManager.Create(r => { }, AcShopTopWindow.AcShopCategory.SALE_ID);
		StartField.RunUntil(() => Object.FindObjectOfType<PaidShop.PaidShopPickupIconCell>() != null);
		PaidShop.PaidShopWindow window = Object.FindObjectOfType<PaidShop.PaidShopWindow>();
		StartField.RunUntil(() => window.GetComponent<CanvasGroup>().blocksRaycasts);
		UGUI.IndexScrollRect list = window.pageScroll.content.GetComponentInChildren<UGUI.IndexScrollRect>();
		UnityEngine.EventSystems.PointerEventData drag = new UnityEngine.EventSystems.PointerEventData(null) { delta = new Vector2(0f, -20f) };
		list.OnInitializePotentialDrag(drag);
		list.OnBeginDrag(drag);
		list.OnDrag(drag);
		list.OnEndDrag(drag);
		PaidShop.PaidShopCategoryCell category = System.Array.Find(window.categoryArea.categoryList, c => c.gameObject.activeSelf && c.type != window.currentCategory);
		category.OnPointerClick(null);
		PaidShop.PaidShopCategory shown = window.currentCategory;
		window.frameArea.onClickKill.Invoke();
		StartField.RunUntil(() => Object.FindObjectOfType<PaidShop.PaidShopManager>() == null);

		Assert.Equal(category.type, shown);
	}

	// A slot touched on the shortcut registration (ShortCutRegistExec, as the bag's detail opens it) reaches its
	// handler, whose confirmation saves the item into that slot.
	[Fact]
	public void AnItemRegisteredOnAShortcutSlotIsSavedThere()
	{
		ItemInfo potion = ((ItemShortcutData)ShortCutManager.m_inst.myCharaShortcut.shortcutData[0]).itemInfo;
		ShortCutRegistExec.Create(r => { }, potion, ShortcutKind.Item);
		StartField.RunUntil(() => GameObject.Find("ShortCutRegistExec/m_Grid/m_Grid/ShortcutBar(Clone)") != null);
		GameObject.Find("ShortCutRegistExec/m_Grid/m_Grid").transform.GetChild(4).gameObject.SendMessage("OnClick");
		StartField.RunUntil(() => GameObject.Find("ShortCutChangeExec/2459408727") != null);
		GameObject.Find("ShortCutChangeExec/2459408727").SendMessage("OnClick");

		Assert.Equal(potion.m_itemUniqueID, Assert.IsType<ItemShortcutData>(ShortCutManager.m_inst.myCharaShortcut.shortcutData[4]).itemUniqueID);
	}

	// Slots saved through ShortcutSave come back at a later start of the install, which makes the character's shortcuts
	// (ShortCutInit) and then loads the saved slots (LoadShortCut), in NetManager.LoadShortCuts' order.
	[Fact]
	public void SavedShortcutSlotsComeBackAtTheNextStart()
	{
		ShortCutManager shortcuts = ShortCutManager.m_inst;
		ItemShortcutData potion = (ItemShortcutData)shortcuts.myCharaShortcut.shortcutData[0];
		shortcuts.ShortcutSave(potion, ShortcutKind.Item, 5, potion.itemUniqueID.ToString());
		bool loaded = false;
		shortcuts.StartCoroutine(shortcuts.ShortCutInit(shortcuts.loginCharaNo, () => shortcuts.StartCoroutine(shortcuts.LoadShortCut(() => loaded = true, shortcuts.loginCharaNo))));
		StartField.RunUntil(() => loaded);

		ItemShortcutData slot = Assert.IsAssignableFrom<ItemShortcutData>(shortcuts.myCharaShortcut.shortcutData[5]);
		Assert.Equal(potion.itemInfo.m_itemUniqueID, slot.itemInfo.m_itemUniqueID);
		Assert.Equal(potion.itemInfo.m_itemNo, slot.itemInfo.m_itemNo);
		Assert.Equal(ShortcutKind.Attack, shortcuts.myCharaShortcut.shortcutData[3].kind);
	}

	// A deleted character's saved slots (DeleteShortCutData, as CharacterSelectWindow's delete calls it for its player
	// number) are gone from the install, so a later character given that number does not load them.
	[Fact]
	public void ADeletedCharactersSavedShortcutSlotsAreGone()
	{
		ShortCutManager shortcuts = ShortCutManager.m_inst;
		ItemShortcutData potion = (ItemShortcutData)shortcuts.myCharaShortcut.shortcutData[0];
		int deleted = shortcuts.loginCharaNo + 1000;
		shortcuts.ShortcutSave(potion, ShortcutKind.Item, 5, potion.itemUniqueID.ToString(), deleted);
		shortcuts.DeleteShortCutData(deleted);

		Assert.False(PlayerPrefs.HasKey(deleted + "_SHORTCUT_kind5"));
		Assert.False(PlayerPrefs.HasKey(deleted + "_SHORTCUT_id5"));
	}

	// The avatar screen (the HUD's AVATAR, EquipSetManager): an avatar weapon held (Outfitter Pia's parade baton, item
	// kind 6) is listed for the right hand, the list the screen shows first (EquipSetAvatarPartsController.UpdateAvatarInfo).
	[Fact]
	public void TheAvatarScreenListsAHeldAvatarWeaponForTheRightHand()
	{
		ServerApiResult? bought = null;
		CommonApi.BuyItemStart(r => bought = r, 5003, 1);
		StartField.RunUntil(() => bought != null);
		GameObject manager = EquipSetManager.Create(EquipSetManager.UI_TYPE.AVATAR);
		System.Func<AvatarChangeBar> bar = () => Object.FindObjectOfType<AvatarChangeBar>();
		StartField.RunUntil(() => bar() != null && bar().Item != null);

		Assert.Equal("Parade Baton", bar().Label.text);
		manager.GetComponent<EquipSetAvatarPartsController>().OnClose();
		StartField.RunUntil(() => manager == null);
	}

	// A dungeon's start banner (DungeonControllerSuperClass.BattleUICreate, as a room's start makes it on the UI root)
	// fades in, and its TweenColorOutReceiver, called when the fade ends, holds it 2 s, fades it out and removes it.
	[Fact]
	public void ADungeonsStartBannerIsGoneAfterItsHold()
	{
		object controller = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(TotalPointRankingController));
		typeof(TotalPointRankingController).GetMethod("BattleStartUICreate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(controller, null);
		UISprite banner = System.Array.Find(Object.FindObjectsOfType<UISprite>(), s => s.spriteName == "GetCaption_26");
		Assert.NotNull(banner);
		EngineLoop.RunFrames(150, 1f / 30f);

		Assert.True(banner == null);
	}

	// A part's bar touched on the avatar screen lists the held avatars of that part: the head's, Outfitter Pia's parade
	// hat (item kind 7), once EquipSetWindow.OnChildClick knows the bar by its name (a hidden path's prefab, 3145538304).
	[Fact]
	public void AnAvatarPartTouchedListsTheHeldAvatarsOfThatPart()
	{
		ServerApiResult? bought = null;
		CommonApi.BuyItemStart(r => bought = r, 5002, 1);
		StartField.RunUntil(() => bought != null);
		GameObject manager = EquipSetManager.Create(EquipSetManager.UI_TYPE.AVATAR);
		System.Func<AvatarChangePartsBar> head = () => System.Array.Find(Object.FindObjectsOfType<AvatarChangePartsBar>(), b => b.parts == EquipListResponsePacket.AvatarParts.HEAD);
		StartField.RunUntil(() => head() != null);
		head().gameObject.SendMessage("OnClick");
		System.Func<AvatarChangeBar> bar = () => Object.FindObjectOfType<AvatarChangeBar>();
		StartField.RunUntil(() => bar() != null && bar().Item != null && bar().Item.itemNo == 5002);

		Assert.Equal("Parade Hat", bar().Label.text);
		manager.GetComponent<EquipSetAvatarPartsController>().OnClose();
		StartField.RunUntil(() => manager == null);
	}

	// Refiner Cass's avatar recycle (AvatarRecycleSelectWindow, in the crafting manager) lists the bag's avatars of
	// kind 8: Outfitter Pia's Carnival Mask.
	[Fact]
	public void TheAvatarRecycleListsAHeldAvatarOfTheKindItTakes()
	{
		ServerApiResult? bought = null;
		CommonApi.BuyItemStart(r => bought = r, 5004, 1);
		StartField.RunUntil(() => bought != null);
		CreateWindowManager.CreateWindowManagerCreate(CreateWindowManager.CreateType.WEAPON);
		StartField.RunUntil(() => CreateWindowManager.m_inst.LoadEndFlag);
		AvatarRecycleSelectWindow window = AvatarRecycleSelectWindow.Create(r => { });
		System.Func<ItemInfoBar[]> bars = () => Object.FindObjectsOfType<ItemInfoBar>();
		StartField.RunUntil(() => System.Array.Exists(bars(), b => b.Bag.itemNo == 5004));

		Assert.Contains(bars(), b => b.Bag.itemNo == 5004);
		window.OnBackKey();
		CreateWindowManager.m_inst.Delete();
	}

	// The avatar recycle's list switched from the bag to the warehouse (its ReferencesButton, BagKindChange) when the
	// warehouse holds one avatar fewer than the bag: the list is cut to the warehouse's avatars and shows them.
	[Fact]
	public void TheAvatarRecycleListSwitchedToAWarehouseOfOneAvatarFewerShowsIt()
	{
		System.Func<InventoryListResponsePacket.Bag, bool> listed = b => b.itemNo > 0 && b.itemUniqueNo > 0 && !b.locked
			&& GlobalResources.GLOBAL_RESOURCES.itemData.find(b.itemNo) is ItemElement e && !e.isRecycle
			&& (e.itemKind == (int)GameConstants.ITEM_KIND.AVATAR || e.itemKind == (int)GameConstants.ITEM_KIND.AVATAR_SET);
		System.Func<InventoryListResponsePacket.Bag[]> bag = () => System.Array.FindAll(CreateWindowManager.m_inst.GetBagItems(), b => listed(b) && !CreateWindowManager.m_inst.IsEquip(b.itemUniqueNo));
		System.Func<InventoryListResponsePacket.Bag[]> warehouse = () => System.Array.FindAll(CreateWindowManager.m_inst.GetWarehouseItems(), b => listed(b));
		CreateWindowManager.CreateWindowManagerCreate(CreateWindowManager.CreateType.WEAPON);
		StartField.RunUntil(() => CreateWindowManager.m_inst.LoadEndFlag);
		// Outfitter Pia's Carnival Masks bought, and some put in the warehouse, till it holds one avatar fewer than the bag.
		int deposit = Mathf.Max(Mathf.Max(1 - warehouse().Length, bag().Length - warehouse().Length - 1), 0);
		int buy = warehouse().Length + deposit + 1 - bag().Length;
		for (int i = 0; i < buy + deposit; i++)
		{
			ServerApiResult? bought = null;
			CommonApi.BuyItemStart(r => bought = r, 5004, 1);
			StartField.RunUntil(() => bought != null);
		}
		CreateWindowManager.m_inst.Delete();
		CreateWindowManager.CreateWindowManagerCreate(CreateWindowManager.CreateType.WEAPON);
		StartField.RunUntil(() => CreateWindowManager.m_inst.LoadEndFlag);
		foreach (InventoryListResponsePacket.Bag mask in System.Linq.Enumerable.Take(System.Array.FindAll(bag(), b => b.itemNo == 5004), deposit))
		{
			ServerApiResult? moved = null;
			CommonApi.MoveToGarageStart(r => moved = r, mask.itemUniqueNo, 1);
			StartField.RunUntil(() => moved != null);
		}
		CreateWindowManager.m_inst.Delete();
		CreateWindowManager.CreateWindowManagerCreate(CreateWindowManager.CreateType.WEAPON);
		StartField.RunUntil(() => CreateWindowManager.m_inst.LoadEndFlag);
		Assert.Equal(bag().Length - 1, warehouse().Length);
		AvatarRecycleSelectWindow window = AvatarRecycleSelectWindow.Create(r => { });
		System.Func<ItemInfoBar[]> bars = () => System.Array.FindAll(Object.FindObjectsOfType<ItemInfoBar>(), b => b.gameObject.activeInHierarchy && b.Bag.itemUniqueNo > 0);
		StartField.RunUntil(() => bars().Length == bag().Length);

		window.OnChildClick(new GameObject("ReferencesButton"));

		long[] held = System.Array.ConvertAll(warehouse(), b => b.itemUniqueNo), shown = System.Array.ConvertAll(bars(), b => b.Bag.itemUniqueNo);
		System.Array.Sort(held);
		System.Array.Sort(shown);
		Assert.Equal(held, shown);
		window.OnBackKey();
		CreateWindowManager.m_inst.Delete();
	}

	// Smith shop 1's Iron Sword (glo_ClientRecipesData) takes iron ore and timber, each named on two lines of the
	// crafting detail's material column: the held counts beside them keep to the same two lines a material.
	[Fact]
	public void TheCraftingDetailShowsEachHeldCountBesideItsMaterial()
	{
		CreateWindowManager.CreateWindowManagerCreate(1);
		StartField.RunUntil(() => CreateWindowManager.m_inst != null && CreateWindowManager.m_inst.LoadEndFlag);
		CreateItemSelectWindow list = CreateItemSelectWindow.Create(r => { }, new System.Collections.Generic.List<ClientRecipesElement> { GlobalResources.GLOBAL_RESOURCES.clientRecipesData.find(1) }, "Weapons");
		CreateItemDetailWindow detail = Object.FindObjectOfType<CreateItemDetailWindow>();
		System.Func<string, string[]> lines = name => ((UILabel)typeof(CreateItemDetailWindow).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(detail)).text.Split('\n');

		Assert.Equal(5, lines("NeedMaterialLabel").Length);
		Assert.Equal(lines("NeedMaterialLabel").Length, lines("NumMaterialLabel").Length);
		Object.Destroy(list.gameObject);
		Object.Destroy(detail.gameObject);
		CreateWindowManager.m_inst.Delete();
	}

	// A crossfade to another track (a switch's, as SwitchActionFactory starts it) that a fade-out cuts short, as a map change's does
	// (NetManager's BgmFadeOut): once the fade-out has run its time, neither the new track nor the outgoing one plays on.
	[Fact]
	public void AFadeOutDuringACrossfadeLeavesNoTrackPlaying()
	{
		SoundManager.inst.PlayBgm(new AudioClip { name = "town", length = 60f }, false);
		SoundManager.inst.BgmCrossFade(new AudioClip { name = "switch", length = 60f });
		EngineLoop.RunFrames(10, 1f / 30f);
		SoundManager.inst.BgmFadeOut(1.5f);
		EngineLoop.RunFrames(60, 1f / 30f);

		Assert.DoesNotContain(SoundManager.inst.GetComponents<AudioSource>(), s => s.isPlaying);
	}
}
