using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Windows made from prefabs the engine stand-in knows only by their descriptions (Assets/Resources/*.prefab.txt):
// the title's sub window gets its script from its description and closes by its named button; the kit's yes/no
// dialog reports the button clicked; a trial bar of the technical battle takes its own touch.
public class PrefabTests : ServerFixture
{
	readonly GameObject root = new GameObject("UI Root (2D)", typeof(UIRoot));
	readonly GameObject uiCamera = new GameObject("UI Camera", typeof(Camera), typeof(UICamera));

	public override void Dispose()
	{
		Object.DestroyImmediate(root);
		Object.DestroyImmediate(uiCamera);
		base.Dispose();
	}

	static void Click(string path)
	{
		GameObject.Find(path).SendMessage("OnClick");
		EngineLoop.RunFrames(3, 0.02f);
	}

	[Fact]
	public void TheTitlesSubWindowGetsItsScriptFromItsPrefabAndClosesByItsButton()
	{
		LoggedIn();
		// As the title makes it (TitleWindowExec, TitleSubWindowButton) and waits for it to be gone.
		GameObject window = Object.Instantiate(Resources.Load<GameObject>("WindowResources/Title/SubWindow"));
		EngineLoop.RunFrames(3, 0.02f);
		Assert.NotNull(Object.FindObjectOfType<MyPageWindow>());
		Click("SubWindow(Clone)/BN_Close_Blank");
		Assert.True(window == null);
	}

	[Fact]
	public void TheYesNoDialogReportsTheButtonClicked()
	{
		bool? answer = null;
		CommonApiBase.YesNoDialogStart(yes => answer = yes, "Title", "Message", "Yes", "No", false, root);
		EngineLoop.RunFrames(3, 0.02f);
		Click("YesNoDialog/ButtonNo");
		Assert.False(answer);
		Assert.Null(GameObject.Find("YesNoDialog"));
	}
}

// The technical battle's trial list (Trainer Zed's TechBattleManager, its make-room list): a touch on a trial's bar,
// as NGUI's camera meets it, opens that trial's settings.
[Collection(StartField.Name)]
public class TechBattleTrialListTests
{
	public TechBattleTrialListTests(StartField field)
	{
		Assert.True(field.entered);
	}

	[Fact]
	public void TheSecondTrialsBarOpensTheSecondTrialsSettings()
	{
		TechBattleManager.Create(GlobalResources.GLOBAL_RESOURCES.npcData.find(123));
		StartField.RunUntil(() => GameObject.Find("PREFAB_PATH_UI_MENU_TECH_BATTLE_ROOM_SELECT/createBtn") != null);
		Touch(GameObject.Find("PREFAB_PATH_UI_MENU_TECH_BATTLE_ROOM_SELECT/createBtn"));
		TechBattleRoomCreateBar[] bars = null;
		StartField.RunUntil(() => (bars = Object.FindObjectsOfType<TechBattleRoomCreateBar>()).Length == 2);
		TechBattleRoomCreateMenu list = Object.FindObjectOfType<TechBattleRoomCreateMenu>();
		Touch(System.Array.Find(bars, b => b.Idx == 1).gameObject);
		TechBattleRoomCreateSettingMenu settings = null;
		StartField.RunUntil(() => (settings = Object.FindObjectOfType<TechBattleRoomCreateSettingMenu>()) != null);
		TechnicalBattleElement trial = (TechnicalBattleElement)typeof(TechBattleRoomCreateSettingMenu).GetField("selectTechBattleInfo",
			System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(settings);
		Object.DestroyImmediate(settings.gameObject);
		Object.DestroyImmediate(list.gameObject);
		TechBattleManager.Inst.Close();
		EngineLoop.RunFrames(2, 0.02f);
		Assert.Equal("Goblin Trial", trial.name);
	}

	// The room list's update button (TechBattleRoomSelectMenu.GetRoomList) fetches the rooms anew: a trial's room another
	// player made is listed as often after a second update as after the first.
	[Fact]
	public void UpdatingTheRoomListAgainListsTheSameRooms()
	{
		TcpSocketWrapper other = ServerFixture.OtherPlayerInField("Trainee", out _);
		TechnicalBattleElement trial = GlobalResources.GLOBAL_RESOURCES.technicalBattleData.find(1);
		ServerFixture.Exchange<PvpMakeRoomResponsePacket>(other, new PvpMakeRoomRequestPacket(trial.map_no, 6, trial.limit_time, 1800, "Trainee's room", "",
			FieldVsRule.Technical, 0, PvpRoomMode.Technical, trial.id, 1, 100, false, PvRuleElement.TeamType.Normal, false, false, false, 0, 0, 0));
		other.Close();
		TechBattleManager.Create(GlobalResources.GLOBAL_RESOURCES.npcData.find(123));
		StartField.RunUntil(() => Object.FindObjectsOfType<TechBattleRoomBar>().Length > 0);
		int first = Updated(), second = Updated();
		TechBattleManager.Inst.Close();
		EngineLoop.RunFrames(2, 0.02f);
		Assert.NotEqual(0, first);
		Assert.Equal(first, second);
	}

	// The update button touched, the bars of the room made once the list is fetched anew (behind the connecting dialog).
	static int Updated()
	{
		System.Reflection.FieldInfo dialog = typeof(CommonUtilBase).GetField("connectDialog", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		Touch(GameObject.Find("PREFAB_PATH_UI_MENU_TECH_BATTLE_ROOM_SELECT/updateBtn"));
		StartField.RunUntil(() => (GameObject)dialog.GetValue(null) != null);
		StartField.RunUntil(() => (GameObject)dialog.GetValue(null) == null);
		EngineLoop.RunFrames(3, 0.02f);
		return System.Array.FindAll(Object.FindObjectsOfType<TechBattleRoomBar>(),
			b => b.gameObject.activeInHierarchy && b.RoomInfo.HasValue && b.RoomInfo.Value.roomName == "Trainee's room").Length;
	}

	// As NGUI's camera takes a touch on the object under the pointer.
	static void Touch(GameObject target)
	{
		Input.pointerObject = target;
		Input.SetKey("mouse 0", true);
		EngineLoop.RunFrames(2, 0.02f);
		Input.SetKey("mouse 0", false);
		EngineLoop.RunFrames(2, 0.02f);
	}
}
