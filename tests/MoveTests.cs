using UnityEngine;
using Xunit;

// Moving: the HUD's stick, pressed and dragged up as the engine gives a touch, runs the player ahead as the camera
// looks (the player's walk reads the stick's value each frame), and letting go stands it still. Fighting: through
// the town's portal to the plains (a field change places the player at the entrance its portal names), whose two monsters the skill slot and the attack slot fell, and back. Death: the
// plains' wolf hits back until the player falls; the death dialog's return takes it home; in the Old Mine a
// revival item stands it up where it fell. The town's transporter lists its floors and asks before a trip. Home return: a base saved at a town transporter, the Old Mine's drawer
// holds the home-return icon, whose countdown moves the player home. My Tower: the floor's portal the server spawns
// where the player stands asks to climb or leave, and the answer goes to the server, which moves the player.
// Tutorial: the login into the town (a tutorial field) made the tutorial's manager; a tutorial quest taken whose
// item the bag holds is reached at the quest check, whose pop-up runs the quest's step (Jabbawock: 5) to its end.
[Collection(StartField.Name)]
public class MoveTests
{
	readonly StartField field;

	public MoveTests(StartField field)
	{
		Assert.True(field.entered);
		this.field = field;
	}

	static void Touch(GameObject button)
	{
		Input.MoveMouse(UICamera.mainCamera.WorldToScreenPoint(button.transform.position));
		StartField.Touch(button, 60);
	}

	static int Monsters()
	{
		int count = 0;
		foreach (FieldPlayerController mob in SceneManager.mobManager)
		{
			count += mob != null && !mob.IsDead ? 1 : 0;
		}
		return count;
	}

	// The field change places the player at the entrance the portal names (the server's warp after the map in).
	void WalkInto(Vector3 portal, string map, float x, float z)
	{
		PlayerController.inst.transform.position = portal;
		PlayerController.inst.DoWalking(Vector3.zero);
		Transform player = PlayerController.inst.transform;
		StartField.RunUntil(() => field.mapScene == map && !SceneManager.invalidGamePlay && !NetManager.inst.isLoginWorking && player.position.x == x && player.position.z == z);
		Assert.Equal(new Vector2(x, z), new Vector2(player.position.x, player.position.z));
	}

	[Fact]
	public void TheSkillAndAttackSlotsFellThePlainsMonsters()
	{
		// A window registered for deletion (the room edit client's way) goes with the map it was made on.
		GameObject window = new GameObject("window");
		CommonApiBase.AddDeleteUIObject(window);
		WalkInto(new Vector3(0f, 0f, -9.5f), "green_plains", 0f, 0f);
		PlayerController.inst.transform.position = new Vector3(0f, 0f, -9.5f);
		Assert.True(window == null);
		StartField.RunUntil(() => Monsters() == 2);
		Assert.Equal(2, Monsters());
		Touch(GameObject.Find("MainUI/m_shortcut_button2"));
		// Standing, the skill's stop ends by itself (a skill cast again and the auto guide wait for it).
		StartField.RunUntil(() => !PlayerController.inst.isAnyAction());
		Assert.False(PlayerController.inst.isAnyAction());
		Touch(GameObject.Find("MainUI/m_shortcut_button4"));
		StartField.RunUntil(() => Monsters() == 0);
		Assert.Equal(0, Monsters());
		WalkInto(new Vector3(0f, 0f, 9.5f), "starting_town", 10f, 5f);
		PlayerController.inst.transform.position = Vector3.zero;
	}

	[Fact]
	public void AMonstersInfoWithoutAnHpRateStandsItWhereItsMoveWasSeen()
	{
		StartField.RunUntil(() => field.mapScene == "starting_town" && !SceneManager.invalidGamePlay);
		Vector3 at = PlayerController.inst.transform.position + new Vector3(2f, 0f, 0f);
		System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		// The wolf's model loaded, as the plains load it.
		string model = GlobalResources.GLOBAL_RESOURCES.monsterData[9002].msh_name;
		StartField.RunUntil(() => SceneManager.mobManager.loadResouceExtra(model) != null);
		// The pushes as the network hands them on: an unknown seat's move near the player (the client asks about the
		// seat), then the answer, a wolf's info that carries no HP rate.
		typeof(NetManager).GetMethod("ExcuteSystemPacketEvent_PACKET_TYPE_MOVE_POS", hidden)
			.Invoke(NetManager.inst, new object[] { PacketType.PACKET_TYPE_MOVE_POS, new MovePosResponsePacket { inSeatNumber = (SeatNo)950, pos = at } });
		typeof(NetManager).GetMethod("ExcuteSystemPacketEvent_PACKET_TYPE_MOBINFO", hidden)
			.Invoke(NetManager.inst, new object[] { PacketType.PACKET_TYPE_MOBINFO, new MobInfoResponsePacket { inSeatNumber = (SeatNo)950, inMonsterNumber = 9002, teamType = GameConstants.TeamType.MONSTER, moveSpeed = 1f, attackSpeed = 1f, castSpeed = 1f, level = 1 } });
		FieldPlayerController wolf = SceneManager.mobManager.GetMobBySeatId((SeatNo)950);
		Vector3 stands = wolf.transform.position;
		GameConstants.TeamType team = wolf.fieldPlayer.teamType;
		SceneManager.mobManager.Remove(wolf);

		Assert.Equal(new Vector2(at.x, at.z), new Vector2(stands.x, stands.z));
		Assert.Equal(GameConstants.TeamType.MONSTER, team);
	}

	[Fact]
	public void TheWolfsHitsFellThePlayerAndTheDeathDialogTakesItHome()
	{
		ReturnHomePointDialog dialog = null;
		for (int visit = 0; visit < 2 && dialog == null; visit++)
		{
			WalkInto(new Vector3(0f, 0f, -9.5f), "green_plains", 0f, 0f);
			PlayerController.inst.transform.position = new Vector3(0f, 0f, -9.5f);
			StartField.RunUntil(() => Monsters() == 2);
			Touch(GameObject.Find("MainUI/m_shortcut_button2"));
			EngineLoop.RunFrames(60, 1f / 30f);
			dialog = Object.FindObjectOfType<ReturnHomePointDialog>();
			if (dialog == null)
			{
				WalkInto(new Vector3(0f, 0f, 9.5f), "starting_town", 10f, 5f);
				// A portal takes the player 5 s after the last one at the earliest.
				EngineLoop.RunFrames(180, 1f / 30f);
			}
		}
		Assert.NotNull(dialog);
		Assert.True(PlayerController.inst.IsDead);
		Touch(dialog.transform.Find("_ReturnButton").gameObject);
		StartField.RunUntil(() => field.mapScene == "starting_town" && !SceneManager.invalidGamePlay && !NetManager.inst.isLoginWorking);
		Assert.Equal("starting_town", field.mapScene);
		Assert.False(PlayerController.inst.IsDead);

		// The Old Mine offers a revival item held: its use stands the player up where it fell.
		CommonApi.BuyItemStart(res => { }, 2003, 1);
		EngineLoop.RunFrames(180, 1f / 30f);
		WalkInto(new Vector3(0f, 0f, -9.5f), "green_plains", 0f, 0f);
		EngineLoop.RunFrames(180, 1f / 30f);
		WalkInto(new Vector3(20f, 0f, 0f), "old_mine", 0f, 0f);
		PlayerController.inst.transform.position = new Vector3(17f, 0f, -1f);
		Touch(GameObject.Find("MainUI/m_shortcut_button2"));
		StartField.RunUntil(() => Object.FindObjectOfType<RevivalItemUseDialog>() != null);
		Touch(Object.FindObjectOfType<RevivalItemUseDialog>().transform.Find("_UseItemButton").gameObject);
		Assert.False(PlayerController.inst.IsDead);
		Assert.Equal("old_mine", field.mapScene);
		EngineLoop.RunFrames(120, 1f / 30f);
		WalkInto(new Vector3(0f, 0f, -5f), "green_plains", 16f, 0f);
		EngineLoop.RunFrames(180, 1f / 30f);
		WalkInto(new Vector3(0f, 0f, 9.5f), "starting_town", 10f, 5f);
		PlayerController.inst.transform.position = Vector3.zero;
	}

	[Fact]
	public void OnesRoomsLayoutMapKeepsItsExitButtonOnceEntered()
	{
		// The layout button's way (the housing menu's GoLayoutMapManager): the map's exit button outlasts the entry.
		StartField.RunUntil(() => field.mapScene == "starting_town" && !SceneManager.invalidGamePlay && !NetManager.inst.isLoginWorking);
		new MyRoom.GoLayoutMapManager().GoLayoutMap(r => { });
		StartField.RunUntil(() => field.mapScene == "my_room" && !NetManager.inst.isLoginWorking && UIManager.inst.exit_button != null);
		Assert.NotNull(UIManager.inst.exit_button);
		// The save's way into the room (GoMyRoomManager): the room builds its pieces, the map's went with it.
		GuildRoomEdit.EditManager map = Object.FindObjectOfType<GuildRoomEdit.EditManager>();
		new MyRoomEdit.GoMyRoomManager().GoGuildRoom();
		StartField.RunUntil(() => map == null && !NetManager.inst.isLoginWorking && Object.FindObjectOfType<GuildRoomEdit.EditManager>() != null);
		Assert.True(map == null);
		Assert.Single(Object.FindObjectsOfType<GuildRoomEdit.EditManager>());
		MenuIconExec.ReturnHome(() => { });
		StartField.RunUntil(() => field.mapScene == "starting_town" && !SceneManager.invalidGamePlay && !NetManager.inst.isLoginWorking);
	}

	[Fact]
	public void TheOldMinesDrawerReturnsToTheSavedBase()
	{
		TransporterNpcMenu menu = TransporterNpcMenu.Create(done => { }, 100, 0);
		Touch(menu.transform.Find("BaseButton").gameObject);
		Touch(Object.FindObjectOfType<BaseSaveWindow>().transform.Find("1297308349").gameObject);
		StartField.RunUntil(() => NetManager.inst.homeFieldNo == 100);
		Touch(GameObject.Find("InformationWindow/Button_OK"));
		Assert.False(MenuIconExec.IsExistsIcon(MenuIconDatas.IconKind.HomeReturn));
		WalkInto(new Vector3(0f, 0f, -9.5f), "green_plains", 0f, 0f);
		EngineLoop.RunFrames(180, 1f / 30f);
		WalkInto(new Vector3(20f, 0f, 0f), "old_mine", 0f, 0f);
		Assert.Equal("old_mine", field.mapScene);
		Assert.True(MenuIconExec.IsExistsIcon(MenuIconDatas.IconKind.HomeReturn));
		MenuIconExec.ReturnHome(() => { });
		StartField.RunUntil(() => field.mapScene == "starting_town" && !SceneManager.invalidGamePlay && !NetManager.inst.isLoginWorking);
		Assert.Equal("starting_town", field.mapScene);
		PlayerController.inst.transform.position = Vector3.zero;
	}

	[Fact]
	public void ATutorialQuestReachedStepsTheTutorialOn()
	{
		Assert.NotNull(TutorialFlowManager.instance);
		int taken = -1;
		CommonApi.QuestAcceptStart(r => taken = r, 1000012, true);
		StartField.RunUntil(() => taken != -1);
		SceneManager.questProgressManager.ReservationQuestProgressCheck(0f);
		UnityEngine.UI.Text text = null;
		StartField.RunUntil(() => (text = GameObject.Find("PagedMessageWindow(Clone)")?.GetComponentInChildren<UnityEngine.UI.Text>()) != null && text.text != "");
		Assert.Equal("Tap a monster to attack it.", text.text);
		Assert.True(SceneManager.invalidGamePlay);
		UGUI.PagedMessageWindow.DestroyWindow();
		string done = "KEY_TUTORIAL_DONE_5_" + PlayerController.inst.fieldPlayer.playerNo;
		StartField.RunUntil(() => PlayerPrefs.GetInt(done, 0) == 1);
		Assert.Equal(1, PlayerPrefs.GetInt(done, 0));
		Assert.False(SceneManager.invalidGamePlay);
	}

	// Leaving the tutorial (TutorialExitTransfer), Yes: the server's move home done, the home is the town after the
	// tutorial (TUTORIAL_AFTER_HOME) and no error shows.
	[Fact]
	public void LeavingTheTutorialTakesTheServersMoveHomeAsDone()
	{
		int home = NetManager.inst.homeFieldNo;
		NetManager.inst.homeFieldNo = 0;
		GameObject transfer = new GameObject("TutorialExitTransfer", typeof(TutorialExitTransfer));
		YesNoExec confirm = null;
		StartField.RunUntil(() => (confirm = Object.FindObjectOfType<YesNoExec>()) != null);
		confirm.OnChildClick(confirm.transform.Find("YesButton").gameObject);
		OkWindowExec error = null;
		StartField.RunUntil(() => NetManager.inst.homeFieldNo != 0 || (error = Object.FindObjectOfType<OkWindowExec>()) != null);
		int moved = NetManager.inst.homeFieldNo;
		error?.OnBackKey();
		EngineLoop.RunFrames(5, 1f / 30f);
		Object.DestroyImmediate(transfer);
		NetManager.inst.homeFieldNo = home;

		Assert.Null(error);
		Assert.Equal(100, moved);
	}

	// Tutorial step 7 points at the Character tab's third button (TutorialFlowManager.RecommendEquipSetTask); the tab
	// opened, the marker moves onto that button of its sub-menu.
	[Fact]
	public void TheTutorialsMarkerMovesOntoTheSubMenuButtonWhenItsTabIsOpened()
	{
		DefaultMenuSelectUI menu = DefaultMenuSelectUI.inst;
		menu.SetTutorialGuideFocus(13);
		GameObject tab = GameObject.Find("_mainMenuManager/m_default_menu/m_character_button");
		tab.SendMessage("OnClick");
		Avabel.AutoGuide.UIAutoGuideFocus focus = (Avabel.AutoGuide.UIAutoGuideFocus)typeof(DefaultMenuSelectUI).GetField("tutorialFocus", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(menu);
		Assert.NotEqual(ChatMenuSelectUI.inst.DefaultMenuButton.gameObject, focus.FocusTarget);
		Assert.NotNull(focus.FocusTarget.GetComponent<MenuButton>());
		menu.DestroyTutorialGuideFocus();
		EngineLoop.RunFrames(30, 1f / 30f);
		tab.SendMessage("OnClick");
		EngineLoop.RunFrames(30, 1f / 30f);
	}

	[Fact]
	public void TheStickRunsThePlayerAheadAndLettingGoStopsIt()
	{
		GameObject stick = UIManager.playerControlPad.directionJoystick.gameObject;
		Transform player = PlayerController.inst.transform;
		Vector3 start = player.position;
		Vector3 point = UICamera.mainCamera.WorldToScreenPoint(stick.transform.position);
		Input.MoveMouse(point);
		Input.pointerObject = stick;
		Input.SetKey("mouse 0", true);
		EngineLoop.RunFrames(2, 1f / 30f);
		Input.MoveMouse(point + new Vector3(0f, 60f, 0f));
		EngineLoop.RunFrames(30, 1f / 30f);
		Input.SetKey("mouse 0", false);
		EngineLoop.RunFrames(5, 1f / 30f);
		Vector3 stopped = player.position;
		EngineLoop.RunFrames(5, 1f / 30f);

		Vector3 ahead = Camera.main.transform.forward;
		Assert.True(Vector3.Dot(stopped - start, new Vector3(ahead.x, 0f, ahead.z).normalized) > 3f);
		Assert.Equal(stopped, player.position);
	}

	[Fact]
	public void TheTransporterListsTheTownsFloorsAndAsksBeforeATrip()
	{
		StartField.RunUntil(() => field.mapScene == "starting_town" && !SceneManager.invalidGamePlay && !NetManager.inst.isLoginWorking);
		bool? moved = null;
		MainTowerTransporterLevelWindow window = MainTowerTransporterLevelWindow.Create(r => moved = r, 100, 1);
		StartField.RunUntil(() => window.GetComponentsInChildren<MainTowerTransporterLevelBar>().Length == 2);
		MainTowerTransporterLevelBar[] bars = window.GetComponentsInChildren<MainTowerTransporterLevelBar>();
		Assert.Equal(new[] { "Green Plains", "Old Mine" }, System.Array.ConvertAll(bars, b => b.TransportLevelInfo.name));
		Touch(bars[1].gameObject);
		Assert.NotNull(GameObject.Find("MainTowerTransporterSubmitDialog(Clone)"));
		Touch(GameObject.Find("MainTowerTransporterSubmitDialog(Clone)/NoButton"));
		Assert.Null(GameObject.Find("MainTowerTransporterSubmitDialog(Clone)"));
		window.OnBackKey();
		Assert.False(moved);
	}

	[Fact]
	public void TheTowerPortalAsksAndTheAnswerMovesThePlayer()
	{
		StartField.RunUntil(() => field.mapScene == "starting_town" && !SceneManager.invalidGamePlay);
		Vector3 at = PlayerController.inst.transform.position;
		// The push as the network hands it on: the floor's portal where the player stands.
		typeof(NetManager).GetMethod("ExcuteSystemPacketEvent_PACKET_TYPE_PORTAL_SPAWN", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
			.Invoke(NetManager.inst, new object[] { PacketType.PACKET_TYPE_PORTAL_SPAWN, new PortalSpawnResponsePacket { inX = (int)Mathf.Round(at.x), inY = (int)Mathf.Round(at.y), inZ = (int)Mathf.Round(at.z) } });
		StartField.RunUntil(() => GameObject.Find("YesNoDialog/m_TitleLabel/m_TitleLabel")?.GetComponent<UILabel>().text == "My Tower");
		Assert.NotNull(MyTowerPlayingManager.inst);
		field.mapScene = null;
		Touch(GameObject.Find("YesNoDialog/ButtonNo"));
		StartField.RunUntil(() => field.mapScene == "starting_town" && !SceneManager.invalidGamePlay);
		Assert.Equal("starting_town", field.mapScene);
		Assert.Null(GameObject.Find("YesNoDialog"));
		MyTowerPlayingManager.DestroyMyTowerPlayingManager();
		PlayerController.inst.transform.position = Vector3.zero;
	}
}
