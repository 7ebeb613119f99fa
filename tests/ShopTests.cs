using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Xunit;

// Talking to the shop NPC of the master data opens its shop through GlobalProcessCaller: the buy list shows the
// goods of the NPC's shop, and buying one is answered by the stand-in game server.
public class ShopTests : ServerFixture
{

	// The player's character in the field, dressed as its character info dresses it.
	class FieldCharacter : PlayerController
	{
		public void Dress()
		{
			ava = new AvatarDisplay();
		}
	}

	// What the start leaves for the field: master data, texts, sprite atlases, the chosen world, the player and the
	// connection to the game server.
	public ShopTests()
	{
		GlobalResourceLoader.LoadResourceTables(GlobalResources.GLOBAL_RESOURCES, p => { });
		LoadSystemData();
		LoadEnglishStrings();
		LoadAtlases();
		if (UnityEngine.Object.FindObjectOfType<UIRoot>() == null)
		{
			new GameObject("UI Root (2D)").AddComponent<UIRoot>();
		}
		ServerInfo.currentServerInfo = new ServerInfo();
		FieldCharacter player = new GameObject("Player").AddComponent<FieldCharacter>();
		player.enabled = false;
		player.fieldPlayer = FieldPlayer.InitFieldPlayer(player.gameObject, GameConstants.PlayerType.MainPlayer, GameConstants.TeamType.TeamA);
		player.fieldPlayer.Init(player);
		player.Dress();
	}

	public override void Dispose()
	{
		foreach (Component window in new Component[] { UnityEngine.Object.FindObjectOfType<ShopWindowManager>(), UnityEngine.Object.FindObjectOfType<OKWindow>() })
		{
			if (window != null)
			{
				UnityEngine.Object.DestroyImmediate(window.gameObject);
			}
		}
		UnityEngine.Object.DestroyImmediate(GameObject.Find("Player"));
		ServerInfo.currentServerInfo = null;
		base.Dispose();
	}

	static T Await<T>() where T : Component
	{
		T found = null;
		for (int i = 0; i < 500 && (found = UnityEngine.Object.FindObjectOfType<T>()) == null; i++)
		{
			EngineLoop.Frame(0.02f);
			Thread.Sleep(2);
		}
		return found;
	}

	// As NGUI does for a touch on a button of the window.
	static void Click(UiPanelControl window, string button)
	{
		GameObject target = new GameObject(button);
		target.transform.SetParent(window.transform, false);
		target.AddComponent<BoxCollider>();
		target.AddComponent<UiComponentControl>().panelControll = window;
		target.SendMessage("OnClick");
	}

	[Fact]
	public void TheShopNpcListsItsGoodsAndABuyIsAnsweredByTheServer()
	{
		NPCElement merchant = GlobalResources.GLOBAL_RESOURCES.npcData.find(102);
		CommonUtilBase.StartCoroutine(GlobalProcessCaller.NPCMessageTask(merchant.message, merchant, null));
		Await<UGUI.PagedMessageWindow>();
		UGUI.PagedMessageWindow.DestroyWindow();

		Click(Await<ShopBuySellSelectWindow>(), "BuySlctButton");
		List<int> listed = new List<int>();
		foreach (ShopItemBar bar in Await<ShopMainBuyWindow>().GetComponentsInChildren<ShopItemBar>())
		{
			listed.Add(bar.m_ItemNo);
		}
		// Merchant Tom's shop 1 in glo_NpcShopData.
		Assert.Equal(new[] { 2001, 2002, 2025, 2026, 2601, 2003, 2103, 2104, 2110 }, listed);

		// The first item is chosen as the list opens: buy one of it and agree to the price.
		Click(Await<ShopBuyCountInputWindow>(), "btn_Yes");
		Click(Await<StStallBuyConfirmWindow>(), Module.gwl<string>(1297308349u));
		OKWindow result = Await<OKWindow>();
		Assert.NotNull(result);
		// A purchase the server did not answer with success ends on the connection-lost text.
		Assert.NotEqual(StringTable.SystemUI1, result.transform.Find("Sprite/Msg").GetComponent<UILabel>().text);
	}
	[Fact]
	public void TheArmorersCategoryBarTouchedListsThatCategorysGoods()
	{
		NPCElement armorer = GlobalResources.GLOBAL_RESOURCES.npcData.find(143);
		CommonUtilBase.StartCoroutine(GlobalProcessCaller.NPCMessageTask(armorer.message, armorer, null));
		Await<UGUI.PagedMessageWindow>();
		UGUI.PagedMessageWindow.DestroyWindow();
		Click(Await<ShopBuySellSelectWindow>(), "BuySlctButton");
		ShopCategorySelectWindow select = Await<ShopCategorySelectWindow>();
		foreach (var w in UnityEngine.Object.FindObjectsOfType<ShopWindowManager>()) Console.WriteLine("DBG " + typeof(ShopWindowManager).GetField("m_State", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(w) + " " + w.IsUseItemShop + " " + w.NpcType);
		EngineLoop.RunFrames(2, 0.02f);
		ShopCategoryBar staffs = Array.Find(select.GetComponentsInChildren<ShopCategoryBar>(), b => b.Category.subKind == (ItemElementBase.NewItemSubKind)2);

		// A touch on the bar as NGUI's camera meets it (the collider under the pointer or the nearest above it).
		GameObject camera = new GameObject("UICamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		Input.pointerObject = staffs.gameObject;
		Input.SetKey("mouse 0", true);
		EngineLoop.RunFrames(2, 0.02f);
		Input.SetKey("mouse 0", false);
		EngineLoop.RunFrames(2, 0.02f);
		UnityEngine.Object.DestroyImmediate(camera);
		Click(select, "DECIDE");
		EngineLoop.RunFrames(2, 0.02f);
		// Armorer Vic's shop 2 holds one staff, the oak staff.
		Assert.Equal(new[] { 1004 }, Array.ConvertAll(Await<ShopMainBuyWindow>().GetComponentsInChildren<ShopItemBar>(), b => b.m_ItemNo));
	}

	[Fact]
	public void AShopOpenedAfterAnotherListsItsOwnGoods()
	{
		// Outfitter Pia's shop (shop 3) opened and closed, then Armorer Vic's (shop 2): his categories hold his goods alone.
		foreach (int npc in new[] { 2402, 143 })
		{
			NPCElement seller = GlobalResources.GLOBAL_RESOURCES.npcData.find(npc);
			CommonUtilBase.StartCoroutine(GlobalProcessCaller.NPCMessageTask(seller.message, seller, null));
			Await<UGUI.PagedMessageWindow>();
			UGUI.PagedMessageWindow.DestroyWindow();
			Await<ShopBuySellSelectWindow>();
			if (npc == 2402)
			{
				UnityEngine.Object.DestroyImmediate(UnityEngine.Object.FindObjectOfType<ShopWindowManager>().gameObject);
				EngineLoop.RunFrames(2, 0.02f);
			}
		}
		Click(Await<ShopBuySellSelectWindow>(), "BuySlctButton");
		ShopCategorySelectWindow select = Await<ShopCategorySelectWindow>();
		EngineLoop.RunFrames(2, 0.02f);
		List<int> listed = new List<int>();
		foreach (ShopCategoryBar bar in select.GetComponentsInChildren<ShopCategoryBar>())
		{
			listed.AddRange(UnityEngine.Object.FindObjectOfType<ShopWindowManager>().m_CategoryItemDic[bar.Category]);
		}
		listed.Sort();
		Assert.Equal(new[] { 1001, 1003, 1004, 1005, 1006 }, listed);
	}

	[Fact]
	public void TheGarageKeeperListsWhatAGuildMemberDeposited()
	{
		ServerApiResult? made = null, deposited = null;
		CommonApi.MakeGuildStart(r => made = r, "Keepers", 100);
		RunUntil(() => made != null);
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		CommonApi.MoveToGuildGarageStart(r => deposited = r, Array.Find(bag.inBag, b => b.itemNo == 1001).itemUniqueNo, 1);
		RunUntil(() => deposited != null);

		NPCElement keeper = GlobalResources.GLOBAL_RESOURCES.npcData.find(2403);
		CommonUtilBase.StartCoroutine(GlobalProcessCaller.NPCMessageTask(keeper.message, keeper, null));
		Await<UGUI.PagedMessageWindow>();
		UGUI.PagedMessageWindow.DestroyWindow();
		GuildGarageDrawerExec drawer = Await<GuildGarageDrawerExec>();
		RunUntil(() => drawer.GetComponentInChildren<GuildGarageBar>() != null);
		// The guild's garage holds the sword the member deposited (the drawer's first bar).
		Assert.Equal(1001, drawer.GetComponentInChildren<GuildGarageBar>().m_itemInfo.m_itemNo);
		GuildGarageManager.m_inst.AllDelete();
	}

	[Fact]
	public void TheStallsDetailBlankedByAnEmptySearchTakesNoTouchOnItsBuyButton()
	{
		// As StreetStallManager makes it; a search that finds nothing blanks it (StStallBuySearchPageWindow.UpdateBar).
		StStallBuyDetailWindow detail = CommonApiBase.CreateUi("MarketWindow", "ItemDetailWindow_market").GetComponent<StStallBuyDetailWindow>();
		detail.ItemNone();
		bool touchable = GameObject.Find("ItemDetailWindow_market/ButtonBuyBack").GetComponent<Collider>().enabled;
		UnityEngine.Object.DestroyImmediate(detail.gameObject);
		Assert.False(touchable);
	}
}
