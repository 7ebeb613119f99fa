using System.Linq;
using UnityEngine;
using Xunit;

// Social jobs: emotes (7), mail items (8), friends (9), party made from the menu (10), guild (11-14).
public class JobsSocialTests : ServerFixture
{
	[Fact]
	public void TheAccountsEmotionListArrives()
	{
		int[] emotions = null;
		CommonApi.AccountEmotionListRequestPacket(r => emotions = r);
		RunUntil(() => emotions != null);
		Assert.NotNull(emotions);
	}

	[Fact]
	public void TheLoginBonusMailsItemIsTakenIntoTheBag()
	{
		// The day's total login bonus comes as a management mail (NoticeMailMenuWindow's list), taken as NoticeAttachMailWindow does.
		LoginBonusGetResponsePacket bonus = null;
		CommonApi.LoginBonusGetStart(r => bonus = r, 3);
		System.Collections.Generic.List<MailInfo> mails = null;
		net.StartCoroutine(CommonApi.MailLoadListStart_Division(r => mails = r, MailGroup.Manage, 50, 100));
		RunUntil(() => bonus != null && mails != null);
		MailInfo mail = Assert.Single(mails);
		ServerApiResult? result = null;
		InventoryListResponsePacket before = null, after = null;
		CommonApi.GetInventoryItemListStart(r => before = r);
		CommonApi.MailGainItemStart(r => result = r, mail.group, mail.mail_no);
		CommonApi.GetInventoryItemListStart(r => after = r);
		RunUntil(() => after != null);
		System.Func<InventoryListResponsePacket, int> count = bag => System.Array.FindAll(bag.inBag, b => b.itemNo == mail.appended_item_no).Sum(b => b.itemCount);

		Assert.True(bonus.totalLoginBonusInfo.isSendMailBonus);
		Assert.Equal(ServerApiResult.Success, result);
		Assert.Equal(count(before) + mail.appended_item_count, count(after));
	}

	[Fact]
	public void TheFriendListArrives()
	{
		FriendInfo[] friends = null;
		CommonApi.ListingFriend(r => friends = r, true);
		RunUntil(() => friends != null);
		Assert.NotNull(friends);
	}

	[Fact]
	public void APartyAskingForMembersIsMadeLedByItsMaker()
	{
		// As PartyJoinCheckWindow's recruiting does: ask for members, then the member list.
		ChrInfoResponsePacket me = null;
		net.ExchangePacket<ChrInfoResponsePacket>(r => me = r, new ChrInfoRequestPacket());
		net.SendPacket(new PartyChangeAcceptAllChannelRequest(true, 3, 1, 80, "Hunting slimes", "kiwi", 0, 10), true);
		PartyMemberInfo[] members = null;
		PartyMemberInfo leader = default(PartyMemberInfo);
		CommonApi.GetPartyMemberListStart((PartyMemberInfo[] list, PartyMemberInfo l, bool f) => { members = list; leader = l; }, true);
		RunUntil(() => me != null && members != null);
		Assert.Equal(me.inPlayerNo, leader.playerNo);
		Assert.Equal(me.inPlayerNo, Assert.Single(members).playerNo);
	}

	[Fact]
	public void APartyLeftIsLeft()
	{
		// A party asking for members, then left as PartyManager.PartySecede leaves (a request with no reply): the member
		// list (PartyManager.GetPartyInfoExec) holds no one, so the party window gives way to the making page.
		net.SendPacket(new PartyChangeAcceptAllChannelRequest(true, 3, 1, 80, "Hunting slimes", "kiwi", 0, 10), true);
		net.SendPacket(new PartyLeaveRequest(), true);
		PartyMemberInfo[] members = null;
		CommonApi.GetPartyMemberListStart((PartyMemberInfo[] list, PartyMemberInfo l, bool f) => members = list, true);
		RunUntil(() => members != null);
		Assert.Empty(members);
	}

	[Fact]
	public void ABlockedCharacterIsInTheBlockListTheChatChecks()
	{
		// As BlackListDetailWindow.ClickRegist does, then the list NetManager reads before it shows a chat line.
		ChrInfoResponsePacket me = null;
		net.ExchangePacket<ChrInfoResponsePacket>(r => me = r, new ChrInfoRequestPacket());
		RunUntil(() => me != null);
		ServerApiResult? blocked = null;
		CommonApi.BlackListChangeStart(r => blocked = r, me.inPlayerNo, true);
		RunUntil(() => blocked != null);
		net.StartCoroutine(BlackListManager.GetBlackListInfo());
		RunUntil(() => BlackListManager.Contains(me.inPlayerNo));
		Assert.False(BlackListManager.NotContains(me.inPlayerNo));
	}

	[Fact]
	public void TheReportButtonTakesTouchesOnceAReasonIsSubmitted()
	{
		// The report screen as the chat log opens it (BlackListManager.OpenReport): no reason, then one typed and submitted.
		GameObject root = Object.Instantiate((GameObject)Resources.Load("BLACK_LIST_SEARCH_WINDOW_PATH"));
		BlackListReportWindow report = root.transform.Find("m_ReportWindow").GetComponent<BlackListReportWindow>();
		report.Init(new BlackListSearchWindow.OPCInfo { playerNo = 2, name = "Bee" }, string.Empty, "Bee was here");
		Collider button = report.transform.Find("OKButton").GetComponent<Collider>();
		bool before = button.enabled;
		UIInput input = report.transform.Find("m_Input").GetComponent<UIInput>();
		input.text = "Rude words";
		input.Submit();
		Object.DestroyImmediate(root);

		Assert.False(before);
		Assert.True(button.enabled);
	}

	[Fact]
	public void TheGuildRecruitingBoardArrives()
	{
		GuildRecruitListRespons.GuildRecruitInfo[] guilds = null;
		bool? more = null;
		CommonApi.ListGuildOrderRecruittStart((list, remnants) => { guilds = list; more = remnants; }, 0, true);
		RunUntil(() => guilds != null);
		Assert.NotNull(guilds);
		Assert.NotNull(more);
	}

	[Fact]
	public void ACampaignTakesOneEntryPaidWithItsItems()
	{
		// As UnitCampaignControl.ApplyTask applies (a set of Welcome Gift's three potions), then again, then lists.
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		long potions = System.Array.Find(bag.inBag, b => b.itemNo == 2001).itemUniqueNo;
		ServerApiResult? first = null, again = null;
		CommonApi.VirtualCurrencyApplySrart(r => first = r.Result, 1, potions, 1);
		RunUntil(() => first != null);
		CommonApi.VirtualCurrencyApplySrart(r => again = r.Result, 1, potions, 1);
		RunUntil(() => again != null);
		GetVirtualCurrencyListResponsePacket list = null;
		CommonApi.VirtualCurrencyListGetSrart(r => list = r, 1);
		RunUntil(() => list != null);
		Assert.Equal(ServerApiResult.NO_ERROR, first);
		Assert.Equal(ServerApiResult.APPLY_VIRTUAL_CURRENCY_APPLYED, again);
		Assert.Contains(list.VirtualCurrencyInfoList, c => c.eventNo == 1 && c.applyCount == 1);
	}

	[Fact]
	public void ACampaignCodeOfTheSerialFormIsKeptAndAnotherRefused()
	{
		// As UnitCampaignControl.OnClickRegist sends the typed code, and Start reads it back.
		ServerApiResult? wrong = null, right = null;
		CommonApi.AddressVirtualCurrencyRequest(r => wrong = r.Result, "hello");
		RunUntil(() => wrong != null);
		CommonApi.AddressVirtualCurrencyRequest(r => right = r.Result, "WELC-0ME2-GIFT-2026");
		RunUntil(() => right != null);
		string kept = null;
		CommonApi.RegisteredAddressVirtualCurrencyRequest(r => kept = r.Address ?? "");
		RunUntil(() => kept != null);
		Assert.NotEqual(ServerApiResult.NO_ERROR, wrong);
		Assert.Equal(ServerApiResult.NO_ERROR, right);
		Assert.Equal("WELC-0ME2-GIFT-2026", kept);
	}
}

// Notices: INFORMATION's page opens in the web view (its window reads the URL table), and once closed by its close
// button stays closed.
// Fixed phrases (7): one edited in the options' editor is saved as it closes and is what the fixed-phrase menu loads.
// Options (61): a life-bar setting the graphics tab saves is what the life-bar readers load.
// Block list (9): the HUD's list still closes by back after the chat log's block opened over it has closed; another player
// shown (the list's search of the players around reads OPCManager's list) stays past the liveness check.
// Emotes (3, 7): an emote's shortcut slot touched plays the emote, which ends once played.
[Collection(StartField.Name)]
public class JobsNoticeTests
{
	public JobsNoticeTests(StartField field)
	{
		Assert.True(field.entered);
	}

	[Fact]
	public void TheNoticePageOpensAndClosesOnce()
	{
		bool closed = false;
		GameObject.Find("_mainMenuManager").GetComponent<MonoBehaviour>().StartCoroutine(WebViewShopWindow.OpenInformationWebView(() => closed = true));
		StartField.RunUntil(() => Object.FindObjectOfType<WebViewShopWindow>() != null);
		GameObject.Find("WEB_VIEW_SHOP_WINDOW_PREFAB_NAME/1957040224").SendMessage("OnClick");
		StartField.RunUntil(() => closed);
		for (int i = 0; i < 3; i++)
		{
			EngineLoop.Frame(1f / 30f);
		}

		Assert.Null(Object.FindObjectOfType<WebViewShopWindow>());
	}

	[Fact]
	public void TheHudsBlockListClosesByBackOnceTheChatLogsBlockOverItHasClosed()
	{
		// The HUD's list (IMainMenuManager, BLACK_LIST), then the chat log's block over it (ChatLogMenuWindow.ClickBlackListButton),
		// whose screens close first (BlackListMainWindow.OnBackKey); back on the HUD's list then closes that one.
		GameObject hud = Object.Instantiate((GameObject)Resources.Load("BLACK_LIST_SEARCH_WINDOW_PATH"));
		hud.GetComponent<BlackListManager>().OpenMain();
		GameObject chat = Object.Instantiate((GameObject)Resources.Load("BLACK_LIST_SEARCH_WINDOW_PATH"));
		chat.GetComponent<BlackListManager>().OpenRegist(2, "Bee", null);
		BlackListManager.inst.AllClose();
		StartField.RunUntil(() => chat == null);
		hud.transform.Find("m_MainWindow").GetComponent<BlackListMainWindow>().OnBackKey();
		StartField.RunUntil(() => hud == null);

		Assert.True(hud == null);
	}

	// Chat (7): the HUD's chat log collapsed (ChatWindowDrawChange(0)); a touch on its resize handle expands it, as
	// ChatWindowDrawChange(1) leaves it.
	[Fact]
	public void TheChatLogsHandleExpandsTheCollapsedLog()
	{
		ChatWindow2 chat = (ChatWindow2)UIManager.inst.mainUi.chat_window;
		chat.ChatWindowDrawChange(0);
		TweenStorageUI storage = GameObject.Find("m_chat_window/m_storage_ui").GetComponent<TweenStorageUI>();
		GameObject.Find("m_chat_window/m_transform_button").SendMessage("OnClick");
		StartField.RunUntil(() => !storage.tween_enable);
		bool expanded = storage.is_forward;
		// Collapsed again for the tests after it.
		chat.ChatWindowDrawChange(0);

		Assert.True(expanded);
	}

	// Chat (7): the chat log's size setting changed (the chat option's DrawNumButton, kept) gives the log's clip and drag
	// area the new height, centred half of it below the top.
	[Fact]
	public void TheChatLogsClipFollowsANewLogSize()
	{
		ChatLogTextWindow2 log = UIManager.inst.mainUi.chat_window.GetComponentInChildren<ChatLogTextWindow2>(true);
		DisplaySetting setting = GameSystem.inst.chatDatas.dispSetting;
		int size = setting.size_type;
		setting.size_type = 3;
		setting.size_type = 1;
		Vector3 center = log.drag_collider.center, area = log.drag_collider.size;
		setting.size_type = size;

		Assert.Equal(-area.y * 0.5f, center.y);
	}

	[Fact]
	public void AnEditedPhraseIsSavedAndLoadedForTheMenu()
	{
		OptionChatSettingInputWindow editor = OptionChatSettingInputWindow.Create();
		UIInput input = editor.GetComponentsInChildren<UIInput>()[1];
		input.text = "Meet at the well";
		input.Submit();
		editor.OnBackKey();
		FixedChatListAcquisiton phrases = new FixedChatListAcquisiton();
		phrases.LoadAllSettings();

		Assert.Equal("Meet at the well", phrases.meta_datas1[1].text);
	}

	// A stored phrase given to its bar shows masked, as a typed one does.
	[Fact]
	public void AStoredPhrasesBannedWordShowsMaskedInItsBar()
	{
		OptionChatSettingInputWindow editor = OptionChatSettingInputWindow.Create();
		OptionChatSettingInputBar bar = editor.GetComponentsInChildren<OptionChatSettingInputBar>()[1];
		bar.SetFixedString("Meet badword");
		string shown = bar.Label;
		Object.DestroyImmediate(editor.gameObject);

		Assert.Equal("Meet *******", shown);
	}

	[Fact]
	public void ALifeBarSettingTheGraphicsTabSavesIsReadBack()
	{
		OptionGraphicSettingWindow graphic = CommonApi.CreateUi("PAGE16", "OptionGraphicSettingWindow").GetComponent<OptionGraphicSettingWindow>();
		graphic.LoadSetting();
		graphic.m_Setting.showLifeBarIconEnable = false;
		graphic.SaveSetting();
		bool icon = CommonApi.LoadLifeBarIconEnable();
		graphic.m_Setting.showLifeBarIconEnable = true;
		graphic.SaveSetting();
		Object.DestroyImmediate(graphic.gameObject);

		Assert.False(icon);
		Assert.True(CommonApi.LoadLifeBarIconEnable());
	}

	// The pad config's tabs (OptionPadConfigWindow, as the control settings open it): Move shows the move panel and Camera
	// the camera panel, each under its own title.
	[Fact]
	public void ThePadConfigsMoveAndCameraTabsShowTheirOwnPanels()
	{
		OptionPadConfigWindow pad = CommonApi.CreateUi("UI", "OptionPadConfigPanel").GetComponent<OptionPadConfigWindow>();
		pad.Enable = true;
		GameObject.Find("OptionPadConfigPanel/Btn_Move").SendMessage("OnClick");
		bool move = GameObject.Find("PadConfig_MovePanel") != null && GameObject.Find("PadConfig_CameraPanel") == null;
		GameObject.Find("OptionPadConfigPanel/Btn_Camera").SendMessage("OnClick");
		bool camera = GameObject.Find("PadConfig_CameraPanel") != null && GameObject.Find("PadConfig_MovePanel") == null;
		Object.DestroyImmediate(pad.gameObject);

		Assert.True(move);
		Assert.True(camera);
	}

	// Its restore-defaults question answered Yes (the pad config as the control settings make it): the panel shows the
	// default button of a key bound elsewhere before.
	[Fact]
	public void ThePadConfigsDefaultsShowTheDefaultButtons()
	{
		OptionControlSettingWindow control = CommonApi.CreateUi("PAGE16", "OptionControlSettingWindow").GetComponent<OptionControlSettingWindow>();
		OptionPadConfigWindow pad = CommonApi.CreateUi("UI", "OptionPadConfigPanel").GetComponent<OptionPadConfigWindow>();
		pad.Owner = control;
		pad.Enable = true;
		UILabel key = new GameObject("Confirm_左Button").AddComponent<UILabel>();
		key.transform.parent = GameObject.Find("PadConfig_BasicPanel").transform;
		PadInput.ExchangeAxesMap(PadInput.Axes.ButtonConfirm, (ControllerButtons)2, ControllerAnalogTriggers.NONE, out _, out _);
		pad.OnChildClick(new GameObject("Yes"));
		string shown = key.text;
		Object.DestroyImmediate(pad.gameObject);
		Object.DestroyImmediate(control.gameObject);

		Assert.Equal(PadController.inst.ButtonID2SymbolString(0), shown);
	}

	[Fact]
	public void AnotherPlayerShownStaysPastTheLivenessCheck()
	{
		// As NetManager's PACKET_TYPE_CHRINFO handler adds another player, then OPCManager's once-a-second check.
		SeatNo seat = 7;
		Vector3 at = PlayerController.inst.transform.position;
		int no = 7, alliance = 0;
		string name = "Bee";
		FieldPlayerController bee = SceneManager.opcManager.AddNewOPC(ref seat, GameConstants.PlayerType.OPC, ref at, ref no, ref name, 0, ref alliance);
		bee.ResetAliveTime();
		SceneManager.opcManager.UpdateExistOPCIdList();
		bool kept = SceneManager.opcManager.GetOPCList().Contains(bee);
		SceneManager.opcManager.Remove(bee);

		Assert.True(kept);
	}

	// An emote's shortcut slot (the new character's slot 3 holds the default one, Wave), touched and let go as NGUI
	// gives the HUD's button a touch, plays the emote until its time (glo_Emotion motion1_playTime) has passed.
	[Fact]
	public void AnEmotesSlotTouchedPlaysTheEmote()
	{
		GameObject slot = GameObject.Find("MainUI/m_shortcut_button3");
		slot.SendMessage("OnPress", true);
		EngineLoop.Frame(1f / 30f);
		slot.SendMessage("OnPress", false);
		StartField.RunUntil(() => PlayerController.inst.getIsEmotioning());

		Assert.True(PlayerController.inst.getIsEmotioning());
		StartField.RunUntil(() => !PlayerController.inst.getIsEmotioning());
		Assert.False(PlayerController.inst.getIsEmotioning());
	}

	// Another player's communication menu (CommonApi.ComminicationUiStart): its visit invite asks that player, whose yes
	// puts both in one party, and the menu closes.
	[Fact]
	public void TheCommunicationMenusVisitInviteAsksThePlayerAndCloses()
	{
		InviteFromTheCommunicationMenu("1393739511", "Bea");
	}

	// Its party invite does the same (another player: a name makes one character).
	[Fact]
	public void TheCommunicationMenusPartyInviteAsksThePlayerAndCloses()
	{
		InviteFromTheCommunicationMenu("3040271124", "Bel");
	}

	static void InviteFromTheCommunicationMenu(string button, string name)
	{
		TcpSocketWrapper bee = ServerFixture.OtherPlayerInField(name, out int beeNo);
		GameObject menu = CommonApi.ComminicationUiStart(beeNo, name, 0);
		menu.GetComponent<ComminicationMenuControl>().OnChildClick(menu.transform.Find(button).gameObject);
		EngineLoop.RunFrames(5, 1f / 30f);
		System.Threading.Thread.Sleep(300);
		ServerFixture.Exchange<PartyInviteAnswerRespons>(bee, new PartyInviteAnswerRequest(PlayerController.inst.fieldPlayer.playerNo, true));
		PartyMemberInfo[] members = null;
		CommonApi.GetPartyMemberListStart((PartyMemberInfo[] list, PartyMemberInfo l, bool f) => members = list, true);
		StartField.RunUntil(() => members != null);
		NetManager.inst.SendPacket(new PartyLeaveRequest(), true);
		bee.Close();

		Assert.True(menu == null);
		Assert.Contains(members, m => m.playerNo == beeNo);
	}
}
